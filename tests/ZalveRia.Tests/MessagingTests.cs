/*
 * Covers the message endpoints, the command bus and the IoC container. Endpoint tests check that a
 * handler item runs its dependencies in level order before itself, and that Async registrations
 * run on another thread while Sync ones run on the sender's. Bus tests check that [Handler]
 * methods are found at startup, that sync commands run inline and async ones in the background,
 * and that a send keeps the handler list it started with when another thread adds one. Reset
 * events time out after 5 seconds, so a failure cannot hang the run.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Xunit;
using ZalveRia.Aspect;
using ZalveRia.CQRS;
using ZalveRia.CQRS.Publisher;
using ZalveRia.CQRS.Subscriber.Generic;
using ZalveRia.Mapper.Commands;
using ZalveRia.Mapper.Events;
using ZalveRia.Utils;

namespace ZalveRia.Tests
{
    /// <summary>
    /// Seen lets a handler's run be counted on the command itself.
    /// </summary>
    public class PingCommand : SyncCommand
    {
        public PingCommand(string commandName) : base(commandName) { }
        public int Seen { get; set; }
    }

    /// <summary>
    /// An AsyncMessage named "pong". When registered as Sync below, it still runs on the sender's
    /// thread.
    /// </summary>
    public class Pong : AsyncMessage
    {
        public Pong() : base("pong") { }
    }

    public class AsyncPingCommand : AsyncCommand
    {
        public AsyncPingCommand(string commandName) : base(commandName) { }
    }

    /// <summary>
    /// OnPing is never registered by hand, so the bus must find it through its Handler attribute.
    /// </summary>
    public class BusHandlers
    {
        [Handler("Tests_Ping")]
        public void OnPing(PingCommand command) { command.Seen++; }
    }

    /// <summary>
    /// Pair for the IoC test: Greeter implements IGreeter, unlike string.
    /// </summary>
    public interface IGreeter { }
    public class Greeter : IGreeter { }

    public class MessagingTests
    {
        [Fact]
        public void EndpointRunsDependenciesByLevelBeforeTheItem()
        {
            // A new endpoint keeps these registrations out of other tests.
            var endpoint = MessageBus.NewEndpoint();
            var order = new List<string>();
            var low = new MessageHandlerItem<Ping>(m => order.Add("low"), EMessageLevel.Low);
            var high = new MessageHandlerItem<Ping>(m => order.Add("high"), EMessageLevel.High);
            // The item depends on low and high. They run by level, highest first, and the item
            // runs last.
            endpoint.On("ping", new MessageHandler<Ping>(new MessageHandlerItem<Ping>(m => order.Add("item"), low, high)));

            Assert.True(endpoint.HasHandler("ping"));
            Assert.False(endpoint.HasHandler("pong"));
            // One handler wraps all three items.
            Assert.Single(endpoint.GetHandlers("ping"));
            endpoint.Send(new Ping());
            Assert.Equal(new[] { "high", "low", "item" }, order);
        }

        [Fact]
        public void EndpointRunsAsyncItemsInTheBackgroundAndSyncItemsInline()
        {
            var endpoint = MessageBus.NewEndpoint();
            var release = new ManualResetEventSlim();
            var done = new ManualResetEventSlim();
            int thread = 0;
            // The handler blocks until release is set after Send returns. Had Send run it inline,
            // it would wait out the 5-second timeout on the test thread and the thread check would
            // fail.
            endpoint.On("ping", new Action<Ping>(m => { release.Wait(5000); thread = Environment.CurrentManagedThreadId; done.Set(); }), EMessageType.Async);

            endpoint.Send(new Ping());
            release.Set();
            Assert.True(done.Wait(5000));
            Assert.NotEqual(Environment.CurrentManagedThreadId, thread);

            int inline = 0;
            // Registered as Sync, the handler runs on the sending thread.
            endpoint.On("pong", new Action<Pong>(m => inline = Environment.CurrentManagedThreadId), EMessageType.Sync);
            endpoint.Send(new Pong());
            Assert.Equal(Environment.CurrentManagedThreadId, inline);
        }

        [Fact]
        public void BusRegistersHandlerMethodsAtItsStartAndRunsSyncCommandsInline()
        {
            var command = new PingCommand("Tests_Ping");
            // The handler has already counted the command when Send returns.
            EventManager.Bus.Send(command);
            Assert.Equal(1, command.Seen);
            // Startup also registered the application's reply handler.
            Assert.True(EventManager.Bus.HasHandler("TopicEntity_Reply"));
        }

        [Fact]
        public void BusRunsAsyncCommandsInTheBackground()
        {
            // Define gives a fresh bus, so these names don't meet other tests.
            var bus = EventManager.Define();
            var release = new ManualResetEventSlim();
            var done = new ManualResetEventSlim();
            int thread = 0;
            bus.On("Tests_Async", new Action<AsyncPingCommand>(c => { release.Wait(5000); thread = Environment.CurrentManagedThreadId; done.Set(); }));
            Assert.True(bus.HasHandler("Tests_Async"));
            Assert.Single(bus.GetHandlers("Tests_Async"));
            // An unknown name gives an empty list, not null or an exception.
            Assert.Empty(bus.GetHandlers("Tests_None"));

            // Uses the same blocking pattern as the endpoint test: only a background run lets
            // release be set in time.
            bus.Send(new AsyncPingCommand("Tests_Async"));
            release.Set();
            Assert.True(done.Wait(5000));
            Assert.NotEqual(Environment.CurrentManagedThreadId, thread);
        }

        [Fact]
        public void BusSendsTheHandlersItHadWhileAnotherThreadAddsOne()
        {
            var bus = EventManager.Define();
            var sending = new ManualResetEventSlim();
            var added = new ManualResetEventSlim();
            // The first handler signals that the send has begun, then waits while another thread
            // adds a third handler.
            bus.On("Tests_Race", new Action<PingCommand>(c => { sending.Set(); added.Wait(5000); }));
            bus.On("Tests_Race", new Action<PingCommand>(c => c.Seen++));
            var writer = Task.Run(() => { sending.Wait(5000); bus.On("Tests_Race", new Action<PingCommand>(c => c.Seen++)); added.Set(); });

            var command = new PingCommand("Tests_Race");
            bus.Send(command);
            writer.Wait();
            // Only the second handler counted, so this send did not run the handler that was added
            // during it.
            Assert.Equal(1, command.Seen);
        }

        [Fact]
        public void IocRefusesForeignTypesResolvesNewInstancesAndKeepsOneSingleton()
        {
            // A type that does not implement the interface is refused with
            // ArgumentOutOfRangeException.
            Assert.Throws<ArgumentOutOfRangeException>(() => IOCContainer.RegisterType(typeof(IGreeter), typeof(string)));
            IOCContainer.RegisterType<IGreeter, Greeter>();
            Assert.IsType<Greeter>(IOCContainer.Resolve<IGreeter>());
            // Resolve builds a new instance per call, while Singleton returns the same one each
            // time.
            Assert.NotSame(IOCContainer.Resolve<IGreeter>(), IOCContainer.Resolve<IGreeter>());
            Assert.Same(IOCContainer.Singleton<IGreeter>(), IOCContainer.Singleton<IGreeter>());
        }
    }
}
