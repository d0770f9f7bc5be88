/*
 * Adds messaging and submit hooks to ISimpleMapper. On and Send work with messages by name. Before
 * and the three After methods register handlers per MapperEvent, each returning the
 * AspectMapper<T> so registrations can be chained.
 */
using System;

using ZalveRia.CQRS.Publisher;
using ZalveRia.Mapper;
using ZalveRia.Mapper.Base;
using ZalveRia.Mapper.Events;


namespace ZalveRia.Mapper
{
    public interface IAspectMapper<T> : ISimpleMapper<T>
    where T : new()
    {
        void On(string messageName, Action<IMessage> messageHandler);
        void Send(IMessage message);

        AspectMapper<T> Before(MapperEvent eventName, Action<BeforeSubmitEvent> eventHandler);
        AspectMapper<T> AfterReturning(MapperEvent eventName, Action<AfterReturningEvent> eventHandler);
        AspectMapper<T> AfterThrowing(MapperEvent eventName, Action<AfterThrowingEvent> eventHandler);
        AspectMapper<T> AfterFinally(MapperEvent eventName, Action<AfterFinallyEvent> eventHandler);
    }
}
