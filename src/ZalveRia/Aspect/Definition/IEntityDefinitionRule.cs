/*
 * Contract for a rule that maps a type and its properties to EntityInfo and EntityFieldInfo, set
 * up by a table name and lists of ignored, primary and identity property names.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;


namespace ZalveRia.Aspect.Definition
{
    public interface IEntityDefinitionRule
    {
        string TableName { get; set; }
        string[] IgnoredFields { get; set; }
        string[] PrimaryFields { get; set; }
        string[] IdentityFields { get; set; }
        EntityInfo GetEntityDefinition(Type entityType);
        EntityFieldInfo GetEntityFieldDefinition(PropertyInfo propType);
    }
}
