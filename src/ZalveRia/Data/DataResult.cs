using System;
using System.Collections.Generic;

namespace ZalveRia.Data
{
    /// <summary>
    /// 查询结果类型
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class DataResult<T> where T : new()
    {
        /// <summary>
        /// 当前页码
        /// </summary>
        public Int32 CurrentPage { get; set; }

        /// <summary>
        /// 总页数
        /// </summary>
        public Int32 TotalPages { get; set; }

        /// <summary>
        /// 总笔数
        /// </summary>
        public Int32 TotalItems { get; set; }

        /// <summary>
        /// 每页项数
        /// </summary>
        public Int32 ItemsPerPage { get; set; }

        /// <summary>
        /// 数据项
        /// </summary>
        public List<T> Items { get; set; }
    }
}
