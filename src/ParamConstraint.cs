/*
 * Relates two expressions by less, equal or greater, with an open flag choosing strict or
 * non-strict comparison. Setting the role passes it to both sides, and variable queries check
 * either side. The truth value is always true, so the relation is only described and printed here
 * and is never tested.
 */
using System;

namespace HybridAutomaton
{
    [Serializable]
	public class ParamConstraint : Constraint
	{
		Expression leftExpression;
		Expression rightExpression;
		/// <summary>
		/// Any value other than 1 or 2 prints as a greater relation.
		/// </summary>
		int typ;//1 == '<'; 2 == '='; 3 == '>';
        bool open;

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
        public override Constraint.RoleType Role
        {
            get
            {
                return base.Role;
            }
            set
            {
                this.leftExpression.Role = value;
                this.rightExpression.Role = value;
                base.Role = value;
            }
        }
        public bool IsEqual()
        {
			// True for an equation and also for any non-strict relation: typ 1 with open false,
			// that is <=, counts as equal.
			return this.typ == 2 || !this.open;
        }
        public bool IsGreater()
        {
            return this.typ == 3;
        }
        public bool IsLess()
        {
            return this.typ == 1;
        }
				
		/// <summary>
		/// Constructor for parameter based Constraint
		/// </summary>
		/// <param name="_leftExpression">Expression on the left side of the constraint</param>
		/// <param name="_rightExpression">Expression on the right side of the constraint</param>
		/// <param name="_typ">Type: 1 == '&lt;'; 2 == '='; 3 == '&gt;'</param>
				public ParamConstraint( Expression _leftExpression, Expression _rightExpression, int _typ, bool _open )
		{
			this.leftExpression = _leftExpression;
			this.rightExpression = _rightExpression;
			this.typ = _typ;
            this.open = _open;
		}
		
        public override string ToString()
        {
            // open drops the trailing =, so typ 3 prints > when open and >= when not; an equation
            // ignores the flag.
            string op = this.typ == 1 ? ("<"+(this.open?"":"=")) : this.typ == 2? "=" : (">"+(this.open? "" : "="));
            return string.Format("{0}{1}{2}",this.leftExpression, op, this.rightExpression);
        }

        #region implemented abstract members of Constraint
        public override bool ContainsVariable(string s) 
        {
            return this.leftExpression.ContainsVariable(s) || this.rightExpression.ContainsVariable(s);
        }
        public override bool ChangesVariable(string s) 
        {
            return this.leftExpression.ChangesVariable(s) || this.rightExpression.ChangesVariable(s);
        }
        public override bool Value 
        {
            get
            {
                return true;
            }
        }
        #endregion
	}
}
