/*
 * Lazily creates and caches one IDataProvider for the process using double-checked locking. The
 * unlocked check lets later calls return quickly, and the second check inside the lock stops two
 * threads that both saw null from each creating a provider.
 */
using System;
using ZalveRia.Utils;

namespace ZalveRia.Data
{
    public abstract class DataProvider
    {
        private static object lockHelper = new object();
        private static IDataProvider dataProvider = null;

        /// <summary>
        /// One data provider per process, created from the DefaultDataProvider setting on first
        /// use.
        /// </summary>
        public static IDataProvider GetInstance()
        {
            if (dataProvider != null)
                return dataProvider;

            lock (lockHelper)
            {
                if (dataProvider != null)
                    return dataProvider;

                Type dataProviderType = ConfigManager.DefaultDataProvider;
                // A missing setting, or a type that does not implement IDataProvider, throws here
                // before anything is cached, so the next call tries again.
                if (dataProviderType == null || dataProviderType.GetInterface(typeof(IDataProvider).FullName) == null)
                    throw new Exception("数据访问器注册失败：尚未实现ZalveRia.Data.IDataProvider接口。");

                return dataProvider = Activator.CreateInstance(dataProviderType) as IDataProvider;
            }
        }
    }
}
