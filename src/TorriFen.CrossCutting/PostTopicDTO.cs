/*
 * Same fields as the reply struct, here holding a new topic's title, content, poster and optional
 * ID and time.
 */
using System;

namespace TorriFen.CrossCutting
{
    public struct PostTopicDTO
    {
        public string Title { get; set; }
        public string Content { get; set; }
        public string PostUser { get; set; }
        public int? PostUserID { get; set; }
        public DateTime? PostTime { get; set; }
    }
}
