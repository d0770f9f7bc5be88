/*
 * Covers ZalveRia's mappers on the Topic and TopicPost tables. It tests CRUD and query helpers,
 * the checks on ordering input, and the default naming rule and its override by a definition. It
 * also tests attributes that rename a column, join a second table, change the comparison or drop a
 * property, along with conversions of the select and join method types. Further tests cover the
 * SQL Server parser's text and parameters and transactions that span several mappers. Tests that
 * write use their own Title values and clear them first, deleting post rows before their topics.
 */
using System;
using System.Data.Common;
using System.Linq;
using Xunit;
using ZalveRia.Aspect;
using ZalveRia.Aspect.Definition;
using ZalveRia.Data.Parser;
using ZalveRia.Data.Transaction;
using ZalveRia.Mapper;
using ZalveRia.Mapper.Base;

namespace ZalveRia.Tests
{
    /// <summary>
    /// Turns IsIgnoredField on, so a property carrying this attribute is left out of the mapper's
    /// fields.
    /// </summary>
    public class IgnoredAttribute : EntityFieldAttribute
    {
        public IgnoredAttribute() { this.IsIgnoredField = true; }
    }

    /// <summary>
    /// Maps onto Topic and inner-joins TopicPost by the given condition, so each row combines a
    /// topic with one of its posts.
    /// </summary>
    [Entity("Topic", EJoinMethodBase.InnerJoin, "`TopicPost` on `Topic`.`ID` = `TopicPost`.`TopicID`")]
    public class TopicWithPost
    {
        public int? ID { get; set; }
        /// <summary>
        /// The property is named Subject but reads and filters the Title column.
        /// </summary>
        [EntityField("Title")] public string Subject { get; set; }
        /// <summary>
        /// Taken from the joined TopicPost table's Content column.
        /// </summary>
        [EntityField("TopicPost", "Content")] public string Content { get; set; }
        /// <summary>
        /// A query value here matches rows with a greater Posts, not an equal one.
        /// </summary>
        [EntityField(ESelectMethodBase.GreaterThan)] public int? Posts { get; set; }
        [Ignored] public string Note { get; set; }
    }

    /// <summary>
    /// Has no attributes. DefaultRuleNamesTableKeyAndIdentity registers a rule for it that drops
    /// Scratch, and expects the table to be Topic.
    /// </summary>
    public class TopicEntity
    {
        public int? ID { get; set; }
        public string Title { get; set; }
        public string Scratch { get; set; }
    }

    public class MapperTests
    {
        /// <summary>
        /// Injects a new mapper on each call.
        /// </summary>
        static ISimpleMapper<TopicInfo> Topics() { return SimpleMapper.Inject<TopicInfo>(); }

        /// <summary>
        /// Deletes every Topic row with the given title.
        /// </summary>
        static void Clear(string title) { Topics().Delete(new TopicInfo { Title = title }); }

