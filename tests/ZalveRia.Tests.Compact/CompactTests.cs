/*
 * Drives ZalveRia's SimpleMapper and TransactionManager through the Compact provider against one
 * shared database file. Each test works only on Topic rows carrying its own Title and deletes that
 * Title's rows first, so leftovers from a failed earlier run cannot skew its counts. The
 * assertions pin what callers rely on: identities rising by one, zero-based pages with rounded-up
 * page totals, a caller's ORDER BY kept when paging, and a transaction that undoes earlier steps
 * and rethrows when a later one fails. The last test runs one benchmark round and checks that
 * three tables end empty.
 */
using System;
using System.Linq;
using Xunit;
using ZalveRia.Data;
using ZalveRia.Data.Transaction;
using ZalveRia.Mapper;

namespace ZalveRia.Tests.Compact
{
    /// <summary>
    /// Entity for the Topic table. The nullable properties let a query object leave fields unset,
    /// and the counts below show that only the set fields (here Title) take part in matching.
    /// </summary>
    public class TopicInfo
    {
        public int? ID { get; set; }
        public string Title { get; set; }
        public int? Posts { get; set; }
    }

    /// <summary>
    /// Runs in a process whose ZalveRia.dll.config names the SQL Server Compact provider, on the
    /// stand-in's database file.
    /// </summary>
    public class CompactTests
    {
        /// <summary>
        /// Counts a table's rows with a raw scalar query. Going through ToString before int.Parse
        /// accepts whichever integer type the provider returns for count(*). It is called only with
        /// the fixed table names below.
        /// </summary>
        static int Rows(string table)
        {
            return int.Parse(DataProvider.GetInstance().ExecuteScalar(new DataQuery { CommandText = "select count(*) from " + table }).ToString());
        }

        [Fact]
        public void CompactProviderCreatesReadsUpdatesCountsPagesAndDeletes()
        {
            // Deleting by a query that sets only Title clears rows left by an earlier run, so the
            // count below starts from zero.
            var query = new TopicInfo { Title = "compact-test" };
            SimpleMapper.Inject<TopicInfo>().Delete(query);
            var mapper = SimpleMapper.Inject<TopicInfo>();
            // Create returns the new row's identity. The assertion after the three creates expects
            // consecutive values, so the second is the first plus one.
            int first = mapper.Create(new TopicInfo { Title = "compact-test", Posts = 1 });
            int second = mapper.Create(new TopicInfo { Title = "compact-test", Posts = 2 });
            mapper.Create(new TopicInfo { Title = "compact-test", Posts = 3 });
            Assert.True(first > 0 && second == first + 1);

            TopicInfo found = SimpleMapper.Inject<TopicInfo>().Find(second);
            Assert.Equal(2, found.Posts);
            // Changing Posts to 20 and reading it back through a fresh mapper shows that Update
            // wrote it to the file.
            found.Posts = 20;
            Assert.True(mapper.Update(found));
            Assert.Equal(20, SimpleMapper.Inject<TopicInfo>().Find(second).Posts);

            // Only Title is set on the query, so all three rows match despite their different
            // Posts.
            Assert.Equal(3, mapper.Count(query));
            // Rows come back in creation order (Posts 1, 20, 3), so skipping one leaves 20 and 3.
            Assert.Equal(new int?[] { 20, 3 }, mapper.Skip(query, 1).Select(t => t.Posts));
            // Pages are zero-based. With size 2, page 0 holds the first two rows and page 1 only
            // the third, and TotalPages is 3 / 2 rounded up to 2.
            var page = mapper.SelectPage(query, 1, 2);
            Assert.Equal(2, page.TotalPages);
            Assert.Equal(3, Assert.Single(page.Items).Posts);

            // Delete by query reports true once rows are removed, after which the count is 0.
            Assert.True(mapper.Delete(query));
            Assert.Equal(0, mapper.Count(query));
        }

        [Fact]
        public void CompactTransactionCommitsBothWritesOrRollsBothBackAndRethrows()
        {
            var query = new TopicInfo { Title = "compact-tran" };
            SimpleMapper.Inject<TopicInfo>().Delete(query);
            // Each AddMethod step gets the transaction's command. Use(cmd) makes the mapper run on
            // it, so both inserts commit together on Commit.
            TransactionManager.Define()
                .AddMethod(cmd => SimpleMapper.Inject<TopicInfo>().Use(cmd).Create(new TopicInfo { Title = "compact-tran", Posts = 1 }))
                .AddMethod(cmd => SimpleMapper.Inject<TopicInfo>().Use(cmd).Create(new TopicInfo { Title = "compact-tran", Posts = 2 }))
                .Commit();
            Assert.Equal(2, SimpleMapper.Inject<TopicInfo>().Count(query));

            // The second step throws after the first has inserted Posts 3. Commit must roll that
            // insert back and rethrow the same exception, which the message check and the
            // unchanged count of 2 confirm.
            var failed = Assert.Throws<InvalidOperationException>(() => TransactionManager.Define()
                .AddMethod(cmd => SimpleMapper.Inject<TopicInfo>().Use(cmd).Create(new TopicInfo { Title = "compact-tran", Posts = 3 }))
                .AddMethod(cmd => throw new InvalidOperationException("step failed"))
                .Commit());
            Assert.Equal("step failed", failed.Message);
            Assert.Equal(2, SimpleMapper.Inject<TopicInfo>().Count(query));
            SimpleMapper.Inject<TopicInfo>().Delete(query);
        }

        [Fact]
        public void CompactSelectPageKeepsTheCallersOrderAndCountsAllRows()
        {
            var query = new TopicInfo { Title = "compact-order" };
            var mapper = SimpleMapper.Inject<TopicInfo>();
            mapper.Delete(query);
            foreach (int posts in new[] { 2, 7, 5 })
                mapper.Create(new TopicInfo { Title = "compact-order", Posts = posts });

            // Raw SQL with @t bound to the trailing argument. Page 0 of size 2 keeps the caller's
            // descending order (7, 5), while TotalItems counts all 3 matching rows, not just the
            // page.
            var page = mapper.SelectPage(0, 2, "select * from Topic where Title=@t order by Posts desc", "compact-order");
            Assert.Equal(new int?[] { 7, 5 }, page.Items.Select(t => t.Posts));
            Assert.Equal(3, page.TotalItems);
            mapper.Delete(query);
        }

        [Fact]
        public void OneRoundOfTheZalveRiaBenchmarkLeavesNoRows()
        {
            // Runs one full benchmark round. The zero counts that follow need these three tables
            // empty afterwards, so the round must delete what it inserts there.
            ZalveRia.Program.TestCRUDPerformance();
            Assert.Equal(0, Rows("Orders"));
            Assert.Equal(0, Rows("OrderItem"));
            Assert.Equal(0, Rows("ItemDetail"));
        }
    }
}
