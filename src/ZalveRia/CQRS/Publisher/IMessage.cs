/*
 * Minimal message contract: an id, a name that handlers are registered under, and a sync or async
 * type.
 */
using System;


namespace ZalveRia.CQRS.Publisher
{
    public interface IMessage
    {
        Guid GUID { get; }
        string MessageName { get; }
        EMessageType MessageType { get; }
    }
}
