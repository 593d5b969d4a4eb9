/*
 * Converts constraint trees into Prolog constraint goal text shared by the concrete converters. An
 * empty string stands for a constraint that always holds and "fail" for one that never does, and
 * the And and Or cases fold these away. A variable compared with an interval becomes braced bound
 * goals whose pattern depends on the constraint's role. A parameter comparison becomes a single
 * braced relation. Expressions become names, with suffix 1 for the value before a step and 2 for
 * the value after it.
 */
using System;
using System.Collections.Generic;
using Automaton.Extentions;

namespace HybridAutomaton.Automaton
{
    /// <summary>
    /// This class contains common code for all SWI-Prolog converters
    /// </summary>
    public abstract class SwiConverter : Converter
    {
        public SwiConverter(Location loc)
            : base(loc)
        { }

        /// <summary>
        /// True adds no goal and false becomes fail, matching the empty-string convention used by
        /// the And and Or cases.
        /// </summary>
        protected override string convert(ConstantConstraint c)
        {
            return c.Value ? "" : "fail";
        }

        protected override string convert(AndConstraint c)
        {
            var lc = base.convert(c.LeftConstraint);
            var rc = base.convert(c.RightConstraint);
           // An empty side stands for a constraint that always holds, so the other side is
           // returned alone.
           if (lc == "" || rc == "") return lc+rc;
            return string.Format("({0},{1})", lc, rc);
        }
        protected override string convert(OrConstraint c)
        {
            var lc = base.convert(c.LeftConstraint);
            var rc = base.convert(c.RightConstraint);
            // A side that always holds makes the disjunction hold, so it adds no constraint.
            if (lc == "" || rc == "") return "";
            return string.Format("({0};{1})", lc, rc);
        }

        /// <summary>
        /// The invariant culture keeps the decimal point independent of the machine locale.
        /// Negative values are bracketed so that a flow reads X1+(-2.5)*T2 rather than X1+-2.5*T2.
        /// </summary>
        private string convertNumber(double value)
        {
            return string.Format(System.Globalization.NumberFormatInfo.InvariantInfo, (value >= 0 ? "{0:G}" : "({0:G})"), value);
        }

