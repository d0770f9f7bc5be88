/*
 * Priority levels where a smaller number is higher; MessageHandler<T> runs dependencies in
 * ascending order, High first.
 */
using ZalveRia.CQRS.Publisher;
using ZalveRia.CQRS.Subscriber;


namespace ZalveRia.CQRS
{
    public enum EMessageLevel
    {
        High = 1,
        AboveNormal = 2,
        Normal = 3,
        BelowNormal = 4,
        Low = 5
    }
}
