/*
 * Joins two constraints with logical and, evaluating both sides without short-circuit, and prints
 * them joined by the word and with a nested binary right side bracketed.
 */
using System;

namespace HybridAutomaton
{
    [Serializable]
	public class AndConstraint : BinaryConstraint
	{
		public AndConstraint(Constraint _constr1, Constraint _constr2) : base(_constr1, _constr2)
		{
		}

		public override string ToString()
        {
		    return this.ToString(" and ");
        }
		#region implemented abstract members of Constraint
        public override bool Value 
        {
            get
            {
                return this.leftConstraint.Value & this.rightConstraint.Value;
            }
        }
        #endregion
    }
}
