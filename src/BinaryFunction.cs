/*
 * Base for arithmetic nodes with two operand expressions, plus the multiplication node. Variable
 * queries and role changes go to both operands, and equality compares runtime type and both
 * operands in order. Subclasses pass their operator symbol to a shared formatter and combine the
 * operand intervals in Value.
 */
using System;
namespace HybridAutomaton
{
    [Serializable]
	public abstract class BinaryFunction : Expression
	{
		protected Expression firstArgument;

		protected Expression secondArgument;

		public Expression FirstArgument
		{
			get
			{
				return this.firstArgument;
			}
		}

		public Expression SecondArgument
		{
			get
			{
				return this.secondArgument;
			}
		}

        public override Constraint.RoleType Role
		{
			get
			{
				return base.Role;
			}
			// Setting the role recurses through both operands, so every node under this one takes
			// the same role.
			set
			{
				this.firstArgument.Role = value;
				this.secondArgument.Role = value;
				base.Role = value;
			}
		}
        public override bool ContainsVariable (string s)
        {
            return this.firstArgument.ContainsVariable(s) || this.secondArgument.ContainsVariable(s);
        }
        public override bool ChangesVariable(string s) 
        {
            return this.firstArgument.ChangesVariable(s) || this.secondArgument.ChangesVariable(s);
        }
        public override bool Equals(object obj)
        {
            // Matching runtime types are checked first, so the casts below succeed; operand order
            // matters, so a+b differs from b+a.
            return this.GetType() == obj.GetType() && this.firstArgument.Equals((obj as BinaryFunction).firstArgument) && this.secondArgument.Equals((obj as BinaryFunction).secondArgument);
        }
        public override int GetHashCode()
        {
            return this.GetType().GetHashCode() ^ this.firstArgument.GetHashCode() ^ this.secondArgument.GetHashCode();
        }
        
		public BinaryFunction(Expression _leftExpression, Expression _rightExpression)
		{
			this.firstArgument = _leftExpression;
			this.secondArgument = _rightExpression;
		}

		/// <summary>
		/// The pair is always parenthesised, so nesting prints unambiguously, e.g. (x+(y*2)).
		/// </summary>
		protected string ToString(string op)
		{
			return string.Format("({0}{1}{2})", this.firstArgument, op, this.secondArgument);
		}
	}
    
    /// <summary>
    /// Multiplies operand intervals with Interval's product operator, taking the result bounds from
    /// the products of the operand bounds.
    /// </summary>
    [Serializable]
    public class MulFunction : BinaryFunction
    {
        public MulFunction(Expression a,Expression b)
            : base(a,b)
        {
        }

        public override string ToString()
        {
            return ToString("*");
        }

        public override Interval Value
        {
            get { return this.firstArgument.Value * this.secondArgument.Value; }
        }
    }
}
