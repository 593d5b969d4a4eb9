/*
 * Sums two operand intervals bound by bound, opening a result bound when either operand's matching
 * bound is open, and prints as a parenthesised a+b.
 */
using System;
namespace HybridAutomaton
{
    [Serializable]
	public class AddFunction : BinaryFunction
	{
		public AddFunction(Expression a,Expression b)
			: base(a,b)
		{
		}
        #region implemented abstract members of Expression
        public override Interval Value 
        {
            get
            {
                return this.firstArgument.Value + this.secondArgument.Value;
            }
        }
        #endregion
        public override string ToString()
        {
            return ToString("+");
        }

	}
}
