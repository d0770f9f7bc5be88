using ZalveRia.Data;
using ZalveRia.Utils;
using System;
using System.Collections.Generic;

namespace ZalveRia.Mapper.Events
{
    /// <summary>
    /// Represents the data that is used in the AfterSubmit events that are fired after a database command is executed.
    /// </summary>
    public class AfterSubmitEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the <see cref="MapperEvent"/> that specifies which event is being handled.
        /// </summary>
        /// <value>The <see cref="MapperEvent"/> that specifies which event is being handled.</value>
        public MapperEvent EventType { get; private set; }

        /// <summary>
        /// Gets the number of rows affected by the database command.
        /// </summary>
        /// <value>The number of rows affected by the database command.</value>
        public int AffectedRows { get; private set; }

        /// <summary>
        /// Gets the exception that was thrown during the execution of the database command, or null if no exception was thrown.
        /// </summary>
        /// <value>The exception that was thrown during the execution of the database command, or null if no exception was thrown.</value>
        public Exception Exception { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the exception that was thrown during the execution of the database command has been handled, or false if no exception was thrown.
        /// </summary>
        /// <value>A value indicating whether the exception that was thrown during the execution of the database command has been handled, or false if no exception was thrown.</value>
        public bool ExceptionHandled { get; private set; }

        /// <summary>
        /// Gets the primary key fields of the entity that was saved, or an empty collection if none were supplied.
        /// </summary>
        /// <value>The primary key fields of the entity that was saved, or an empty collection if none were supplied.</value>
        public ReadonlyOrderedDictionary PrimaryFields { get; private set; }

        /// <summary>
        /// Gets the entity fields that were saved to the database, or an empty collection if none were supplied.
        /// </summary>
        /// <value>The entity fields that were saved to the database, or an empty collection if none were supplied.</value>
        public ReadonlyOrderedDictionary EntityFields { get; private set; }

        /// <summary>
        /// Used when no field values are reported. Both field collections still end up empty rather
        /// than null.
        /// </summary>
        internal AfterSubmitEventArgs(MapperEvent eventType, int affectedRows) : this(eventType, affectedRows, null, null) { }

        internal AfterSubmitEventArgs(MapperEvent eventType, int affectedRows, ReadonlyOrderedDictionary keys, ReadonlyOrderedDictionary values) : this(eventType, affectedRows, keys, values, null, false) { }

        /// <summary>
        /// Exception and exceptionHandled are stored exactly as given. The shorter overloads pass
        /// null and false, which describes a command that raised no error.
        /// </summary>
        internal AfterSubmitEventArgs(MapperEvent eventType, int affectedRows, ReadonlyOrderedDictionary keys, ReadonlyOrderedDictionary values, Exception exception, bool exceptionHandled)
        {
            EventType = eventType;
            AffectedRows = affectedRows;
            // Null keys become an empty dictionary, so handlers can enumerate PrimaryFields
            // without a null check. Each instance gets its own new empty list rather than a shared
            // one.
            PrimaryFields = keys ?? new ReadonlyOrderedDictionary(new List<KeyValuePair<string, object>>());
            // EntityFields follows the same rule, so a missing values argument reads as zero
            // fields, not null.
            EntityFields = values ?? new ReadonlyOrderedDictionary(new List<KeyValuePair<string, object>>());
            Exception = exception;
            ExceptionHandled = exceptionHandled;
        }
    }
}
