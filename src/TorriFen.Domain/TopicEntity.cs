/*
 * Wraps a topic record with behaviour. The copy constructor lifts a TopicInfo into an entity.
 * Reply sends a PostReplyCommand named "TopicEntity_Reply" over the event bus, which
 * TopicRepository.AddReply handles through its matching Handler attribute. Post loads the topic's
 * posts by topic ID on first access.
 */
using System.Collections.Generic;
using System.Linq;
using TorriFen.CrossCutting;
using TorriFen.Infrastructure;
using ZalveRia.Mapper;
using ZalveRia.Mapper.Events;

namespace TorriFen.Domain
{
    public class TopicEntity:TopicInfo
    {
        public TopicEntity()
        {
        }
        public TopicEntity(TopicInfo info)
        {
            // A null info gives an entity with default property values instead of an exception.
            if (info == null) return;
            this.ID = info.ID;
            this.Title = info.Title;
            this.Posts = info.Posts;
            this.FirstPostUser = info.FirstPostUser;
            this.FirstPostUserID = info.FirstPostUserID;
            this.FirstPostTime = info.FirstPostTime;
            this.LastPostUser = info.LastPostUser;
            this.LastPostUserID = info.LastPostUserID;
            this.LastPostTime = info.LastPostTime;
            this.Views = info.Views;
        }
        public PostReplyResponseDTO Reply(PostReplyDTO item)
        {
            PostReplyCommand command=new PostReplyCommand("TopicEntity_Reply",this.ID,item);
            EventManager.Bus.Send(command);
            // ReplyData is read right after Send; AddReply fills it with the new post's ID.
            return command.ReplyData;
        }
        private List<TopicPostInfo> _post;
        public List<TopicPostInfo> Post
        {
            get 
            {
                // The list is loaded once per entity, so later reads return the cached list even
                // if replies are added afterwards.
                if (_post == null) {
                    _post = new TopicPostBO().Select(new TopicPostInfo() { TopicID = this.ID });
                }
                return _post;
            }
        }
    }
}
