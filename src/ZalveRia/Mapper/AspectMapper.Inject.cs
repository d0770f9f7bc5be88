using ZalveRia.Utils;
using ZalveRia.Data;
using ZalveRia.Data.Parser;
using ZalveRia.Aspect.Definition;
using ZalveRia.Mapper.Base;
using ZalveRia.CQRS;
using ZalveRia.CQRS.Subscriber;
using ZalveRia.CQRS.Publisher;

namespace ZalveRia.Mapper
{
    /// <summary>
    /// 抽象映射器
    /// </summary>
    public abstract class AspectMapper : MapperBase
    {
        /// <summary>
        /// 创建映射对象实体并注入AOP对象映射器
        /// </summary>
        /// <typeparam name="T">映射对象实体类型</typeparam>
        /// <returns>返回AOP面向切面的对象映射器</returns>
        public static IAspectMapper<T> Inject<T>() where T : new()
        {
            // 使用映射类型使用默认的实体映射规则
            return new AspectMapper<T>();
        }

        /// <summary>
        /// 创建映射对象实体并注入AOP对象映射器
        /// </summary>
        /// <typeparam name="T">映射对象实体类型</typeparam>
        /// <param name="entity">指定一个映射实体</param>
        /// <returns>返回AOP面向切面的对象映射器</returns>
        public static IAspectMapper<T> Inject<T>(T entity, IEntityDefinitionRule definitionRule) where T : new()
        {
            // 也可以针对某类型单独定义实体映射规则
            return new AspectMapper<T>(entity, definitionRule);
        }

    }
}
