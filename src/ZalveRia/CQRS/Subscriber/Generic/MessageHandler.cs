/*
 * Runs a typed callback for a message after first running each dependency item of that callback.
 * Dependencies are applied recursively and depth first, in ascending MessageLevel. Each item then
 * runs inline or on the thread pool.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using ZalveRia.CQRS.Publisher;
using ZalveRia.CQRS.Subscriber;


namespace ZalveRia.CQRS.Subscriber.Generic
{
    public class MessageHandler<T> : MessageHandler
        where T : IMessage
    {
        public MessageHandler() { }
        public MessageHandler(params Action<T>[] callbackFunc) : base(callbackFunc) { }
        public MessageHandler(params MessageHandlerItem<T>[] handlerItem) : base(handlerItem) { }

        protected override void ApplyMessage(IMessage message, MessageHandlerItem handlerItem)
        {
            // An async dependency may still be running when its dependent starts, so only sync
            // items keep this order strictly.
            foreach (MessageHandlerItem dep in handlerItem.dependsOn.OrderBy(d => d.MessageLevel))
                this.ApplyMessage(message, dep);

            // An item with no MessageType of its own follows the message's; a Sync item runs
            // inline, an Async one in the background.
            EMessageType t = (handlerItem.MessageType ?? message.MessageType);
            if (t == EMessageType.Sync)
            {
                ((Action<T>)(handlerItem.CallbackFunc))((T)message);
            }
            else
            {
                // Task.Run returns at once, so an exception thrown by the callback stays in the
                // task and does not reach the caller.
                Task.Run(() => ((Action<T>)(handlerItem.CallbackFunc))((T)message));
            }
        }
    }
}
