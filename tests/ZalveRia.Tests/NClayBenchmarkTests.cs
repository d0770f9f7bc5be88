/*
 * Runs NClayTest's TestCRUDPerformance once, then asserts that counts of Orders, OrderItem and
 * ItemDetail rows taken through a fresh Expression are all zero.
 */
using NClay.Data.Expressions;
using NClay.Model;
using Xunit;

namespace ZalveRia.Tests
{
    public class NClayBenchmarkTests
    {
        [Fact]
        public void OneRoundOfTheNClayBenchmarkLeavesNoRows()
        {
            NClayTest.Program.TestCRUDPerformance();
            var all = new Expression();
            Assert.Equal(0, all.CountOf<Orders>());
            Assert.Equal(0, all.CountOf<OrderItem>());
            Assert.Equal(0, all.CountOf<ItemDetail>());
        }
    }
}
