using System;

namespace ZalveRia.CQRS.Publisher
{
    /// <summary>
    /// 同步类型的消息基类
    /// </summary>
    public abstract class SyncMessage : MessageBase, IMessage
    {
        /// <summary>
        /// Parameterless form leaves the message name to the base class default; Cancel starts
        /// false, so the message proceeds unless a subscriber sets it.
        /// </summary>
        public SyncMessage() : base() { }
        
        public SyncMessage(string messageName) : base(messageName) { }

        /// <summary>
        /// 获取 SyncMessage 消息类型标记
        /// </summary>
         public override EMessageType MessageType
        {
             get
             {
                  return EMessageType.Sync;
             }
        }

        /// <summary>
        /// 如果订阅者后面订阅到该消息需要取消此消息，可将 Cancel 设置为 true
        /// </summary>
        public Boolean Cancel { get; set; }
    }
}
