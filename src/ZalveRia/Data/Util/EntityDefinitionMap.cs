using System;
using System.Collections.Generic;
using ZalveRia.Aspect.Definition;

namespace ZalveRia.Data.Util
{
    /// <summary>
    /// 实体定义映射表：每个实体类型保留一份定义，由该类型的所有映射器共用
    /// </summary>
    internal static class EntityDefinitionMap
    {
        private static Dictionary<Type, EntityDefinition> entityDefinitions = new Dictionary<Type, EntityDefinition>();

        /// <summary>
        /// 默认的实体映射规则，由 MapperBase.Define(rule) 设置
        /// </summary>
        internal static IEntityDefinitionRule EntityDefinitionRule { get; set; } = new EntityDefinitionRule();

        /// <summary>
        /// A given rule builds T's definition and keeps it; with none, the kept one is returned,
        /// or one is built from a fresh copy of the default rule, since a rule fills its empty
        /// primary and identity fields from the first type it reads.
        /// </summary>
        internal static EntityDefinition GetEntityDefinition<T>(IEntityDefinitionRule definitionRule)
        {
            lock (entityDefinitions)
            {
                EntityDefinition entityDefinition;
                if (definitionRule == null)
                {
                    if (entityDefinitions.TryGetValue(typeof(T), out entityDefinition))
                        return entityDefinition;

                    IEntityDefinitionRule defaultRule = EntityDefinitionRule;
                    definitionRule = (IEntityDefinitionRule)Activator.CreateInstance(defaultRule.GetType());
                    definitionRule.TableName = defaultRule.TableName;
                    definitionRule.IgnoredFields = defaultRule.IgnoredFields;
                    definitionRule.PrimaryFields = defaultRule.PrimaryFields;
                    definitionRule.IdentityFields = defaultRule.IdentityFields;
                }
                entityDefinition = new EntityDefinition(typeof(T), definitionRule);
                entityDefinitions[typeof(T)] = entityDefinition;
                return entityDefinition;
            }
        }
    }
}
