/*
 * Base for messages whose MessageType is always Async. A handler item that sets no type of its own
 * therefore runs these messages through Task.Run instead of inline.
 */
using System;

namespace ZalveRia.CQRS.Publisher
{
    /// <summary>
    /// 异步类型的消息基类
    /// </summary>
    public abstract class AsyncMessage : MessageBase, IMessage
    {
        public AsyncMessage() : base() { }

        public AsyncMessage(string messageName) : base(messageName) { }

        /// <summary>
        /// 获取 AsyncMessage 消息类型标记
        /// </summary>
        public override EMessageType MessageType
        {
            get
            {
                return EMessageType.Async;
            }
        }
    }
}
