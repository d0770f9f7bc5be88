/*
 * Synchronous message raised before an entity is submitted. It carries the command about to run,
 * the key values that identify the row, and the values to write. Being a SyncMessage, it lets a
 * subscriber set Cancel.
 */
using System;
using System.Collections.Generic;
using ZalveRia.Utils;

namespace ZalveRia.CQRS.Publisher 
{  
    /// <summary>
    /// 当一个实体提交之前会发出此消息
    /// </summary>
    public class BeforeSubmitEvent : SyncMessage
    {

        /// <summary>
        /// A null key or value dictionary is replaced with an empty one, so subscribers never see
        /// null in PrimaryFields or EntityFields.
        /// </summary>
        internal BeforeSubmitEvent(String messageName, ZalveRia.Data.DataQuery query, ReadonlyOrderedDictionary keys, ReadonlyOrderedDictionary values)
            : base()
        {
            this.MessageName = messageName;
            this.Query = query;
            this.PrimaryFields = keys ?? new ReadonlyOrderedDictionary(new List<KeyValuePair<String,Object>>());
            this.EntityFields = values ?? new ReadonlyOrderedDictionary(new List<KeyValuePair<String,Object>>());
        }

        /// <summary>
        /// 要执行的数据操作对象
        /// </summary>
        public ZalveRia.Data.DataQuery Query { get; private set; }

        /// <summary>
        /// 要执行的主键信息，用于确定要操作的数据行
        /// </summary>
        public ReadonlyOrderedDictionary PrimaryFields { get; private set; }

        /// <summary>
        ///  要执行的 Update 或 Insert 操作的值
        /// </summary>
        public ReadonlyOrderedDictionary EntityFields { get; private set; }
    }
}
