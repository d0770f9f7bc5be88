/*
 * A command carrying an optional topic ID and a reply payload, with a small struct that holds an
 * optional topic post ID for the response.
 */
using ZalveRia.Mapper.Commands;

namespace TorriFen.CrossCutting
{
    public class PostReplyCommand : SyncCommand
    {
        public int? TopicID { get; set; }
        public PostReplyDTO PostData { get; set; }
        /// <summary>
        /// The constructor never sets this, so it stays null until something assigns it.
        /// </summary>
        public PostReplyResponseDTO ReplyData { get; set; }

        public PostReplyCommand(string commandName, int? topicID, PostReplyDTO postData)
        {
            this.CommandName = commandName;
            this.TopicID = topicID;
            this.PostData = postData;
        }
    }

    public struct PostReplyResponseDTO
    {
        public int? TopicPostID { get; set; }
    }
}
