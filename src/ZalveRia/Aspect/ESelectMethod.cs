/*
 * Models SQL comparison operators for filtering results as objects holding a template, where {0}
 * is the left operand and {1} the right. Predefined operators are public static fields,
 * CustomMethod wraps any template, and an implicit conversion from ESelectMethodBase looks up the
 * matching shared instance in a static dictionary. Hash codes come from the template text, and
 * clones copy that text into a new instance.
 */
using System;
using System.Collections.Generic;
using ZalveRia.Utils;

namespace ZalveRia.Aspect
{
    /// <summary>
    /// 结果筛选比较方法
    /// <para>ESelectMethod.Equal 相等</para>
    /// <para>ESelectMethod.NotEqual 不相等</para>
    /// <para>ESelectMethod.Like 模糊匹配</para>
    /// <para>ESelectMethod.GreaterThan 大于</para>
    /// <para>ESelectMethod.GreaterThanOrEqual 大于等于</para>
    /// <para>ESelectMethod.LessThan 小于</para>
    /// <para>ESelectMethod.LessThanOrEqual 小于等于</para>
    /// </summary>
    public class ESelectMethod : ICloneable<ESelectMethod> , ICloneable
    {
        private string template = "";

        private ESelectMethod( string template ) { this.template = template; }

        public override string ToString() { return template; }

        public override int GetHashCode() { return this.ToString().GetHashCode(); }

        public override bool Equals( object obj ) { return obj != null && this.GetHashCode() == obj.GetHashCode(); }

        public static ESelectMethod CustomMethod( string template ) { return new ESelectMethod( template ); }

        ESelectMethod ICloneable<ESelectMethod>.Clone() { return new ESelectMethod( template ); }

        object ICloneable.Clone() { return (this as ICloneable<ESelectMethod>).Clone(); }

        /// <summary>
        /// Returns the shared instance stored in the map, so repeated conversions of one enum value
        /// yield the same object, and an unmapped value throws KeyNotFoundException.
        /// </summary>
        public static implicit operator ESelectMethod( ESelectMethodBase selectMethod )
        {
            return selectMethodMap[ selectMethod ];
        }

        /// <summary> 相等 </summary>
        public static ESelectMethod Equal = new ESelectMethod( "{0}={1}" );

        /// <summary> 不相等 </summary>
        public static ESelectMethod NotEqual = new ESelectMethod( "{0}<>{1}" );

        /// <summary> 模糊匹配 </summary>
        public static ESelectMethod Like = new ESelectMethod( "{0} like '%'+{1}+'%'" );

        /// <summary> 大于</summary>
        public static ESelectMethod GreaterThan = new ESelectMethod( "{0}>{1}" );

        /// <summary>大于等于</summary>
        public static ESelectMethod GreaterThanOrEqual = new ESelectMethod( "{0}>={1}" );

        /// <summary>小于</summary>
        public static ESelectMethod LessThan = new ESelectMethod( "{0}<{1}" );

        /// <summary>小于等于</summary>
        public static ESelectMethod LessThanOrEqual = new ESelectMethod( "{0}<={1}" );

        /// <summary>
        /// This map must stay after the operator fields, because static initializers run top to
        /// bottom and fields declared later would still be null here.
        /// ESelectMethodBase.CustomMethod converts to an instance with an empty template.
        /// </summary>
        private static Dictionary<ESelectMethodBase, ESelectMethod> selectMethodMap = new Dictionary<ESelectMethodBase, ESelectMethod>()
        {
            { ESelectMethodBase.Equal , Equal } ,
            { ESelectMethodBase.NotEqual , NotEqual } ,
            { ESelectMethodBase.Like , Like } ,
            { ESelectMethodBase.GreaterThan , GreaterThan } ,
            { ESelectMethodBase.GreaterThanOrEqual , GreaterThanOrEqual } ,
            { ESelectMethodBase.LessThan , LessThan } ,
            { ESelectMethodBase.LessThanOrEqual , LessThanOrEqual } ,
            { ESelectMethodBase.CustomMethod , CustomMethod("") }
        };

    }
}
