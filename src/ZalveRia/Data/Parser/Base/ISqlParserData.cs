/*
 * Internal pairing of an entity object with its EntityDefinition.
 */
using ZalveRia.Aspect.Definition;


namespace ZalveRia.Data.Parser.Base
{
    interface ISqlParserData
    {
        object Entity { get; }
        EntityDefinition EntityDefinition { get; }
    }
}
