/*
 * Binds TopicInfo to SimpleMapper, handing the base constructor the name ID.
 */
using ZalveRia.Mapper;

namespace ZalveRia.Infrastructure
{
	/// <summary>
	/// 论坛帖系统业务对象
	/// </summary>
    public class TopicBO : SimpleMapper<TopicInfo>
    {
        public TopicBO()
            :base(new string[] { "ID" })
        { }
    }
}
