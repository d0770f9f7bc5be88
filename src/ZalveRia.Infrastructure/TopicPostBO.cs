/*
 * Binds TopicPostInfo to SimpleMapper, passing the base constructor the name ID, as TopicBO does.
 */
using ZalveRia.Mapper;

namespace ZalveRia.Infrastructure
{
	/// <summary>
	/// 论坛帖回复业务对象
	/// </summary>
    public class TopicPostBO : SimpleMapper<TopicPostInfo>
    {
        public TopicPostBO()
            :base(new string[] { "ID" })
        { }
    }
}