        /// <summary>
        /// The role picks the variable naming: a guard uses numbered names (X to X1, X' to X2),
        /// flow and invariant bound X2, and init uses the bare name. A point interval gives one
        /// equality, and each finite bound gives one inequality, with = added for a closed side. A
        /// guard on X with [1,5) gives {X1&gt;=1},{X1&lt;5}. A flow with [1,2] gives
        /// {X2&gt;=X1+1*T2},{X2=&lt;X1+2*T2}.
        /// </summary>
        protected override string convert(SimpleConstraint c)
        {
            // Only a variable compared to an interval is converted; an empty interval never
            // holds. Every other constraint becomes an empty string and is dropped by the And and
            // Or handling.
            if (!(c.LeftExpression is Variable) || !(c.RightExpression is IntervalExpression)) return "";
            if (c.RightExpression.Value.IsEmpty) return "fail";
            var values = new List<string>();
            switch (c.Role)
            {
                case Constraint.RoleType.guard: // global constrait, only left and right bound
                    if (c.RightExpression.Value.IsDouble)
                    {
                        values.Add(string.Format("{{{0}={1}}}", convert(c.LeftExpression,true), convertNumber(c.RightExpression.Value.MinValue)));
                        break;
                    }
                    if (!double.IsNegativeInfinity(c.RightExpression.Value.MinValue))
                    {
                        values.Add(string.Format("{{{0}>{1}{2}}}", convert(c.LeftExpression,true), (c.RightExpression.Value.LeftSideIsOpen ? "" : "="), convertNumber(c.RightExpression.Value.MinValue)));
                    }
                    if (!double.IsPositiveInfinity(c.RightExpression.Value.MaxValue))
                    {
                        values.Add(string.Format("{{{0}{1}<{2}}}", convert(c.LeftExpression,true), (c.RightExpression.Value.RightSideIsOpen ? "" : "="), convertNumber(c.RightExpression.Value.MaxValue)));
                    }
                    break;
                case Constraint.RoleType.flow:
                    var l = convert(c.LeftExpression);
                    if (c.RightExpression.Value.IsDouble)
                    {
                        // The flow pattern reads as a rate, for example X2 = X1 + 3*T2. For a
                        // range it becomes two inequalities around X1 + rate*T2.
                        values.Add(string.Format("{{{0}2={0}1+{1}*T2}}", l, convertNumber(c.RightExpression.Value.MinValue)));
                        break;
                    }
                    if (!double.IsNegativeInfinity(c.RightExpression.Value.MinValue))
                    {
                        values.Add(string.Format("{{{0}2>{1}{0}1+{2}*T2}}",l, (c.RightExpression.Value.LeftSideIsOpen ? "" : "="), convertNumber(c.RightExpression.Value.MinValue)));
                    }
                    if (!double.IsPositiveInfinity(c.RightExpression.Value.MaxValue))
                    {
                        values.Add(string.Format("{{{0}2{1}<{0}1+{2}*T2}}", l, (c.RightExpression.Value.RightSideIsOpen ? "" : "="), convertNumber(c.RightExpression.Value.MaxValue)));
                    }
                    break;
                // Invariant bounds apply to the value after the elapsed time.
                case Constraint.RoleType.invariant:
                    var li = convert(c.LeftExpression);
                    if (c.RightExpression.Value.IsDouble)
                    {
                        values.Add(string.Format("{{{0}2={1}}}", li, convertNumber(c.RightExpression.Value.MinValue)));
                        break;
                    }
                    if (!double.IsNegativeInfinity(c.RightExpression.Value.MinValue))
                    {
                        values.Add(string.Format("{{{0}2>{1}{2}}}", li, (c.RightExpression.Value.LeftSideIsOpen ? "" : "="), convertNumber(c.RightExpression.Value.MinValue)));
                    }
                    if (!double.IsPositiveInfinity(c.RightExpression.Value.MaxValue))
                    {
                        values.Add(string.Format("{{{0}2{1}<{2}}}", li, (c.RightExpression.Value.RightSideIsOpen ? "" : "="), convertNumber(c.RightExpression.Value.MaxValue)));
                    }
                    break;
                // Init bounds use the bare variable names that init/3 receives as start values.
                case Constraint.RoleType.init:
                    var le = convert(c.LeftExpression);
                    if (c.RightExpression.Value.IsDouble)
                    {
                        values.Add(string.Format("{{{0}={1}}}", le, convertNumber(c.RightExpression.Value.MinValue)));
                        break; 
                    }
                    if (!double.IsNegativeInfinity(c.RightExpression.Value.MinValue))
                    {
                        values.Add(string.Format("{{{0}>{1}{2}}}", le, (c.RightExpression.Value.LeftSideIsOpen ? "" : "="), convertNumber(c.RightExpression.Value.MinValue)));
                    }
                    if (!double.IsPositiveInfinity(c.RightExpression.Value.MaxValue))
                    {
                        values.Add(string.Format("{{{0}{1}<{2}}}", le, (c.RightExpression.Value.RightSideIsOpen ? "" : "="), convertNumber(c.RightExpression.Value.MaxValue)));
                    }
                    break;
            }
            return values.ToCommaList();
        }
        /// <summary>
        /// The operator joins the flags in the order greater, equal, less, so greater with equal
        /// gives &gt;= and less with equal gives =&lt;. A flow compares X2 with X1+Param*T2. A left
        /// side that is not a variable, or an unhandled role, throws.
        /// </summary>
        protected override string convert(ParamConstraint c)
        {
            if (!(c.LeftExpression is Variable)) throw new InvalidOperationException("left side must be variable");
            var op = string.Format("{0}{1}{2}", (c.IsGreater() ? ">" : ""), (c.IsEqual() ? "=" : ""), (c.IsLess() ? "<" : ""));
            string result;
            switch (c.Role)
            {
                case Constraint.RoleType.guard: result = string.Format("{{{0}{1}{2}}}", convert(c.LeftExpression,true), op, convert(c.RightExpression,true)); break;
                case Constraint.RoleType.flow: result = string.Format("{{{0}2{1}{0}1+{2}*T2}}", convert(c.LeftExpression), op, convert(c.RightExpression,true)); break;
                case Constraint.RoleType.invariant: result = string.Format("{{{0}2{1}{2}}}", convert(c.LeftExpression), op, convert(c.RightExpression,true)); break;
                case Constraint.RoleType.init: result = string.Format("{{{0}{1}{2}}}", convert(c.LeftExpression), op, convert(c.RightExpression)); break;
                default: throw new InvalidOperationException("invalid constraint value type");
            }

            return result;
        }

        private string convert(Expression e)
        {
            return convert(e, false);
        }
        /// <summary>
        /// Parameters keep their name. With withNumber, a primed variable becomes suffix 2 and an
        /// unprimed one gets 1, so X' gives X2 and X gives X1. Without it, primes are removed.
        /// Binary functions recurse with the same flag, and any other expression type throws.
        /// </summary>
        private string convert(Expression e, bool withNumber)
        {
            if (e is Parameter)
            {
                return (e as Parameter).Name;
            }
            if (e is Variable)
            {
                var name = (e as Variable).Name;
                if (withNumber)
                {
                    if (name.EndsWith("'"))
                    {
                        return name.Replace("'", "2");
                    }
                    else
                    {
                        return name+"1";
                    }
                }
                else
                {
                    return name.Replace("'", "");
                }

            }
            if (e is IntervalExpression)
            {
                return e.ToString();
            }
            if (e is BinaryFunction)
            {
                string op;
                if (e is AddFunction) op = "+";
                else if (e is SubFunction) op = "-";
                else if (e is MulFunction) op = "*";
                else if (e is DivFunction) op = "/";
                else throw new InvalidOperationException("unknown binary function type");

                // Bracketed, so that the operands keep their grouping in the target language.
                return "(" + convert((e as BinaryFunction).FirstArgument,withNumber) + op + convert((e as BinaryFunction).SecondArgument,withNumber) + ")";
            }
            throw new InvalidOperationException("unknown function type");
        }       
    }
}
