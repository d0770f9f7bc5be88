/*
 * Event type taken by AfterThrowing handlers registered through IAspectMapper; it adds no members
 * to AfterSubmitEvent, so its type alone tells it apart.
 */
using System;

using ZalveRia.CQRS.Publisher;
using ZalveRia.Utils;


namespace ZalveRia.CQRS.Publisher
{
    public class AfterThrowingEvent : AfterSubmitEvent
    {
        protected internal AfterThrowingEvent(string messageName, int affectedRows)
            : base(messageName, affectedRows) { }

        protected internal AfterThrowingEvent(string messageName, int affectedRows, ReadonlyOrderedDictionary keys, ReadonlyOrderedDictionary values)
            : base(messageName, affectedRows, keys, values) { }

        /// <summary>
        /// Passing a non-null exception sets ExceptionHandled true in the base.
        /// </summary>
        protected internal AfterThrowingEvent(string messageName, int affectedRows, ReadonlyOrderedDictionary keys, ReadonlyOrderedDictionary values, Exception exception)
            : base(messageName, affectedRows, keys, values, exception) { }
    }
}
