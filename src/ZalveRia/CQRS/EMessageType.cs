namespace ZalveRia.CQRS
{
    /// <summary>
    /// A handler runs inline when its type, or the message's when it has none, is Sync.
    /// </summary>
    public enum EMessageType
    {
        Sync = 0,
        Async = 1
    }
}
