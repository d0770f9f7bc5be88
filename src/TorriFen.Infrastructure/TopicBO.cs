/*
 * TopicBO and TopicPostBO tie SimpleMapper to TopicInfo and TopicPostInfo, each giving its base
 * constructor only "ID".
 */
using ZalveRia.Mapper;
 
namespace TorriFen.Infrastructure
{
    public class TopicBO : SimpleMapper<TopicInfo>
    {
        public TopicBO() : base(new string[] { "ID" }) {}
    }


    public class TopicPostBO : SimpleMapper<TopicPostInfo>
    {
        public TopicPostBO() : base(new string[] { "ID" }) { }
    }
}
