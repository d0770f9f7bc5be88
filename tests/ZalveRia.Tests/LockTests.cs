/*
 * Checks the named lock: one owner at a time per table and key, HeldOwner reporting the holder,
 * Exit by a non-owner having no effect, and a lock taken for a time span lapsing on its own.
 */
using System;
using System.Threading;
using Xunit;
using ZalveRia.Message.Lock;

namespace ZalveRia.Tests
{
    public class LockTests
    {
        [Fact]
        public void LockGivesOneOwnerAtATimeAndLapsesByItself()
        {
            // A fresh GUID key keeps this test clear of locks left by other runs.
            string pk = Guid.NewGuid().ToString();
            var first = LockManager.Define("Topic", pk, "alice");
            var second = LockManager.Define("Topic", pk, "bob");
            Assert.True(first.Enter());
            Assert.False(second.Enter());
            Assert.Equal("alice", second.HeldOwner);
            second.Exit();
            // bob's Exit did not release alice's lock.
            Assert.Equal("alice", second.HeldOwner);
            first.Exit();
            Assert.True(second.Enter());
            second.Exit();

            var brief = LockManager.Define("Topic", pk, "carol");
            Assert.True(brief.Enter(TimeSpan.FromSeconds(1)));
            // The one-second lock is polled for up to 3 seconds (30 × 100 ms) until no owner is
            // reported.
            for (int i = 0; i < 30 && brief.HeldOwner != null; i++)
                Thread.Sleep(100);
            Assert.Null(brief.HeldOwner);
        }
    }
}
