using ZalveRia.Utils;
using ZalveRia.Data;
using ZalveRia.Data.Util;
using ZalveRia.Data.Parser;
using ZalveRia.Data.Parser.Base;
using ZalveRia.Aspect.Definition;

namespace ZalveRia.Mapper.Base
{
    /// <summary>
    ///  抽象映射器
    /// </summary>
    public abstract class MapperBase
    {
        /// <summary>
        /// 定义指定类型已有的实体定义规则
        /// </summary>
        public static void Define(IEntityDefinitionRule definitionRule)
        {
            // 定义默认的实体映射规则
            EntityDefinitionMap.EntityDefinitionRule = definitionRule;
        }

        /// <summary>
        /// 定义指定类型已有的实体定义规则
        /// </summary>
        public static void Define<T>(IEntityDefinitionRule definitionRule)
        {
            // 也可以针对某类型单独定义实体映射规则
            EntityDefinitionMap.GetEntityDefinition<T>(definitionRule);
        }
    }
}
