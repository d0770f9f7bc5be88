/*
 * Join kinds and field comparison operators, each with a CustomMethod member besides the fixed
 * kinds.
 */
using System.Linq.Expressions;


namespace ZalveRia.Aspect
{
    public enum EJoinMethodBase
    {
        None,
        InnerJoin,
        LeftJoin,
        RightJoin,
        FullJoin,
        CrossJoin,
        CustomMethod
    }
	public enum ESelectMethodBase
	{
		Equal,
		NotEqual,
		Like,
		GreaterThan,
		GreaterThanOrEqual,
		LessThan,
		LessThanOrEqual,
		CustomMethod
	}
}
