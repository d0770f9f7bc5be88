/*
 * Models SQL join kinds as objects that each hold a text template, where {0} stands for the left
 * side of the join and {1} for the right. Predefined joins are public static fields, CustomMethod
 * wraps any template, and an implicit conversion looks up the shared instance for an
 * EJoinMethodBase value in a static dictionary. Hash codes come from the template text, so
 * instances with equal templates hash alike.
 */
using System;
using System.Collections.Generic;
using ZalveRia.Utils;

namespace ZalveRia.Aspect
{
    /// <summary>
    /// 关联比较方法
    /// <para>EJoinMethod.None 无</para>
    /// <para>EJoinMethod.InnerJoin 内连接</para>
    /// <para>EJoinMethod.LeftJoin 左外连接</para>
    /// <para>EJoinMethod.RightJoin 右外连接</para>
    /// <para>EJoinMethod.FullJoin 全外连接</para>
    /// <para>EJoinMethod.CrossJoin 交叉连接</para>
    /// </summary>
    public class EJoinMethod : ICloneable<EJoinMethod> , ICloneable
    {
        /// <summary>
        /// Example: string.Format(template, "A", "B") gives "A inner join B" for InnerJoin, while
        /// None ignores {1} and gives just "A".
        /// </summary>
        private string template = "";

        private EJoinMethod( string template ) { this.template = template; }

        public override string ToString() { return template; }

        public override int GetHashCode() { return this.ToString().GetHashCode(); }

        public override bool Equals( object obj ) { return obj != null && this.GetHashCode() == obj.GetHashCode(); }

        public static EJoinMethod CustomMethod( string template ) { return new EJoinMethod( template ); }

        EJoinMethod ICloneable<EJoinMethod>.Clone() { return new EJoinMethod( template ); }

        object ICloneable.Clone() { return (this as ICloneable<EJoinMethod>).Clone(); }

        /// <summary>
        /// Each conversion of a given enum value returns the same shared instance from the map, and
        /// a value missing from the map makes the indexer throw KeyNotFoundException.
        /// </summary>
        public static implicit operator EJoinMethod( EJoinMethodBase joinMethod )
        {
            return joinMethodMap[ joinMethod ];
        }

        /// <summary> 无 </summary>
        public static EJoinMethod None = new EJoinMethod( "{0}" );
        /// <summary> 内连接 </summary>
        public static EJoinMethod InnerJoin = new EJoinMethod( "{0} inner join {1}" );
        /// <summary> 左外连接 </summary>
        public static EJoinMethod LeftJoin = new EJoinMethod( "{0} left join {1}" );
        /// <summary> 右外连接 </summary>
        public static EJoinMethod RightJoin = new EJoinMethod( "{0} right join {1}" );
        /// <summary> 全外连接 </summary>
        public static EJoinMethod FullJoin = new EJoinMethod( "{0} full join {1}" );
        /// <summary> 交叉连接 </summary>
        public static EJoinMethod CrossJoin = new EJoinMethod( "{0} cross join {1}" );

        /// <summary>
        /// Static initializers run in textual order, so this map must stay below the fields it
        /// references, or it would store nulls. EJoinMethodBase.CustomMethod maps to an instance
        /// with an empty template.
        /// </summary>
        private static Dictionary<EJoinMethodBase, EJoinMethod> joinMethodMap = new Dictionary<EJoinMethodBase, EJoinMethod>()
        {
            { EJoinMethodBase.None , None } ,
            { EJoinMethodBase.InnerJoin , InnerJoin } ,
            { EJoinMethodBase.LeftJoin , LeftJoin } ,
            { EJoinMethodBase.RightJoin , RightJoin } ,
            { EJoinMethodBase.FullJoin , FullJoin } ,
            { EJoinMethodBase.CrossJoin , CrossJoin } ,
            { EJoinMethodBase.CustomMethod , CustomMethod("") }
        };



    }
}
