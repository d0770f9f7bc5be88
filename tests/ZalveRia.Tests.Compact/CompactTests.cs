using System.Linq;
using Xunit;
using ZalveRia.Data;
using ZalveRia.Mapper;

namespace ZalveRia.Tests.Compact
{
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
        static int Rows(string table)
        {
            return int.Parse(DataProvider.GetInstance().ExecuteScalar(new DataQuery { CommandText = "select count(*) from " + table }).ToString());
        }

        [Fact]
        public void CompactProviderCreatesReadsUpdatesCountsPagesAndDeletes()
        {
            var query = new TopicInfo { Title = "compact-test" };
            SimpleMapper.Inject<TopicInfo>().Delete(query);
            var mapper = SimpleMapper.Inject<TopicInfo>();
            int first = mapper.Create(new TopicInfo { Title = "compact-test", Posts = 1 });
            int second = mapper.Create(new TopicInfo { Title = "compact-test", Posts = 2 });
            mapper.Create(new TopicInfo { Title = "compact-test", Posts = 3 });
            Assert.True(first > 0 && second == first + 1);

            TopicInfo found = SimpleMapper.Inject<TopicInfo>().Find(second);
            Assert.Equal(2, found.Posts);
            found.Posts = 20;
            Assert.True(mapper.Update(found));
            Assert.Equal(20, SimpleMapper.Inject<TopicInfo>().Find(second).Posts);

            Assert.Equal(3, mapper.Count(query));
            Assert.Equal(new int?[] { 20, 3 }, mapper.Skip(query, 1).Select(t => t.Posts));
            var page = mapper.SelectPage(query, 1, 2);
            Assert.Equal(2, page.TotalPages);
            Assert.Equal(3, Assert.Single(page.Items).Posts);

            Assert.True(mapper.Delete(query));
            Assert.Equal(0, mapper.Count(query));
        }

        [Fact]
        public void OneRoundOfTheZalveRiaBenchmarkLeavesNoRows()
        {
            ZalveRia.Program.TestCRUDPerformance();
            Assert.Equal(0, Rows("Orders"));
            Assert.Equal(0, Rows("OrderItem"));
            Assert.Equal(0, Rows("ItemDetail"));
        }
    }
}
