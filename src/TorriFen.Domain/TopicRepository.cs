/*
 * Persists topics and their posts through TopicBO and TopicPostBO. Adding a topic writes the topic
 * row and its floor-0 opening post in one transaction. Replies arrive as commands from
 * TopicEntity.Reply; each appends a post numbered one past the topic's Posts count and updates the
 * topic's last-post fields. Update rewrites the title on both the topic and its floor-0 post.
 */
using System.Collections.Generic;
using System.Linq;
using ZalveRia.Data.Transaction;
using TorriFen.Infrastructure;
using TorriFen.CrossCutting;
using ZalveRia.Aspect;

namespace TorriFen.Domain
{
    public class TopicRepository:ITopicRepository
    {
        private TopicBO topicBO = new TopicBO();
        private TopicPostBO postBO = new TopicPostBO();
        public List<TopicInfo> GetAll() {
            return topicBO.Select(new TopicInfo());
        }
        public TopicEntity Get(int id)
        {
            return new TopicEntity(topicBO.Find(id));
        }
        public TopicEntity Add(PostTopicDTO dto)
        {
            int topicID = 0;
            // The lambda assigns topicID so the ID created inside the transaction is available to
            // the Find after Commit.
            TransactionManager.Define().AddMethod(cmd =>
            {
                topicID=this.topicBO.Use(cmd).Create(new TopicInfo() { Title = dto.Title, Posts = 0, FirstPostUser = dto.PostUser, FirstPostUserID = dto.PostUserID, FirstPostTime = dto.PostTime, Views = 0 });
                // The opening post takes floor 0 while the topic starts with Posts = 0, so reply
                // floors count from 1.
                this.postBO.Use(cmd).Create(new TopicPostInfo { Title = dto.Title, Content = dto.Content,  Floor = 0, PostUser = dto.PostUser, PostUserID = dto.PostUserID, PostTime = dto.PostTime, TopicID = topicID });
            }).Commit();
            return new TopicEntity(topicBO.Find(topicID));
        }
        [Handler("TopicEntity_Reply")]
        internal void AddReply(PostReplyCommand command) {
            int replyID=0;
            TransactionManager.Define().AddMethod(cmd => 
            {
                TopicInfo topic=this.topicBO.Find(command.TopicID);
                PostReplyDTO item = command.PostData;
                // Floor comes from the current count: a topic with Posts = 2 gets its reply at
                // floor 3, and Posts then becomes 3. A blank title becomes "回复: " plus the topic
                // title.
                replyID=this.postBO.Use(cmd).Create(new TopicPostInfo { Title = string.IsNullOrWhiteSpace(item.Title) ? "回复: " + topic.Title : item.Title, Content = item.Content, Floor = topic.Posts + 1, PostUser = item.PostUser, PostUserID = item.PostUserID, PostTime = item.PostTime, TopicID = topic.ID });
                topic.Posts = topic.Posts + 1;
                topic.LastPostUser = item.PostUser; topic.LastPostUserID = item.PostUserID; topic.LastPostTime = item.PostTime;
                this.topicBO.Use(cmd).Update(topic);
            }).Commit();
            TopicPostInfo replyPost = postBO.Find(replyID);
            command.ReplyData = new PostReplyResponseDTO { TopicPostID = replyPost.ID };
        }
        public void Remove(int id)
        {
            this.topicBO.Delete(new TopicInfo() { ID = id });
            this.postBO.Delete(new TopicPostInfo() { TopicID = id });
        }
        public bool Update(int id,PostTopicDTO dto)
        {
            try
            {
                TransactionManager.Define().AddMethod((cmd) => {
                    TopicInfo topic = this.topicBO.Find(id);
                    topic.Title = dto.Title;
                    this.topicBO.Use(cmd).Update(topic);
                    // Floor = 0 selects the opening post that Add wrote with the topic.
                    TopicPostInfo post = this.postBO.FirstOrDefault(new TopicPostInfo() { TopicID = id,Floor=0});
                    post.Title=dto.Title;
                    post.Content=dto.Content;
                    this.postBO.Use(cmd).Update(post);
                }).Commit();
                return true;
            }
            catch {
                // Any exception thrown while defining or committing the transaction is reported as
                // false rather than rethrown.
                return false;
            }
        }
    }
}
