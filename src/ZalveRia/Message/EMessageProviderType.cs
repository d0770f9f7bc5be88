/*
 * Names the backend kind that an IMessageProvider reports through ProviderType.
 */
namespace ZalveRia.Message
{
    public enum EMessageProviderType
    {
        System,
        Redis,
        Memcache
    }
}
