/*
 * Builds mapping metadata for an entity type: GetEntityDefinition takes the table name from
 * TableName or derives it from the class name, and GetEntityFieldDefinition marks each property as
 * ignored, primary or identity. The rule keeps state between calls. The first non-ignored property
 * passed in fills an unset PrimaryFields, and a numeric primary fills an unset IdentityFields. So
 * the order of properties decides these defaults, and a reused instance keeps them for later
 * types.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using ZalveRia.Utils;


namespace ZalveRia.Aspect.Definition
{
    public class EntityDefinitionRule : IEntityDefinitionRule
    {
        public string TableName { get; set; }
        public string[] IgnoredFields { get; set; }
        public string[] PrimaryFields { get; set; }
        public string[] IdentityFields { get; set; }

        public EntityInfo GetEntityDefinition(Type entityType)
        {
            EntityInfo entityInfo = new EntityInfo();
            entityInfo.TableName = this.TableName;
            entityInfo.JoinMethod = EJoinMethod.None;
            if (string.IsNullOrEmpty(this.TableName))
            {
                string className = entityType.Name;
                // RightToLeft tries the optional suffix first, so UserInfo yields User and
                // OrderEntity yields Order; other names pass whole into group 1.
                Regex regex = new Regex(@"^(\S+)?(Info|Entity){0,1}$", RegexOptions.RightToLeft);
                var m = regex.Match(className);
                if (m.Success)
                    entityInfo.TableName = m.Groups[1].Value;
                else
                    entityInfo.TableName = className;
            }

            return entityInfo;
        }

        public EntityFieldInfo GetEntityFieldDefinition(PropertyInfo propType)
        {
            EntityFieldInfo fieldInfo = new EntityFieldInfo();
            fieldInfo.FieldName = propType.Name;
            fieldInfo.SelectMethod = ESelectMethod.Equal;
            fieldInfo.PropertyInfo = propType;


            if (this.IgnoredFields != null && this.IgnoredFields.Contains(fieldInfo.FieldName))
            {
                fieldInfo.IsIgnoredField = true;
                return fieldInfo;
            }

            // Only the first property reaching here while no list is set becomes the sole primary
            // field.
            if (this.PrimaryFields == null)
                this.PrimaryFields = new string[] { fieldInfo.FieldName };
            if (this.PrimaryFields != null && this.PrimaryFields.Contains(fieldInfo.FieldName))
                fieldInfo.IsPrimaryField = true;

            if (this.IdentityFields == null && fieldInfo.IsPrimaryField == true && TypeConverter.IsNumberType(fieldInfo.PropertyInfo.PropertyType))
                this.IdentityFields = new string[] { fieldInfo.FieldName };
            if (this.IdentityFields != null && this.IdentityFields.Contains(fieldInfo.FieldName))
                fieldInfo.IsIdentityField = true;

            return fieldInfo;
        }

    }
}
