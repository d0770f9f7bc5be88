/*
 * Declares column-level mapping for a property: table and column name, how the property is
 * compared in a query, and the ignore, primary-key and identity flags. Null or empty values mean
 * "not set" and leave the definition rule's values in place.
 */
using System;

namespace ZalveRia.Aspect
{
    [Serializable, AttributeUsage(AttributeTargets.Property)]
    public class EntityFieldAttribute : Attribute
    {
        public EntityFieldAttribute()
        {
        }

        public EntityFieldAttribute(String fieldName)
        {
            this.FieldName = fieldName;
        }

        public EntityFieldAttribute(String tableName, String fieldName)
        {
            this.TableName = tableName;
            this.FieldName = fieldName;
        }

        /// <summary>
        /// Uses an empty template, which only matters when selectMethod is CustomMethod.
        /// </summary>
        public EntityFieldAttribute(ESelectMethodBase selectMethod)
            : this(selectMethod, "")
        {
        }

        /// <summary>
        /// Sets only SelectMethod; the table and field names stay null.
        /// </summary>
        public EntityFieldAttribute(ESelectMethodBase selectMethod, String selectTemplate)
        {
            if (selectMethod == ESelectMethodBase.CustomMethod)
            {
                this.SelectMethod = ESelectMethod.CustomMethod(selectTemplate);
            }
            else
            {
                this.SelectMethod = (ESelectMethod)selectMethod;
            }
        }

        public String TableName { get; set; }

        public String FieldName { get; set; }

        /// <summary>
        /// Its string form is the format for one WHERE term, with {0} as the qualified column and
        /// {1} as the parameter name.
        /// </summary>
        public ESelectMethod SelectMethod { get; set; }

        /// <summary>
        /// Nullable, so an unset flag (null) is kept apart from an explicit false.
        /// </summary>
        public Boolean? IsIgnoredField { get; set; }

        public Boolean? IsPrimaryField { get; set; }

        public Boolean? IsIdentityField { get; set; }
    }
}
