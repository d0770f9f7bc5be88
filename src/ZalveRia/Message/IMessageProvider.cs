/*
 * Contract for a key-value backend: set, set-if-absent, get, expiry and delete. LockManager builds
 * its lock on these operations.
 */
using System;

namespace ZalveRia.Message
{
    public interface IMessageProvider
    {
        MessageServerConnectionString ConnectionString { get; }
        EMessageProviderType ProviderType { get; }

        void Set<T>(string key, T value);
        bool SetNX<T>(string key, T value);

        T Get<T>(string key);

        void Expire(string key, TimeSpan timeout);
        bool Del(string key);

    }
}
