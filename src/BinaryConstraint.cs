/*
 * Holds two child constraints and forwards every query to both. Variable lookups succeed if either
 * side matches, and setting the role pushes it down the whole tree before storing it locally.
 * Equality is structural and requires the exact same runtime type, so an and and an or over the
 * same parts are unequal.
 */
using System;

namespace HybridAutomaton
{
    [Serializable]
	public abstract class BinaryConstraint : Constraint
	{
        protected Constraint leftConstraint;
        protected Constraint rightConstraint;

        public Constraint LeftConstraint
        {
            get
            {
                return this.leftConstraint;
            }
        }


        public Constraint RightConstraint
        {
            get
            {
                return this.rightConstraint;
            }
        }
        public override Constraint.RoleType Role
        {
            get
            {
                return base.Role;
            }
            // The role goes into both children first, so a whole nested tree shares one role; the
            // getter only reports the stored value.
            set
            {
                this.leftConstraint.Role = value;
                this.rightConstraint.Role = value;
                base.Role = value;
            }
        }
        public override bool ContainsVariable (string s)
        {
            return this.leftConstraint.ContainsVariable(s) || this.rightConstraint.ContainsVariable(s);
        }
        public override bool ChangesVariable(string s) 
        {
            return this.leftConstraint.ChangesVariable(s) || this.rightConstraint.ChangesVariable(s);
        }
        public override bool Equals(object obj)
        {
            // Runtime types are compared first, so the casts that follow always yield a
            // BinaryConstraint.
            return this.GetType() == obj.GetType() && this.leftConstraint.Equals((obj as BinaryConstraint).leftConstraint) && this.rightConstraint.Equals((obj as BinaryConstraint).rightConstraint);
        }
        public override int GetHashCode()
        {
            // XOR of the type hash and both child hashes; swapping the children gives the same
            // hash, which still agrees with Equals because Equals tells the two apart.
            return this.GetType().GetHashCode() ^ this.leftConstraint.GetHashCode() ^ this.rightConstraint.GetHashCode();
        }
        
		public BinaryConstraint(Constraint _constr1, Constraint _constr2)
		{
		    this.leftConstraint = _constr1;
		    this.rightConstraint = _constr2;
		}

        /// <summary>
        /// Only a binary right operand is wrapped in parentheses, so for a and (b or c) the inner
        /// or is bracketed while a nested left side prints bare.
        /// </summary>
        protected string ToString(string op)
        {
            return string.Format("{0} {1} {2}", this.leftConstraint, op, (this.rightConstraint is BinaryConstraint) ? ("(" + this.rightConstraint.ToString() + ")") : this.rightConstraint.ToString());
        }
        }
}
