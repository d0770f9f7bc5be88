/*
 * Describes one message handler: its callback delegate, an optional message type, a level that
 * starts at Normal, and the handler items it depends on. The constructors chain so that Normal is
 * set first and later constructors overwrite the type or level. The dependency overloads go
 * through DependsOn, which appends to the dependency list and returns the same item so calls can
 * be chained.
 */
using System;
using System.Collections.Generic;

namespace ZalveRia.CQRS.Subscriber
{
    /// <summary>
    /// 消息处理函数信息
    /// </summary>
    public class MessageHandlerItem
    {
        /// <summary>
        /// DependsOn appends without checking for duplicates, so an item added twice appears twice.
        /// </summary>
        internal List<MessageHandlerItem> dependsOn = new List<MessageHandlerItem>();

        public MessageHandlerItem()
        {
            this.MessageLevel = EMessageLevel.Normal;
        }

        public MessageHandlerItem(Delegate callbackFunc) : this()
        {
            this.CallbackFunc = callbackFunc;
        }

        public MessageHandlerItem(Delegate callbackFunc, EMessageType messageType) : this(callbackFunc)
        {
            this.MessageType = messageType;
        }

        public MessageHandlerItem(Delegate callbackFunc, EMessageLevel messageLevel) : this(callbackFunc)
        {
            this.MessageLevel = messageLevel;
        }


        public MessageHandlerItem(Delegate callbackFunc, EMessageType messageType, EMessageLevel messageLevel) : this(callbackFunc, messageLevel)
        {
            this.MessageType = messageType;
        }

        public MessageHandlerItem(Delegate callbackFunc, params MessageHandlerItem[] handlerItems) : this(callbackFunc)
        {
            this.DependsOn(handlerItems);
        }

        public MessageHandlerItem(Delegate callbackFunc, EMessageType messageType, params MessageHandlerItem[] handlerItems) : this(callbackFunc, handlerItems)
        {
            this.MessageType = messageType;
        }

        public Delegate CallbackFunc { get; set; }

        /// <summary>
        /// Null when the item was built by a constructor that takes no message type.
        /// </summary>
        public EMessageType? MessageType { get; set; }

        public EMessageLevel MessageLevel { get; set; }

        public MessageHandlerItem DependsOn(params MessageHandlerItem[] handlerItems)
        {
            this.dependsOn.AddRange(handlerItems);
            return this;
        }
    }
}
