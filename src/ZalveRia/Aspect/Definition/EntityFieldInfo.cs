/*
 * Holds the per-property mapping settings together with the reflected property they belong to, so
 * the settings and read/write access to an entity's value travel as one object. The SQL builders
 * read entity values through GetValue. Clone copies the settings and clones the select method, but
 * shares the same PropertyInfo.
 */
using System;
using System.Reflection;
using ZalveRia.Utils;
using ZalveRia.Data;


namespace ZalveRia.Aspect.Definition
{
    public class EntityFieldInfo : EntityFieldAttribute, ICloneable<EntityFieldInfo>, System.ICloneable
    {
        #region Properties

        public PropertyInfo PropertyInfo { get; internal set; }

        #endregion

        #region Method

        /// <summary>
        /// Reads the value with no index arguments, so it is meant for plain, non-indexed
        /// properties. The returned value is the property's value boxed, or null.
        /// </summary>
        internal Object GetValue(Object entity)
        {
            return this.PropertyInfo.GetValue(entity, null);
        }

        internal void SetValue(Object entity, Object value)
        {
            this.PropertyInfo.SetValue(entity, value, null);
        }

        #endregion

        #region ICloneable 成员

        EntityFieldInfo ICloneable<EntityFieldInfo>.Clone()
        {
            return new EntityFieldInfo
            {
                 TableName = this.TableName,
                 FieldName = this.FieldName,
                 SelectMethod = ((ICloneable<ESelectMethod>)this.SelectMethod).Clone(),
                 IsIgnoredField = this.IsIgnoredField,
                 IsPrimaryField = this.IsPrimaryField,
                 IsIdentityField = this.IsIdentityField,
                 PropertyInfo = this.PropertyInfo
            };
        }

        object System.ICloneable.Clone()
        {
            return ((ICloneable<EntityFieldInfo>)this).Clone();
        }

        #endregion
    }
}