        [Fact]
        public void MapperCreatesFindsUpdatesListsCountsPagesOrdersAndDeletes()
        {
            Clear("mapper-test");
            var mapper = Topics();
            int first = mapper.Create(new TopicInfo { Title = "mapper-test", Posts = 1 });
            int second = mapper.Create(new TopicInfo { Title = "mapper-test", Posts = 2 });
            mapper.Create(new TopicInfo { Title = "mapper-test", Posts = 3 });
            // Identities are consecutive for back-to-back creates.
            Assert.True(first > 0 && second == first + 1);

            TopicInfo found = Topics().Find(first);
            Assert.Equal(1, found.Posts);
            // Views was unset at creation, and Update stores the new value, which reads back as 5.
            found.Views = 5;
            Assert.True(Topics().Update(found));
            Assert.Equal(5, Topics().Find(first).Views);

            var query = new TopicInfo { Title = "mapper-test" };
            Assert.Equal(3, mapper.Count(query));
            // Without an explicit order, rows return in creation order.
            Assert.Equal(new int?[] { 1, 2, 3 }, mapper.Select(query).Select(t => t.Posts));
            Assert.Equal(new int?[] { 3, 2, 1 }, mapper.OrderByDescending(query, "Posts").Select(t => t.Posts));
            // All rows share the title, so the second key, Posts, decides the order.
            Assert.Equal(new int?[] { 3, 2, 1 }, mapper.OrderByDescending(query, "Title,Posts").Select(t => t.Posts));
            // The field name is matched regardless of case, and with no query object the whole
            // table is ordered.
            Assert.Equal(new int?[] { 1, 2, 3 }, mapper.OrderBy("posts").Select(t => t.Posts));
            // Naming the columns loads only ID and Title, and the other properties stay null.
            Assert.All(mapper.Select(query, "ID,Title"), t => Assert.Null(t.Posts));
            // Raw SQL with the ?t placeholder bound to the trailing argument.
            Assert.Equal(3, mapper.Select("select * from Topic where Title=?t", "mapper-test").Count);
            // Select<T> maps raw rows onto another entity type. Ordering by ID makes the first row
            // the first one created.
            Assert.Equal(first, mapper.Select<TopicPostInfo>("select ID, Title from Topic where Title=?t order by ID", "mapper-test").First().ID);
            // The three rows differ in Posts, so Distinct keeps all of them.
            Assert.Equal(3, mapper.Distinct(query).Count);

            Assert.Equal(2, mapper.Skip(query, 1).Count);
            Assert.Equal(first, mapper.First(query).ID);
            // Fetch(query, 1, 1) skips one row and takes one, giving the row with Posts 2.
            Assert.Equal(2, mapper.Fetch(query, 1, 1).Single().Posts);
            // Page index 1 of size 2 is zero-based, so it holds only the third row, and TotalPages
            // is 3 / 2 rounded up to 2.
            var page = mapper.SelectPage(query, 1, 2);
            Assert.Equal(3, page.TotalItems);
            Assert.Equal(2, page.TotalPages);
            Assert.Equal(3, Assert.Single(page.Items).Posts);

            Assert.True(mapper.Delete(query));
            Assert.False(mapper.Any(query));
            Assert.Null(mapper.FirstOrDefault(query));
        }

        [Fact]
        public void PageCountRoundsUpOnlyForARemainder()
        {
            Clear("page-test");
            for (int i = 0; i < 4; i++)
                Topics().Create(new TopicInfo { Title = "page-test" });
            var query = new TopicInfo { Title = "page-test" };
            // Four rows at two per page fill exactly two pages, so no extra page is added.
            Assert.Equal(2, Topics().SelectPage(query, 0, 2).TotalPages);
            // Four rows at three per page leave one row over, which rounds 1 up to 2.
            Assert.Equal(2, Topics().SelectPage(query, 0, 3).TotalPages);
            Clear("page-test");
        }

        [Fact]
        public void OrderByTakesKnownFieldsAndDirectionsOnly()
        {
            var mapper = Topics();
            // Unknown field names, unknown directions, extra text after a direction and an empty
            // string all raise ArgumentException.
            Assert.Throws<ArgumentException>(() => mapper.OrderBy("Nope"));
            Assert.Throws<ArgumentException>(() => mapper.OrderBy("Title sideways"));
            Assert.Throws<ArgumentException>(() => mapper.OrderBy("Title asc; drop table Topic"));
            Assert.Throws<ArgumentException>(() => mapper.OrderByDescending(""));
            // Accepts a comma list with spaces and mixed directions; the test passes if no
            // exception is thrown.
            mapper.OrderBy(new TopicInfo { Title = "none" }, "ID desc, Title");
        }

        [Fact]
        public void DefaultRuleNamesTableKeyAndIdentity()
        {
            var mapper = Topics();
            Assert.Equal("Topic", mapper.EntityInfo.TableName);
            // By the default rule ID is the primary key and the identity. Other fields leave
            // IsPrimaryField null rather than false.
            Assert.True(mapper.EntityFieldInfos["ID"].IsPrimaryField);
            Assert.True(mapper.EntityFieldInfos["ID"].IsIdentityField);
            Assert.Null(mapper.EntityFieldInfos["Title"].IsPrimaryField);

            // The rule is registered before TopicEntity is first injected, and the mapper then
            // omits Scratch.
            MapperBase.Define<TopicEntity>(new EntityDefinitionRule { IgnoredFields = new[] { "Scratch" } });
            var entities = SimpleMapper.Inject<TopicEntity>();
            Assert.Equal("Topic", entities.EntityInfo.TableName);
            Assert.DoesNotContain("Scratch", entities.EntityFieldInfos.Keys);
        }

