using System.Collections.Generic;
using TorriFen.Infrastructure;
using TorriFen.CrossCutting;

namespace TorriFen.Domain
{
    /// <summary>
    /// Topic storage; replies are added through TopicEntity.Reply instead of this interface.
    /// </summary>
    public interface ITopicRepository
    {
        /// <summary>
        /// 取得所有主題
        /// </summary>
        List<TopicInfo> GetAll();
        /// <summary>
        /// 取得指定主題
        /// </summary>
        /// <param name="id">主題編號</param>
        TopicEntity Get(int id);
        /// <summary>
        /// 發佈主題
        /// </summary>
        /// <param name="dto">數據傳輸對象</param>
        TopicEntity Add(PostTopicDTO dto);
        /// <summary>
        /// 刪除主題
        /// </summary>
        /// <param name="id">主題編號</param>
        void Remove(int id);
        /// <summary>
        /// 修改主題
        /// </summary>
        /// <param name="dto">數據傳輸對象</param>
        bool Update(int id,PostTopicDTO dto);
    }
}
