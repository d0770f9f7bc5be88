// Stand-in for ServiceStack.Redis's RedisClient, with only the members that ZalveRia's
// RedisAdapter calls. It hands on to StackExchange.Redis against the Redis server. Bytes are
// stored as given, strings as their UTF-8, other values as JSON.
using System;
using System.Text;
using System.Text.Json;
using StackExchange.Redis;

namespace ServiceStack.Redis
{
    /// <summary>
    /// Every member forwards to one StackExchange.Redis database handle opened in the constructor,
    /// so each call is a single blocking round trip. Get reverses SerializeToUtf8Bytes by the
    /// requested type, and a missing key yields default(T).
    /// </summary>
    public class RedisClient
    {
        private IDatabase db;

        public RedisClient() : this("localhost") { }

        public RedisClient(string host) : this(host, 6379) { }

        public RedisClient(string host, int port) : this(host, port, null) { }

        public RedisClient(string host, int port, string password)
        {
            ConfigurationOptions options = new ConfigurationOptions { Password = password };
            options.EndPoints.Add(host, port);
            this.db = ConnectionMultiplexer.Connect(options).GetDatabase();
        }

        public static byte[] SerializeToUtf8Bytes<T>(T value)
        {
            if (value is byte[] bytes)
                return bytes;
            if (value is string text)
                return Encoding.UTF8.GetBytes(text);
            return JsonSerializer.SerializeToUtf8Bytes(value);
        }

        public bool Set<T>(string key, T value)
        {
            return this.db.StringSet(key, SerializeToUtf8Bytes(value));
        }

        public long SetNX(string key, byte[] value)
        {
            return this.db.StringSet(key, value, null, When.NotExists) ? 1 : 0;
        }

        public T Get<T>(string key)
        {
            byte[] value = this.db.StringGet(key);
            if (value == null)
                return default(T);
            if (typeof(T) == typeof(byte[]))
                return (T)(object)value;
            if (typeof(T) == typeof(string))
                return (T)(object)Encoding.UTF8.GetString(value);
            return JsonSerializer.Deserialize<T>(value);
        }

        public bool Expire(string key, int seconds)
        {
            return this.db.KeyExpire(key, TimeSpan.FromSeconds(seconds));
        }

        public long Del(string key)
        {
            return this.db.KeyDelete(key) ? 1 : 0;
        }
    }
}
