/*
 * Checks AspectMapper's hooks around writes to the Topic table. Before handlers see the pending
 * command and the entity's field values, and they can cancel the write. AfterReturning and
 * AfterFinally receive the affected row count. An AfterThrowing handler turns a failure of its own
 * operation into a failed result instead of an exception. The last test shows On and Send
 * delivering a message straight to the registered handler.
 */
using System;
using System.Threading;
using Xunit;
using ZalveRia.CQRS.Publisher;
using ZalveRia.Mapper;
using ZalveRia.Mapper.Events;
using ZalveRia.Utils;

namespace ZalveRia.Tests
{
    /// <summary>
    /// Synchronous message named "ping"; MessagingTests in this namespace also sends it.
    /// </summary>
    public class Ping : SyncMessage
    {
        public Ping() : base("ping") { }
    }

    public class AspectTests
    {
        /// <summary>
        /// Deletes earlier rows with this title and creates a fresh one, returning its new ID, so
        /// each test starts from one known row.
        /// </summary>
        static int CreateRow(string title)
        {
            SimpleMapper.Inject<TopicInfo>().Delete(new TopicInfo { Title = title });
            return SimpleMapper.Inject<TopicInfo>().Create(new TopicInfo { Title = title });
        }

        [Fact]
        public void BeforeHandlersSeeTheCommandAndValuesAndCancelSkipsTheWrite()
        {
            int id = CreateRow("aspect-cancel");
            var mapper = AspectMapper.Inject<TopicInfo>();
            BeforeSubmitEvent seen = null;
            // Each Before handler sets Cancel, so none of the three writes reaches the database.
            // The create handler also keeps the event for inspection.
            mapper.Before(MapperEvent.EntityCreate, e => { seen = e; e.Cancel = true; })
                  .Before(MapperEvent.EntityUpdate, e => e.Cancel = true)
                  .Before(MapperEvent.EntityDelete, e => e.Cancel = true);

            // A cancelled Create returns -1 instead of an identity.
            Assert.Equal(-1, mapper.Create(new TopicInfo { Title = "aspect-new", Posts = 1 }));
            Assert.StartsWith("insert into `Topic`", seen.Query.CommandText);
            // ID is left unset on the new entity, so its primary value is null, while the ordinary
            // fields carry the given values.
            Assert.Null(seen.PrimaryFields["ID"]);
            Assert.Equal("aspect-new", seen.EntityFields["Title"]);
            // Cloning EntityFields gives a read-only ordered dictionary that still holds Posts =
            // 1.
            var copy = (ReadonlyOrderedDictionary<object>)((ICloneable)seen.EntityFields).Clone();
            Assert.Equal(1, copy["Posts"]);
            // Cancelled Update and Delete return false.
            Assert.False(mapper.Update(new TopicInfo { ID = id, Title = "aspect-changed" }));
            Assert.False(mapper.Delete(new TopicInfo { ID = id }));

            // The original title is unchanged and no "aspect-new" row exists, so cancellation
            // skipped the writes.
            Assert.Equal("aspect-cancel", SimpleMapper.Inject<TopicInfo>().Find(id).Title);
            Assert.False(SimpleMapper.Inject<TopicInfo>().Any(new TopicInfo { Title = "aspect-new" }));
        }

        [Fact]
        public void AfterReturningAndAfterFinallyRunAfterAWriteWithItsAffectedRows()
        {
            int id = CreateRow("aspect-after");
            var mapper = AspectMapper.Inject<TopicInfo>();
            int returned = -1, final = -1;
            mapper.AfterReturning(MapperEvent.EntityDelete, e => returned = e.AffectedRows)
                  .AfterFinally(MapperEvent.EntityDelete, e => final = e.AffectedRows);

            Assert.True(mapper.Delete(new TopicInfo { ID = id }));
            // The test does not assume the after handlers have run when Delete returns, so it
            // polls for up to 5 seconds.
            Assert.True(SpinWait.SpinUntil(() => returned != -1 && final != -1, 5000));
            // Both handlers see one affected row, the single row that CreateRow made.
            Assert.Equal(1, returned);
            Assert.Equal(1, final);
        }

        [Fact]
        public void AfterThrowingSwallowsOnlyTheFailuresOfItsOwnOperation()
        {
            int id = CreateRow("aspect-throw");
            var mapper = AspectMapper.Inject<TopicInfo>();
            // Reusing an existing ID as the key fails, and with no AfterThrowing handler the
            // exception reaches the caller.
            Assert.ThrowsAny<Exception>(() => mapper.Create(new TopicInfo { ID = id, Title = "duplicate key" }));

            Exception caught = null;
            mapper.AfterThrowing(MapperEvent.EntityCreate, e => caught = e.Exception);
            // With a handler for EntityCreate, the same failure returns -1 and the handler
            // receives the exception.
            Assert.Equal(-1, mapper.Create(new TopicInfo { ID = id, Title = "duplicate key" }));
            Assert.True(SpinWait.SpinUntil(() => caught != null, 5000));

            // The create handler does not cover updates, so a 300-character title that the write
            // rejects still throws.
            Assert.ThrowsAny<Exception>(() => mapper.Update(new TopicInfo { ID = id, Title = new string('x', 300) }));
            mapper.AfterThrowing(MapperEvent.EntityUpdate, e => { });
            // Once an EntityUpdate handler exists, even an empty one, the failing Update returns
            // false.
            Assert.False(mapper.Update(new TopicInfo { ID = id, Title = new string('x', 300) }));
        }

        [Fact]
        public void OnAndSendDeliverAnOwnMessage()
        {
            var mapper = AspectMapper.Inject<TopicInfo>();
            IMessage received = null;
            mapper.On("ping", m => received = m);
            var ping = new Ping();
            mapper.Send(ping);
            // The handler has run by the time Send returns, and it received the very instance that
            // was sent.
            Assert.Same(ping, received);
        }
    }
}
