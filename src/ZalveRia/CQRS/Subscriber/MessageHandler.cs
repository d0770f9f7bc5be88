using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using ZalveRia.CQRS.Publisher;

namespace ZalveRia.CQRS.Subscriber
{
    /// <summary>
    /// 消息处理器：持有若干消息处理函数信息，并把消息逐一交给它们
    /// </summary>
    public class MessageHandler
    {
        internal List<MessageHandlerItem> handlerItems = new List<MessageHandlerItem>();

        public MessageHandler() { }

        public MessageHandler(params Delegate[] callbackFunc)
        {
            foreach (Delegate item in callbackFunc)
                this.handlerItems.Add(new MessageHandlerItem(item));
        }

        public MessageHandler(params MessageHandlerItem[] handlerItem)
        {
            this.handlerItems.AddRange(handlerItem);
        }

        public void Send(IMessage message)
        {
            foreach (MessageHandlerItem item in this.handlerItems)
                this.ApplyMessage(message, item);
        }

        /// <summary>
        /// Dependencies run first, ascending by level; an item runs inline when its type (or the
        /// message's, when it has none) is Sync, else in the background.
        /// </summary>
        protected virtual void ApplyMessage(IMessage message, MessageHandlerItem handlerItem)
        {
            foreach (MessageHandlerItem dep in handlerItem.dependsOn.OrderBy(d => d.MessageLevel))
                this.ApplyMessage(message, dep);

            EMessageType t = (handlerItem.MessageType ?? message.MessageType);
            if (t == EMessageType.Sync)
                handlerItem.CallbackFunc.DynamicInvoke(message);
            else
                Task.Run(() => handlerItem.CallbackFunc.DynamicInvoke(message));
        }
    }
}
