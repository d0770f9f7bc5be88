/*
 * Base class for messages: each new instance gets a fresh Guid, because the name-taking
 * constructor first chains to the parameterless one; subclasses supply MessageType.
 */
using System;

namespace ZalveRia.CQRS.Publisher
{
    public abstract class MessageBase : IMessage
    {
        public MessageBase()
        {
            GUID = Guid.NewGuid();
        }

        public MessageBase(string messageName) : this()
        {
            this.MessageName = messageName;
        }

        public Guid GUID { get; protected set; }

        public string MessageName { get; protected set; }

        public abstract EMessageType MessageType { get; }
    }

}
