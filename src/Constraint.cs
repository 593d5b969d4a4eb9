/*
 * Defines the abstract base for boolean constraints, with variable queries, a truth value and a
 * role that defaults to guard, plus a constant true or false constraint.
 */
using System;

namespace HybridAutomaton
{
    [Serializable]
	public abstract class Constraint
	{
        /// <summary>
        /// Tells where a constraint is used; composite subclasses override the setter to pass the
        /// role on to their children.
        /// </summary>
        public enum RoleType { flow, invariant, guard, init };
        private Constraint.RoleType role;
		
        protected Constraint()
		{
            // A new constraint stays a guard until a caller assigns another role.
            this.role = RoleType.guard;
		}

		public abstract bool ContainsVariable(string s);

        public abstract bool ChangesVariable(string s);

        public abstract bool Value { get; }
        public virtual Constraint.RoleType Role
        {
            get
            {
                return this.role;
            }
            set
            {
                this.role = value;
            }
        }
	}


    /// <summary>
    /// A fixed truth value that mentions and changes no variable and prints as true or false.
    /// </summary>
    [Serializable]
	public class ConstantConstraint : Constraint
	{
		bool value;
		
		public ConstantConstraint( bool _value )
		{
			this.value = _value;
		}

		#region implemented abstract members of Constraint
        public override bool ContainsVariable(string s) 
        {
            return false;
        }
        public override bool ChangesVariable(string s) 
        {
            return false;
        }
        public override bool Value 
        {
            get
            {
                return this.value;
            }
        }
		#endregion
		
		
        public override string ToString()
        {
            return this.value ? "true" : "false";
        }
	}
}