        [Fact]
        public void AttributesOverrideTableFieldJoinSelectMethodAndIgnoredFields()
        {
            Clear("attr-test");
            // Creates two topics with Posts 1 and 2, and each is given one post below.
            int low = Topics().Create(new TopicInfo { Title = "attr-test", Posts = 1 });
            int high = Topics().Create(new TopicInfo { Title = "attr-test", Posts = 2 });
            var posts = SimpleMapper.Inject<TopicPostInfo>();
            posts.Create(new TopicPostInfo { TopicID = low, Content = "low post" });
            posts.Create(new TopicPostInfo { TopicID = high, Content = "high post" });

            var mapper = SimpleMapper.Inject<TopicWithPost>();
            Assert.DoesNotContain("Note", mapper.EntityFieldInfos.Keys);
            // Posts = 1 under GreaterThan matches only the topic with Posts 2, and the join
            // returns exactly one row for it.
            var row = Assert.Single(mapper.Select(new TopicWithPost { Subject = "attr-test", Posts = 1 }));
            Assert.Equal(high, row.ID);
            // Content comes from that topic's joined post.
            Assert.Equal("high post", row.Content);

            // Posts are deleted before their topics.
            posts.Delete(new TopicPostInfo { TopicID = low });
            posts.Delete(new TopicPostInfo { TopicID = high });
            Clear("attr-test");
        }

        [Fact]
        public void SelectAndJoinMethodsConvertFromTheirBases()
        {
            Assert.Equal(EJoinMethod.LeftJoin, (EJoinMethod)EJoinMethodBase.LeftJoin);
            Assert.Equal(ESelectMethod.NotEqual, (ESelectMethod)ESelectMethodBase.NotEqual);
            // A custom method whose text equals a built-in one compares equal to it.
            Assert.Equal(ESelectMethod.Equal, ESelectMethod.CustomMethod("{0}={1}"));
            // The ToString of a custom join or select method gives its template.
            Assert.Equal("{0} natural join {1}", new EntityAttribute("A", EJoinMethodBase.CustomMethod, "{0} natural join {1}", "B").JoinMethod.ToString());
            Assert.Equal("{0} in ({1})", new EntityFieldAttribute(ESelectMethodBase.CustomMethod, "{0} in ({1})").SelectMethod.ToString());
        }

