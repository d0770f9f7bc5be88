/*
 * Holds table-level mapping settings (table name, join method, join target) as an EntityAttribute
 * subtype that can be cloned. Clone copies both strings and clones the join method.
 */
using System;
using ZalveRia.Utils;

namespace ZalveRia.Aspect.Definition
{
    public class EntityInfo : EntityAttribute, ICloneable<EntityInfo>, System.ICloneable
    {
        #region ICloneable 成员

        EntityInfo ICloneable<EntityInfo>.Clone()
        {
            return new EntityInfo
            {
                TableName = this.TableName,
                JoinMethod = ((ICloneable<EJoinMethod>)this.JoinMethod).Clone(),
                JoinTarget = this.JoinTarget
            };
        }

        object System.ICloneable.Clone()
        {
            return ((ICloneable<EntityInfo>)this).Clone();
        }

        #endregion
    }
}
