/*
 * Creates message endpoints and routes messages by name. The On overloads wrap a callback, with or
 * without a message type, into a MessageHandler and file it under a name. Send then hands the
 * message to every handler filed under its MessageName, in the order they were registered. A
 * name's handler list is created on its first registration, and every access to the name table
 * takes a lock on the dictionary itself.
 */
using System;
using System.Collections.Generic;
using ZalveRia.CQRS.Publisher;
using ZalveRia.CQRS.Subscriber;
using ZalveRia.CQRS.Subscriber.Generic;

namespace ZalveRia.CQRS
{
    /// <summary>
    /// 消息总线：创建消息端点
    /// </summary>
    public static class MessageBus
    {
        public static IEndpoint NewEndpoint()
        {
            return new Endpoint();
        }
    }

    /// <summary>
    /// 消息端点：按消息名保存处理器，发送时交给该名下的每一个处理器
    /// </summary>
    internal class Endpoint : IEndpoint
    {
        /// <summary>
        /// Maps each name to its handlers, and duplicates are allowed: registering the same handler
        /// twice under one name makes it run twice for each send.
        /// </summary>
        private Dictionary<string, List<MessageHandler>> messageHandlers = new Dictionary<string, List<MessageHandler>>();

        public Uri Url { get; set; }

        public void On(string messageName, Delegate callbackFunc)
        {
            this.On(messageName, new MessageHandler(callbackFunc));
        }

        public void On(string messageName, Delegate callbackFunc, EMessageType messageType)
        {
            this.On(messageName, new MessageHandler(new MessageHandlerItem(callbackFunc, messageType)));
        }

        public void On<T>(string messageName, Action<T> callbackFunc) where T : IMessage
        {
            this.On(messageName, new MessageHandler<T>(callbackFunc));
        }

        public void On<T>(string messageName, Action<T> callbackFunc, EMessageType messageType) where T : IMessage
        {
            this.On(messageName, new MessageHandler<T>(new MessageHandlerItem<T>(callbackFunc, messageType)));
        }

        public void On(string messageName, MessageHandler messageHandler)
        {
            lock (this.messageHandlers)
            {
                if (!this.messageHandlers.ContainsKey(messageName))
                    this.messageHandlers.Add(messageName, new List<MessageHandler>());

                this.messageHandlers[messageName].Add(messageHandler);
            }
        }

        public void Send(IMessage message)
        {
            List<MessageHandler> handlers;
            // Copies the handler list while holding the lock and calls the handlers after
            // releasing it, so the handlers run without the lock, and a handler that registers
            // under the same name does not change the list being looped over.
            lock (this.messageHandlers)
                handlers = new List<MessageHandler>(this.GetHandlers(message.MessageName));
            handlers.ForEach(handler => handler.Send(message));
        }

        public List<MessageHandler> GetHandlers(string messageName)
        {
            List<MessageHandler> handlers;
            lock (this.messageHandlers)
                this.messageHandlers.TryGetValue(messageName, out handlers);
            // An unknown name yields a fresh empty list, so sending such a message does nothing
            // and raises no error.
            return handlers ?? new List<MessageHandler>();
        }

        public bool HasHandler(string messageName)
        {
            lock (this.messageHandlers)
                return this.messageHandlers.ContainsKey(messageName);
        }
    }
}
