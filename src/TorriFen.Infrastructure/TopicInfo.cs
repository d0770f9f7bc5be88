/*
 * TopicInfo is a plain property bag with no logic, shaped for SimpleMapper through TopicBO.
 */
using System;
using TorriFen.Infrastructure;
using ZalveRia.Mapper;
 
namespace TorriFen.Infrastructure
{
    public class TopicInfo 
    {
        /// <summary>
        /// ID matches the "ID" name TopicBO hands its base mapper, so rename both together.
        /// </summary>
        public int? ID { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// Every value-type property is nullable, so an unset field stays null rather than zero.
        /// </summary>
        public int? Posts { get; set; }
        public string FirstPostUser { get; set; }
        public int? FirstPostUserID { get; set; }
        public DateTime? FirstPostTime { get; set; }
        public string LastPostUser { get; set; }
        public int? LastPostUserID { get; set; }
        public DateTime? LastPostTime { get; set; }
        public int? Views { get; set; }

    }
}
