/*
 * Endpoint at a Url that keeps handlers by message name. The On overloads register a raw delegate,
 * a typed Action<T> or a ready MessageHandler, optionally with an EMessageType. Send takes a
 * message, and GetHandlers and HasHandler query a name.
 */
using System;
using System.Collections.Generic;
using ZalveRia.CQRS.Publisher;
using ZalveRia.CQRS.Subscriber;


namespace ZalveRia.CQRS
{
    public interface IEndpoint
    {
        Uri Url { get; set; }

        void On(string messageName, Delegate callbackFunc);
        void On(string messageName, Delegate callbackFunc, EMessageType messageType);

        void On<T>(string messageName, Action<T> callbackFunc) where T : IMessage;
        void On<T>(string messageName, Action<T> callbackFunc, EMessageType messageType) where T : IMessage;

        void On(string messageName, MessageHandler messageHandler);

        void Send(IMessage message);
        List<MessageHandler> GetHandlers(string messageName);
        bool HasHandler(string messageName);
    }
}
