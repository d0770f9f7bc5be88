/*
 * Walks the topic service through one full round on the console: it posts a topic, replies to it
 * through the entity that PostTopic returned, lists all topics, reads the topic and its posts,
 * edits it, reads it again and deletes it. Every step after the post reuses the ID set on that
 * returned entity, so the calls have to run in this order. Each result is printed right after its
 * call.
 */
using System;
using TorriFen.Application;
using TorriFen.CrossCutting;
using TorriFen.Domain;
using TorriFen.Infrastructure;

namespace TorriFen.Example
{
    /// <summary>
    /// Does the front end's part once: post a topic, reply to it, list, show, edit and delete it.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            ITopicService service = TopicService.GetInstance();

            TopicEntity topic = service.PostTopic(new PostTopicDTO { Title = "Hello", Content = "First post", PostUser = "alice", PostUserID = 1, PostTime = DateTime.Now });
            Console.WriteLine("PostTopic: ID {0}, Title {1}, Posts {2}", topic.ID, topic.Title, topic.Posts);

            PostReplyResponseDTO reply = topic.Reply(new PostReplyDTO { Content = "A reply", PostUser = "bob", PostUserID = 2, PostTime = DateTime.Now });
            Console.WriteLine("Reply: TopicPostID {0}", reply.TopicPostID);

            foreach (TopicInfo item in service.GetTopics())
                Console.WriteLine("GetTopics: ID {0}, Title {1}, Posts {2}", item.ID, item.Title, item.Posts);

            // ID is nullable, so .Value throws InvalidOperationException if PostTopic returned a
            // topic without an ID, which stops the run before any read.
            TopicEntity shown = service.GetTopic(topic.ID.Value);
            Console.WriteLine("GetTopic: ID {0}, Title {1}, Posts {2}, LastPostUser {3}", shown.ID, shown.Title, shown.Posts, shown.LastPostUser);

            foreach (TopicPostInfo post in service.GetTopicPost(topic.ID.Value))
                Console.WriteLine("GetTopicPost: floor {0}, {1}: {2} ({3})", post.Floor, post.Title, post.Content, post.PostUser);

            Console.WriteLine("EditTopic: {0}", service.EditTopic(topic.ID.Value, new PostTopicDTO { Title = "Hello again", Content = "Edited first post" }));
            Console.WriteLine("GetTopic after edit: Title {0}", service.GetTopic(topic.ID.Value).Title);

            service.DeleteTopic(topic.ID.Value);
            // Reads the topic again after deleting it and prints whether the entity returned by
            // that read still carries an ID.
            Console.WriteLine("DeleteTopic: topic found afterwards: {0}", service.GetTopic(topic.ID.Value).ID != null);
        }
    }
}
