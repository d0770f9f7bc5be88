/*
 * Static factories returning an ISimpleMapper<T> backed by SimpleMapper<T>, either empty or bound
 * to an entity and a definition rule.
 */
using ZalveRia.Aspect.Definition;
using ZalveRia.Mapper.Base;
using ZalveRia.Data;
using ZalveRia.Data.Parser;
using ZalveRia.Utils;

namespace ZalveRia.Mapper
{
    public abstract class SimpleMapper : MapperBase
    {
        public static ISimpleMapper<T> Inject<T>() where T : new()
        {
            // Passes default(T), which is null for reference types, and a null definition rule.
            return new SimpleMapper<T>(default(T), null);
        }

        public static ISimpleMapper<T> Inject<T>(T entity, IEntityDefinitionRule definitionRule) where T : new()
        {
            return new SimpleMapper<T>(entity, definitionRule);
        }
    }
}
