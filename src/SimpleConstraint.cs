/*
 * States that a left expression lies within a right one and tests this by evaluating both as
 * intervals and checking containment. Equality and hash follow the runtime type and both sides,
 * and variable queries look at either side.
 */
using System;

namespace HybridAutomaton
{
    [Serializable]
	public class SimpleConstraint : Constraint
	{
		Expression leftExpression;
		Expression rightExpression;

		public Expression LeftExpression
		{
		    get
		    {
		        return this.leftExpression;
		    }
		}

		public Expression RightExpression
		{
		    get
		    {
		        return this.rightExpression;
		    }
		}

        public override bool Equals(object obj)
        {
            return this.GetType() == obj.GetType() && this.leftExpression.Equals((obj as SimpleConstraint).leftExpression) && this.rightExpression.Equals((obj as SimpleConstraint).rightExpression);
        }
        public override int GetHashCode()
        {
            return this.GetType().GetHashCode() ^ this.leftExpression.GetHashCode() ^ this.rightExpression.GetHashCode();
        }
        
		public SimpleConstraint(Expression _leftExpression, Expression _rightExpression)
		{
		    this.leftExpression = _leftExpression;
		    this.rightExpression = _rightExpression;
		}

        public override bool Value 
        {
            get
            {
                // True when the right interval holds the whole left one: left [1,2] in right [0,5]
                // holds, while left [4,6] fails at the upper end since 6 exceeds 5.
                return rightExpression.Value.Contains(leftExpression.Value);
            }
        }
        public override string ToString()
        {
            // A single-point right side prints as an assignment such as x=3. Otherwise the two
            // sides are joined by a space, relying on interval text such as in [0,5] or >= 2.
            if (this.rightExpression is IntervalExpression)
            {
                Interval v = (this.rightExpression as IntervalExpression).Value;
                if (v.IsDouble)
                    return string.Format("{0}={1}", this.leftExpression, v);
            }
            return this.leftExpression.ToString() + " " + this.rightExpression.ToString();
        }

        #region implemented abstract members of Constraint
        public override bool ContainsVariable (string s)
        {
            return this.leftExpression.ContainsVariable(s) || this.rightExpression.ContainsVariable(s);
        }
        public override bool ChangesVariable(string s) 
        {
            return this.leftExpression.ChangesVariable(s) || this.rightExpression.ChangesVariable(s);
        }
        #endregion
    }
}
