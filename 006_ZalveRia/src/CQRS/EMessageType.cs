namespace ZalveRia.CQRS
{
    /// <summary>
    /// A handler runs inline only when its type matches the message's.
    /// </summary>
    public enum EMessageType
    {
        Sync = 0,
        Async = 1
    }
}
