using ZalveRia.Data;
using ZalveRia.Utils;
using System.Collections.Generic;
using System.ComponentModel;

namespace ZalveRia.Mapper.Events
{
    /// <summary>
    /// Represents the data that is used in the BeforeSubmit events that are fired before a database command is executed.
    /// </summary>
    public class BeforeSubmitEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Gets the type of the mapper event that is about to be executed.
        /// </summary>
        /// <value>The type of the mapper event that is about to be executed.</value>
        public MapperEvent EventType { get; private set; }

        /// <summary>
        /// Gets the <see cref="DataQuery"/> object that represents the database command that is about to be executed, or null if none was supplied.
        /// </summary>
        /// <value>The <see cref="DataQuery"/> object that represents the database command that is about to be executed, or null if none was supplied.</value>
        public DataQuery Query { get; private set; }

        /// <summary>
        /// Gets the primary key fields of the entity that is about to be saved, or an empty collection if none were supplied.
        /// </summary>
        /// <value>The primary key fields of the entity that is about to be saved, or an empty collection if none were supplied.</value>
        public ReadonlyOrderedDictionary PrimaryFields { get; private set; }

        /// <summary>
        /// Gets the non-key entity fields that are about to be saved to the database.
        /// </summary>
        /// <value>The non-key entity fields that are about to be saved to the database, or an empty collection if none were supplied.</value>
        public ReadonlyOrderedDictionary EntityFields { get; private set; }

        /// <summary>
        /// Used when no field values are reported. Both field collections end up empty, while Query
        /// keeps whatever was passed.
        /// </summary>
        internal BeforeSubmitEventArgs(MapperEvent eventType, DataQuery query) : this(eventType, query, null, null) { }

        internal BeforeSubmitEventArgs(MapperEvent eventType, DataQuery query, ReadonlyOrderedDictionary keys, ReadonlyOrderedDictionary values)
        {
            EventType = eventType;
            // Unlike the field collections, Query is not defaulted and may be null, so handlers
            // must check it before use.
            Query = query;
            // Null keys and values become new empty dictionaries, so handlers can enumerate them
            // without a null check. Cancel, inherited from CancelEventArgs, starts false.
            PrimaryFields = keys ?? new ReadonlyOrderedDictionary(new List<KeyValuePair<string, object>>());
            EntityFields = values ?? new ReadonlyOrderedDictionary(new List<KeyValuePair<string, object>>());
        }
    }
}
