/*
 * Subtracts by adding the negated second interval, so [a,b]-[c,d] gives [a-d, b-c], with each
 * bound's openness combined from the bounds used.
 */
using System;
namespace HybridAutomaton
{
    [Serializable]
	public class SubFunction : BinaryFunction
	{
        public SubFunction(Expression a,Expression b)
            : base(a,b)
        {
        }

        public override string ToString()
        {
            return ToString("-");
        }

        public override Interval Value
        {
            get { return this.firstArgument.Value - this.secondArgument.Value; }
        }
    }
}
