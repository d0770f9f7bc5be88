/*
 * Mapping metadata for an entity plus read and write access to its values by field name.
 */
using ZalveRia.Aspect.Definition;
using ZalveRia.Utils;


namespace ZalveRia.Mapper.Base
{
    public interface IMapper
    {
        EntityInfo EntityInfo { get; }
        ReadonlyOrderedDictionary<EntityFieldInfo> EntityFieldInfos { get; }
        object this[string fieldName] { get; set; }
    }
}
