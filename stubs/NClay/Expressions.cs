// Stand-in for NClay's query expressions (NClay.Data.Expressions): a condition whose values go
// in as parameters, with the list, count and delete calls the NClay benchmark programs make.
using System;
using System.Collections.Generic;

namespace NClay.Data.Expressions
{
    public class Expression
    {
        /// <summary>
        /// Writes the condition's text, adding its values to the parameter list.
        /// </summary>
        internal Func<List<object>, string> Render;

        /// <summary>
        /// A new expression matches every row.
        /// </summary>
        public Expression() : this(p => "1=1") { }

        internal Expression(Func<List<object>, string> render) { this.Render = render; }

        public static Expression operator &(Expression left, Expression right)
        {
            return new Expression(p => "(" + left.Render(p) + " and " + right.Render(p) + ")");
        }

        public IList<T> List<T>() where T : new()
        {
            return DaoContext.List<T>(this);
        }

        public int CountOf<T>()
        {
            return DaoContext.CountOf<T>(this);
        }

        public int Delete<T>()
        {
            return DaoContext.Delete<T>(this);
        }
    }
}
