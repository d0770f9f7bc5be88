/*
 * TopicPostInfo holds one post's fields with no logic, shaped for SimpleMapper through
 * TopicPostBO.
 */
using System;
 
namespace TorriFen.Infrastructure
{
    /// <summary>
    /// 主题帖子类
    /// </summary>
    public class TopicPostInfo
    {
        /// <summary>
        /// ID must stay named to match the "ID" string TopicPostBO passes.
        /// </summary>
        public int? ID { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
        public int? Floor { get; set; }
        public string PostUser { get; set; }
        public int? PostUserID { get; set; }
        public DateTime? PostTime { get; set; }
        /// <summary>
        /// A null TopicID is allowed.
        /// </summary>
        public int? TopicID { get; set; }        
    }
}
