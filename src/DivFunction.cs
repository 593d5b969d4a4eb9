/*
 * Divides operand intervals. A divisor straddling zero yields the whole real line; otherwise the
 * dividend is multiplied by the divisor's reciprocal.
 */
using System;
namespace HybridAutomaton
{
    [Serializable]
	public class DivFunction : BinaryFunction
	{
        public DivFunction(Expression a,Expression b)
            : base(a,b)
        {
        }

        public override string ToString()
        {
            return ToString("/");
        }

        public override Interval Value
        {
            get { return this.firstArgument.Value / this.secondArgument.Value; }
        }
    }
}
