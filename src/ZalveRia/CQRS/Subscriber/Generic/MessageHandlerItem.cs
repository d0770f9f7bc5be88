/*
 * Typed wrapper around a handler item. Each constructor accepts only an Action<T> and forwards it
 * to the base class, with an optional EMessageType, EMessageLevel or further handler items. Taking
 * Action<T> here lets MessageHandler<T> cast the stored callback back to Action<T> when it runs.
 */
using System;

using ZalveRia.CQRS.Publisher;
using ZalveRia.CQRS.Subscriber;


namespace ZalveRia.CQRS.Subscriber.Generic
{
    public class MessageHandlerItem<T> : MessageHandlerItem
         where T : IMessage
    {
        public MessageHandlerItem() { }
        public MessageHandlerItem(Action<T> callbackFunc)
            : base(callbackFunc) { }
        public MessageHandlerItem(Action<T> callbackFunc, EMessageType messageType)
            : base(callbackFunc, messageType) { }
        /// <summary>
        /// The level orders this item among its siblings when it is itself a dependency; High runs
        /// first.
        /// </summary>
        public MessageHandlerItem(Action<T> callbackFunc, EMessageLevel messageLevel)
            : base(callbackFunc, messageLevel) { }
        public MessageHandlerItem(Action<T> callbackFunc, EMessageType messageType, EMessageLevel messageLevel)
            : base(callbackFunc, messageType, messageLevel) { }
        public MessageHandlerItem(Action<T> callbackFunc, params MessageHandlerItem[] handlerItems)
            : base(callbackFunc, handlerItems) { }
        /// <summary>
        /// An Async messageType makes the callback run in the background, a Sync one inline.
        /// </summary>
        public MessageHandlerItem(Action<T> callbackFunc, EMessageType messageType, params MessageHandlerItem[] handlerItems)
            : base(callbackFunc, messageType, handlerItems) { }
    }
}
