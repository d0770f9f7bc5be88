/*
 * Message carrying the outcome of a submit: the message name, affected row count, the primary and
 * entity field values, and any exception. The two shorter constructors chain to the fullest one,
 * which replaces missing field sets with empty ones.
 */
using System;
using System.Collections.Generic;

using ZalveRia.CQRS.Publisher;
using ZalveRia.Utils;


namespace ZalveRia.CQRS.Publisher
{
    public class AfterSubmitEvent : AsyncMessage
    {
        protected internal AfterSubmitEvent(string messageName, int affectedRows) : this(messageName, affectedRows, null, null) { }

        protected internal AfterSubmitEvent(string messageName, int affectedRows, ReadonlyOrderedDictionary keys, ReadonlyOrderedDictionary values)
            : this(messageName, affectedRows, keys, values, null) { }

        protected internal AfterSubmitEvent(string messageName, int affectedRows, ReadonlyOrderedDictionary keys, ReadonlyOrderedDictionary values, Exception exception)
        {
            this.MessageName = messageName;
            this.AffectedRows = affectedRows;
            // Null keys or values become empty dictionaries, so handlers can read PrimaryFields
            // and EntityFields without a null check.
            this.PrimaryFields = keys ?? new ReadonlyOrderedDictionary(new List<KeyValuePair<string, object>>());
            this.EntityFields = values ?? new ReadonlyOrderedDictionary(new List<KeyValuePair<string, object>>());
            this.Exception = exception;
            // ExceptionHandled only reflects whether an exception was passed; the two shorter
            // constructors leave it false.
            this.ExceptionHandled = (exception != null);
        }

        public int AffectedRows { get; private set; }
        public Exception Exception { get; private set; }
        public bool ExceptionHandled { get; private set; }

        public ReadonlyOrderedDictionary PrimaryFields { get; private set; }
        public ReadonlyOrderedDictionary EntityFields { get; private set; }
    }
}
