/*
 * Describes adding a fixed amount to an expression, as in x+=2. It always evaluates as true and
 * changes exactly the variables its expression mentions.
 */
using System;
using System.Globalization;
namespace HybridAutomaton
{
    [Serializable]
	public class IncrementConstraint : Constraint
	{
        Expression expr;
        double increment; 
		
        public IncrementConstraint ( Expression _expr, double _increment)
		{
            this.expr = _expr;
            this.increment = _increment;
		}
        #region implemented abstract members of Constraint
        /// <summary>
        /// Everything named in the target expression counts as changed, without the primed-name
        /// rule that variables use.
        /// </summary>
        public override bool ChangesVariable(string s) 
        {
            return this.expr.ContainsVariable(s);
        }
        public override bool ContainsVariable(string s) 
        {
            return this.expr.ContainsVariable(s);
        }
        public override string ToString()
        {
            // Invariant formatting keeps a point as the decimal mark in every culture, e.g.
            // x+=0.5.
            return string.Format(NumberFormatInfo.InvariantInfo,"{0}+={1:G}" ,this.expr, this.increment);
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
