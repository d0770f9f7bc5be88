/*
 * Declares table-level mapping for a class: its table name, how it is joined, and the join target.
 * EntityDefinition copies these values onto the entity's EntityInfo.
 */
using System;

namespace ZalveRia.Aspect
{
    /// <summary>
    /// 实体类自定义特性
    /// </summary>
    [Serializable, AttributeUsage(AttributeTargets.Class)]
    public class EntityAttribute : Attribute
    {
        public EntityAttribute()
        {
        }

        public EntityAttribute(String tableName)
        {
            this.TableName = tableName;
        }

        /// <summary>
        /// Delegates to the four-argument constructor with an empty join template.
        /// </summary>
        public EntityAttribute(String tableName, EJoinMethodBase joinMethod, String joinTarget)
            : this(tableName, joinMethod, "", joinTarget)
        {
        }

        public EntityAttribute(String tableName, EJoinMethodBase joinMethod, String joinTemplate, String joinTarget)
        {
            this.TableName = tableName;
            // Only CustomMethod takes the caller's template; every other base value is turned into
            // an EJoinMethod by a cast.
            if (joinMethod == EJoinMethodBase.CustomMethod)
            {
                this.JoinMethod = EJoinMethod.CustomMethod(joinTemplate);
            }
            else
            {
                this.JoinMethod = (EJoinMethod)joinMethod;
            }
            this.JoinTarget = joinTarget;
        }

        public String TableName { get; set; }

        /// <summary>
        /// SqlParserBase.GetQueryTable uses this value's ToString() as a format string, with {0} as
        /// the table name and {1} as JoinTarget.
        /// </summary>
        public EJoinMethod JoinMethod { get; set; }

        public String JoinTarget { get; set; }
    }
}
