/*
 * Value type holding a reply's title, content, poster name, and a poster ID and time that may be
 * null.
 */
using System;

namespace TorriFen.CrossCutting
{
    public struct PostReplyDTO
    {
        public string Title { get; set; }
        public string Content { get; set; }
        public string PostUser { get; set; }
        public int? PostUserID { get; set; }
        public DateTime? PostTime { get; set; }
    }
}