        [Fact]
        public void SqlServerParserWritesItsDialectWithParameters()
        {
            // Inject with an entity binds the mapper to ID 7 and Title "t", and the cast exposes
            // the MapperBase that the parser reads.
            var mapper = (MapperBase<TopicInfo>)SimpleMapper.Inject(new TopicInfo { ID = 7, Title = "t" }, null);
            var parser = new SqlServerParser(mapper);

            var insert = parser.GetInsertCommand();
            // Only fields with values are inserted, and SCOPE_IDENTITY() is appended to return the
            // new key. The parameters here are the plain values.
            Assert.Equal("insert into [Topic] ([ID],[Title]) values (@ID,@Title); select SCOPE_IDENTITY()", insert.CommandText);
            Assert.Equal(new object[] { 7, "t" }, insert.Parameters);

            var update = parser.GetUpdateCommand();
            // Update sets every non-key column, null ones included, and filters by the key. Its
            // DbParameters list the key first.
            Assert.Equal("update [Topic] set [Title]=@Title,[Posts]=@Posts,[Views]=@Views where [ID]=@ID", update.CommandText);
            Assert.Equal(new[] { "@ID", "@Title", "@Posts", "@Views" }, update.Parameters.Select(p => ((DbParameter)p).ParameterName));

            var select = parser.GetSelectCommand();
            // Every set field becomes an ANDed, table-qualified condition, while all columns are
            // selected.
            Assert.Equal("select [Topic].[ID],[Topic].[Title],[Topic].[Posts],[Topic].[Views] from [Topic] where [Topic].[ID]=@ID AND [Topic].[Title]=@Title", select.CommandText);
            Assert.Equal(new object[] { 7, "t" }, select.Parameters);

            // The two arguments are a raw offset and a row count. Rows are ordered by [ID] because
            // SQL Server's OFFSET needs an ORDER BY.
            Assert.EndsWith(" where [Topic].[ID]=@ID AND [Topic].[Title]=@Title order by [ID] offset 2 rows fetch next 5 rows only", parser.GetSelectCommand(2, 5).CommandText);

            var page = parser.GetPageCommand(1, 10, "select * from [Topic] where [Title]=@Title", "t");
            // Page 1 of size 10 becomes offset 10. The caller's SQL has no ORDER BY, so order by
            // [ID] is added.
            Assert.Equal("select * from [Topic] where [Title]=@Title order by [ID] offset 10 rows fetch next 10 rows only", page[0].CommandText);
            // The count wraps the caller's SQL as a derived table aliased t and reuses its
            // parameters.
            Assert.Equal("select count(*) from (select * from [Topic] where [Title]=@Title) t", page[1].CommandText);
            Assert.Equal(new object[] { "t" }, page[1].Parameters);

            var ordered = parser.GetPageCommand(0, 2, "select * from [Topic] where [Title]=@Title order by [Posts] desc", "t");
            // A caller's ORDER BY is kept and no [ID] ordering is added.
            Assert.Equal("select * from [Topic] where [Title]=@Title order by [Posts] desc offset 0 rows fetch next 2 rows only", ordered[0].CommandText);
            // The count query leaves out that ORDER BY, which SQL Server rejects inside a derived
            // table without TOP or OFFSET.
            Assert.Equal("select count(*) from (select * from [Topic] where [Title]=@Title) t", ordered[1].CommandText);
        }

        [Fact]
        public void TransactionCommitsTheWritesOfTwoMappersTogether()
        {
            Clear("tx-commit");
            int topicID = 0;
            // Both mappers Use the same command inside one step, so their inserts share the
            // transaction.
            TransactionManager.Define().AddMethod(cmd =>
            {
                topicID = Topics().Use(cmd).Create(new TopicInfo { Title = "tx-commit" });
                SimpleMapper.Inject<TopicPostInfo>().Use(cmd).Create(new TopicPostInfo { TopicID = topicID, Title = "tx-commit" });
            }).Commit();
            Assert.Equal(1, Topics().Count(new TopicInfo { Title = "tx-commit" }));
            Assert.Equal(1, SimpleMapper.Inject<TopicPostInfo>().Count(new TopicPostInfo { TopicID = topicID }));
            // Clears the post before its topic.
            SimpleMapper.Inject<TopicPostInfo>().Delete(new TopicPostInfo { TopicID = topicID });
            Clear("tx-commit");
        }

        [Fact]
        public void TransactionRollsBackBothWritesWhenALaterStepThrows()
        {
            Clear("tx-rollback");
            // The first step writes through SimpleMapper and AspectMapper on the one command. The
            // second step throws, so Commit rethrows and none of the three inserts may remain.
            Assert.Throws<InvalidOperationException>(() => TransactionManager.Define()
                .AddMethod(cmd =>
                {
                    Topics().Use(cmd).Create(new TopicInfo { Title = "tx-rollback" });
                    SimpleMapper.Inject<TopicPostInfo>().Use(cmd).Create(new TopicPostInfo { Title = "tx-rollback" });
                    AspectMapper.Inject<TopicInfo>().Use(cmd).Create(new TopicInfo { Title = "tx-rollback" });
                })
                .AddMethod(cmd => throw new InvalidOperationException())
                .Commit());
            Assert.Equal(0, Topics().Count(new TopicInfo { Title = "tx-rollback" }));
            Assert.Equal(0, SimpleMapper.Inject<TopicPostInfo>().Count(new TopicPostInfo { Title = "tx-rollback" }));
        }
    }
}
