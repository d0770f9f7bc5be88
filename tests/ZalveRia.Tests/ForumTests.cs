/*
 * Exercises the forum application service end to end. Topics are posted through TopicService's
 * shared instance, replies go through TopicEntity.Reply, and later reads through the service check
 * what was stored. The tests pin the floor numbering (opening post at 0, each reply one higher),
 * the reply count and last poster on the topic, editing of both the topic and its opening post,
 * and deletion of a topic together with its posts.
 */
using System;
using System.Linq;
using TorriFen.Application;
using TorriFen.CrossCutting;
using TorriFen.Domain;
using Xunit;

namespace TorriFen.Tests
{
    public class ForumTests
    {
        /// <summary>
        /// One instance from GetInstance serves every test in the class.
        /// </summary>
        ITopicService service = TopicService.GetInstance();

        /// <summary>
        /// Posts as user "alice" (ID 1) with the opening content "opening", and returns the stored
        /// topic entity.
        /// </summary>
        TopicEntity Post(string title)
        {
            return service.PostTopic(new PostTopicDTO { Title = title, Content = "opening", PostUser = "alice", PostUserID = 1, PostTime = DateTime.Today });
        }

        /// <summary>
        /// Replies as the given user, always with user ID 2.
        /// </summary>
        PostReplyResponseDTO Reply(TopicEntity topic, string user)
        {
            return topic.Reply(new PostReplyDTO { Content = "reply", PostUser = user, PostUserID = 2, PostTime = DateTime.Today });
        }

        [Fact]
        public void PostTopicStoresTheTopicWithItsOpeningPostAtFloorZero()
        {
            var topic = Post("forum-post");
            // The opening post is not counted as a reply, so a new topic has Posts 0 and exactly
            // one post, at floor 0.
            Assert.Equal(0, topic.Posts);
            var post = Assert.Single(topic.Post);
            Assert.Equal(0, post.Floor);
            Assert.Equal("opening", post.Content);
        }

        [Fact]
        public void ReplyLandsAtTheNextFloorCountsAndRecordsTheLastPoster()
        {
            var topic = Post("forum-reply");
            var reply = Reply(topic, "bob");
            // The reply's response carries the new post's ID, which is used to find it among the
            // topic's posts.
            var post = service.GetTopicPost(topic.ID.Value).Single(p => p.ID == reply.TopicPostID);
            Assert.Equal(1, post.Floor);
            // The reply's title is the topic title behind the fixed prefix asserted here.
            Assert.Equal("回复: forum-reply", post.Title);
            // Reading the topic again shows the reply counted and its poster recorded.
            var after = service.GetTopic(topic.ID.Value);
            Assert.Equal(1, after.Posts);
            Assert.Equal("bob", after.LastPostUser);
        }

        [Fact]
        public void GetTopicsListsAPostedTopic()
        {
            var topic = Post("forum-list");
            Assert.Contains(service.GetTopics(), t => t.ID == topic.ID && t.Title == "forum-list");
        }

        [Fact]
        public void GetTopicShowsTheTopic()
        {
            var topic = Post("forum-show");
            var shown = service.GetTopic(topic.ID.Value);
            Assert.Equal("forum-show", shown.Title);
            Assert.Equal("alice", shown.FirstPostUser);
        }

        [Fact]
        public void GetTopicPostListsThePostsInFloorOrder()
        {
            var topic = Post("forum-posts");
            Reply(topic, "bob");
            // The second reply goes through the topic as read back after the first reply.
            Reply(service.GetTopic(topic.ID.Value), "carol");
            var posts = service.GetTopicPost(topic.ID.Value);
            // Posts come back in floor order, with the opening post first.
            Assert.Equal(new int?[] { 0, 1, 2 }, posts.Select(p => p.Floor));
            Assert.Equal(new[] { "alice", "bob", "carol" }, posts.Select(p => p.PostUser));
        }

        [Fact]
        public void EditTopicChangesTitleAndOpeningPostAndFailsForAMissingTopic()
        {
            var topic = Post("forum-edit");
            Assert.True(service.EditTopic(topic.ID.Value, new PostTopicDTO { Title = "forum-edited", Content = "edited" }));
            Assert.Equal("forum-edited", service.GetTopic(topic.ID.Value).Title);
            var opening = service.GetTopicPost(topic.ID.Value).Single(p => p.Floor == 0);
            // Editing changes the opening post's title and content as well as the topic's title.
            Assert.Equal("forum-edited", opening.Title);
            Assert.Equal("edited", opening.Content);
            // An ID with no topic gives false rather than an exception.
            Assert.False(service.EditTopic(int.MaxValue, new PostTopicDTO { Title = "none" }));
        }

        [Fact]
        public void DeleteTopicRemovesTheTopicAndItsPosts()
        {
            var topic = Post("forum-delete");
            Reply(topic, "bob");
            service.DeleteTopic(topic.ID.Value);
            // After deletion GetTopic still returns an entity, but with a null ID.
            Assert.Null(service.GetTopic(topic.ID.Value).ID);
            // A new entity carrying only the deleted ID loads no posts, so the replies were
            // removed with the topic.
            Assert.Empty(new TopicEntity { ID = topic.ID }.Post);
        }
    }
}
