/*
 * Holds one process-wide IMessageProvider. Regist replaces it directly. Otherwise GetInstance
 * creates it the first time it is needed from the configured type, checking again under a lock so
 * that concurrent first callers create only one instance.
 */
using System;
using ZalveRia.Utils;

namespace ZalveRia.Message
{
    public abstract class MessageProvider
    {
        private static object lockHelper = new object();
        private static IMessageProvider messageProvider = null;

        public static void Regist(IMessageProvider provider)
        {
            messageProvider = provider;
        }

        public static IMessageProvider GetInstance()
        {
            if (messageProvider != null)
                return messageProvider;

            lock (lockHelper)
            {
                if (messageProvider != null)
                    return messageProvider;

                Type msgProviderType = ConfigManager.DefaultMessageProvider;
                // Throws when no type is configured or when the configured type does not implement
                // IMessageProvider.
                if (msgProviderType == null || msgProviderType.GetInterface(typeof(IMessageProvider).FullName) == null)
                    throw new Exception("消息访问器注册失败：尚未实现ZalveRia.Message.IMessageProvider接口。");

                // Activator.CreateInstance needs a public parameterless constructor; the instance
                // is stored and returned in one step.
                return messageProvider = Activator.CreateInstance(msgProviderType) as IMessageProvider;
            }
        }

    }
}
