/*
 * Builds the mapping definition for an entity type from a definition rule and then lets mapping
 * attributes override it. The constructor asks the rule for the table-level EntityInfo and copies
 * any non-empty settings from the class's EntityAttribute over it. It then does the same for each
 * string or value-type property with the property's EntityFieldAttribute. Properties marked
 * ignored are dropped, and the rest are kept in a read-only ordered dictionary keyed by property
 * name. Clone copies both parts through their own generic Clone methods.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ZalveRia.Data;
using ZalveRia.Utils;

namespace ZalveRia.Aspect.Definition
{
    internal class EntityDefinition : ICloneable<EntityDefinition>, System.ICloneable
    {
        #region internal Properties

        internal EntityInfo EntityInfo { get; private set; }
        internal ReadonlyOrderedDictionary<EntityFieldInfo> EntityFieldInfos { get; private set; }

        #endregion

        /// <summary>
        /// Used only by Clone, which fills both properties through an object initializer.
        /// </summary>
        private EntityDefinition()
        {

        }

        internal EntityDefinition(Type entityType, IEntityDefinitionRule definitionRule)
        {
            // The rule supplies the base settings, and attribute values applied next take
            // precedence over them.
            this.EntityInfo = definitionRule.GetEntityDefinition(entityType);
            loadAttributeSettings(entityType, this.EntityInfo);
            List<KeyValuePair<String, EntityFieldInfo>> listPair = new List<KeyValuePair<String, EntityFieldInfo>>();

            EntityFieldInfo entityField;
            foreach (PropertyInfo item in entityType.GetProperties())
            {
                // TypeConverter.IsValueType is true for string and any value type, so properties
                // of other reference types never get a field entry.
                if (TypeConverter.IsValueType(item.PropertyType))
                {
                    entityField = definitionRule.GetEntityFieldDefinition(item);
                    loadAttributeSettings(item,entityField);
                    // IsIgnoredField is nullable, and "!= true" treats an unset (null) value as
                    // not ignored.
                    if (entityField.IsIgnoredField != true)
                    {
                        listPair.Add(new KeyValuePair<String, EntityFieldInfo>(item.Name, entityField));
                    }
                }
            }
            // Entries keep the order in which GetProperties returned the properties, and the SQL
            // builders iterate in that order.
            EntityFieldInfos = new ReadonlyOrderedDictionary<EntityFieldInfo>(listPair);
        }


        /// <summary>
        /// Only settings the attribute actually gives overwrite the rule's values: a null or empty
        /// table name, a null join method or an empty join target leaves the existing value as it
        /// is.
        /// </summary>
        private void loadAttributeSettings(Type entityType, EntityInfo entity)
        {
            foreach (EntityAttribute item in entityType.GetCustomAttributes(typeof(EntityAttribute), true))
            {
                if (!String.IsNullOrEmpty(item.TableName))
                {
                    entity.TableName = item.TableName;
                }
                if (!(item.JoinMethod == null))
                {
                    entity.JoinMethod = item.JoinMethod;
                }
                if (!String.IsNullOrEmpty(item.JoinTarget))
                {
                    entity.JoinTarget = item.JoinTarget;
                }
            }
        }

        /// <summary>
        /// Null or empty strings and null flags count as unset, so an explicit false on a flag
        /// still overrides a true from the rule. The attribute lookup passes inherit true.
        /// </summary>
        private void loadAttributeSettings(PropertyInfo prop, EntityFieldInfo field)
        {
            foreach (EntityFieldAttribute item in prop.GetCustomAttributes(typeof(EntityFieldAttribute), true))
            {
                if (!String.IsNullOrEmpty(item.TableName))
                {
                    field.TableName = item.TableName;
                }
                if (!String.IsNullOrEmpty(item.FieldName))
                {
                    field.FieldName = item.FieldName;
                }
                if (!(item.SelectMethod == null))
                {
                    field.SelectMethod = item.SelectMethod;
                }
                if (item.IsIgnoredField != null)
                {
                    field.IsIgnoredField = item.IsIgnoredField;
                }
                if (item.IsPrimaryField != null)
                {
                    field.IsPrimaryField = item.IsPrimaryField;
                }
                if (item.IsIdentityField != null)
                {
                    field.IsIdentityField = item.IsIdentityField;
                }
            }
        }

        #region ICloneable 成员

        /// <summary>
        /// Produces a separate definition by cloning EntityInfo and the field dictionary through
        /// their generic Clone methods.
        /// </summary>
        EntityDefinition ICloneable<EntityDefinition>.Clone()
        {
            return new EntityDefinition { EntityInfo = ((ICloneable<EntityInfo>)EntityInfo).Clone(), EntityFieldInfos = ((ICloneable<ReadonlyOrderedDictionary<EntityFieldInfo>>)EntityFieldInfos).Clone() };
        }

        object System.ICloneable.Clone()
        {
            return ((ICloneable<EntityDefinition>)this).Clone();
        }

        #endregion
    }
}
