/*
 * Wraps one ServiceStack Redis client behind the message provider interface, building it in the
 * constructor from the default message server connection string. Every operation forwards to that
 * single client, so all calls on an instance share its connection.
 */
using ServiceStack.Redis;
using System;

namespace ZalveRia.Message.Redis
{
    public class RedisAdapter : IMessageProvider
    {
        RedisClient client;

        private MessageServerConnectionString connectionString;

        public RedisAdapter()
        {
            this.connectionString = new MessageServerConnectionString(ZalveRia.Utils.ConfigManager.DefaultMessageServer);
            // Chooses a client constructor by which parts of the connection string are present;
            // with a password but no port, the standard Redis port 6379 is filled in.
            if (this.connectionString.Host != null)
            {
                if (this.connectionString.Port.HasValue)
                {
                    if (this.connectionString.Password != null)
                        client = new RedisClient(this.connectionString.Host, this.connectionString.Port.Value, this.connectionString.Password);
                    else
                        client = new RedisClient(this.connectionString.Host, this.connectionString.Port.Value);
                }
                else if (this.connectionString.Password != null)
                    client = new RedisClient(this.connectionString.Host, 6379, this.connectionString.Password);
                else
                    client = new RedisClient(this.connectionString.Host);
            }
            else
                client = new RedisClient();
        }

        public MessageServerConnectionString ConnectionString
        {
            get
            {
                return this.connectionString;
            }
        }

        public EMessageProviderType ProviderType
        {
            get
            {
                return EMessageProviderType.Redis;
            }
        }

        public void Set<T>(string key, T value)
        {
            client.Set<T>(key, value);
        }

        public bool SetNX<T>(string key, T value)
        {
            // The value is serialized to UTF-8 bytes, and the result is true only when Redis
            // reports the key was newly set.
            return client.SetNX(key, RedisClient.SerializeToUtf8Bytes(value)) > 0;
        }

        public T Get<T>(string key)
        {
            return client.Get<T>(key);
        }

        public void Expire(string key, TimeSpan timeout)
        {
            // Fractional seconds are truncated, so 1.9 seconds becomes 1.
            client.Expire(key, (int)timeout.TotalSeconds);
        }

        public bool Del(string key)
        {
            // False when the key did not exist.
            return client.Del(key) > 0;
        }
    }
}
