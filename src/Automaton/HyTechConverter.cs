/*
 * Turns a location tree into HyTech input text: a global var declaration for the concurrent root,
 * one automaton block per composed child with its synclabs and initial condition, and loc/when
 * lines for each simple location and its transitions. isCompatible accepts only a concurrent root
 * whose children are all composed locations holding only simple locations. A transition's guard
 * constraint is split in two: convertJump keeps the conditions on unprimed variables and
 * convertUpdate keeps the assignments to primed variables. The location and transition converters
 * set each constraint's Role before converting it, and that Role then picks operators and
 * separators. convert(RequirementNode) builds a separate reachability script.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Automaton.Extentions;
using System.Diagnostics;
using System.Globalization;

namespace HybridAutomaton.Automaton
{
    /// <summary>
    /// Converter for Concurrent and PrimitiveProcess containing locations
    /// </summary>
    public class HyTechConverter : Converter
    {
        /// <summary>
        /// initialize converter.
        /// </summary>
        /// <param name="loc">the root node of the location tree to convert</param>
        public HyTechConverter(Location loc) : base(loc) { }
        /// <summary>
        /// checks if the location tree is compatible with the converter.
        /// </summary>
        /// <returns></returns>
        public override bool isCompatible()
        {
            // The is test fails for a null root as well as for any other location type.
            if (!(m_loc is ConcurrentLocation))
                return false;
            bool childrenCompatible =
                (m_loc as ConcurrentLocation).children().TrueForAll(delegate(Location child)
                {
                    // Each child must be composed and each grandchild simple, so the tree is
                    // exactly three levels deep; an empty child list passes TrueForAll.
                    return (child is ComposedLocation && 
                            (child as ComposedLocation).children().TrueForAll(delegate(Location grandchild)
                            {
                                return grandchild is SimpleLocation;
                            }));
                });
            return childrenCompatible;
        }
        /// <summary>
        /// Dispatches on the runtime constraint type: a constant becomes True or False, and any
        /// other type throws.
        /// </summary>
        protected string convertJump(Constraint c)
        {
            if (c is ParamConstraint)
                return convertJump(c as ParamConstraint);
            if (c is AndConstraint)
                return convertJump(c as AndConstraint);
            if (c is ConstantConstraint)
                return (c as ConstantConstraint).Value ? "True" : "False";
            throw new NotImplementedException();
        }
        protected string convertUpdate(Constraint c)
        {
            // Same dispatch as convertJump, but a constant contributes no update at all.
            if (c is ParamConstraint)
                return convertUpdate(c as ParamConstraint);
            if (c is AndConstraint)
                return convertUpdate(c as AndConstraint);
            if (c is ConstantConstraint)
                return "";
            throw new NotImplementedException();
        }
        protected string convertJump(ParamConstraint c)
        {
            // A comparison on an unprimed variable such as x>=5 is a guard condition; one on x'
            // belongs to the update and yields an empty string here.
            if ((c.LeftExpression is Variable) && !((c.LeftExpression as Variable).Name.EndsWith("'")))
                return convert(c);
            return "";
        }
        protected string convertJump(AndConstraint c)
        {
            string left = convertJump(c.LeftConstraint);
            string right = convertJump(c.RightConstraint);
            // Empty sides are dropped, so no stray separator appears; for x>=5 and x'=0 the jump
            // part is just x>=5.
            if (left == "" || right == "")
                return left + right;
            return string.Format("{0} & {1}", left, right);
        }
        protected string convertUpdate(ParamConstraint c)
        {
            // Mirror of convertJump: only comparisons whose left side is a primed variable, such
            // as x'=0, are kept.
            if ((c.LeftExpression is Variable) && (c.LeftExpression as Variable).Name.EndsWith("'"))
                return convert(c);
            return "";
        }
        protected string convertUpdate(AndConstraint c)
        {
            string left = convertUpdate(c.LeftConstraint);
            string right = convertUpdate(c.RightConstraint);
            // Updates are joined with commas because they end up inside the do braces.
            if (left == "" || right == "")
                return left + right;
            return string.Format("{0}, {1}", left, right);
        }
        protected override string convert(AndConstraint c)
        {
            string left = base.convert(c.LeftConstraint);
            string right = base.convert(c.RightConstraint);
            if (left == "" || right == "")
                return left + right;
            // Flow conditions inside the wait braces are comma-separated; every other role is
            // joined with &.
            string sep = (c.Role == Constraint.RoleType.flow) ? ", " : " & ";
            return string.Format("{0}{1}{2}", left, sep, right);
        }

        protected override string convert(OrConstraint c)
        {
            throw new InvalidOperationException("HyTech does not support disjuntiv constraints.");
        }
        private static string convertNumber(double value)
        {
            // InvariantInfo fixes the decimal point regardless of the current culture, so 0.5 is
            // written as 0.5 and never as 0,5.
            return string.Format(NumberFormatInfo.InvariantInfo, "{0:G}", value);
        }
        protected override string convert(ParamConstraint c)
        {
            if(!(c.LeftExpression is Variable))
                throw new InvalidOperationException("left side must be variable");
            string sym;
            if(c.Role == Constraint.RoleType.flow){
                // In the flow role strictness is dropped: any greater comparison becomes >= and
                // any less comparison becomes <=.
                sym = c.IsGreater() ? ">=" : c.IsLess() ? "<=" : "=";
            }else{
                // Outside flow, strictness is kept by combining the parts: greater plus equal
                // gives >=, greater alone gives >, equal alone gives =.
                sym = (c.IsGreater() ? ">" : c.IsLess() ? "<" : "") +
                    (c.IsEqual() ? "=" : "");
            }
            return string.Format("{0}{1}{2}", convert(c.LeftExpression), sym, convert(c.RightExpression));
        }
        protected override string convert(SimpleConstraint c)
        {
            throw new NotImplementedException();
        }
        protected override string convert(ConstantConstraint c)
        {
            // False yields False in every role; a true guard carries an empty update, and a true
            // flow becomes empty so the wait braces stay empty.
            if(!c.Value)
                return "False";
            if (c.Role == Constraint.RoleType.guard)
                return "True do {}";
            if (c.Role == Constraint.RoleType.flow)
                return "";
            return "True";
        }
        protected override List<string> convert(ComposedLocation l)
        {
            // The init role is set first so that Role-dependent formatting applies to the initial
            // condition.
            l.init.constraint.Role = Constraint.RoleType.init;
            List<string> content = new List<string>();
            content.Add(string.Format("automaton {0}", l.name));
            string tmp;
            // sync
            tmp = l.relevantSyncLabels().ToCommaList();
            // The synclabs line is written only when there are labels.
            if(tmp != "")
                content.Add(string.Format("synclabs: {0};", tmp));
            // initially
            if (l.initial == null)
                throw new InvalidOperationException(
                    string.Format("Automaton {0} has no initial location.", l.name));
            tmp = convert(l.init.constraint);
            // A non-empty initial condition is joined with &, e.g. initially idle & x=0;.
            if(tmp != "")
                tmp = " & " + tmp;
            content.Add(string.Format("initially {0}{1};", l.initial.name, tmp));
            // contained locations
            foreach (Location tmpLoc in l.children())
                content.AddRange(convert(tmpLoc));
            content.Add("end");
            return content;
        }

        protected override List<string> convert(ConcurrentLocation l)
        {
            List<string> content = new List<string>();
            // all variables are defined globally
            List<string> allVars = new List<string>();
            foreach (string var_name in l.variables)
            {
                // Names starting with Param are declared as parameters and all others as analog,
                // e.g. x and Param1 give var x:analog;Param1:parameter;.
                allVars.Add(var_name + (var_name.StartsWith("Param")?":parameter":":analog"));
            }
            content.Add(string.Format("var {0};", allVars.ToSepList(";")));
            // next convert all children
            foreach (Location tmpLoc in l.children())
                content.AddRange(convert(tmpLoc));
            return content;
        }

        protected override List<string> convert(SimpleLocation l)
        {
            // Roles are set before conversion so invariant comparisons keep their strictness while
            // flow comparisons and separators use the flow form.
            l.invariant.constraint.Role = Constraint.RoleType.invariant;
            l.flow.constraint.Role = Constraint.RoleType.flow;
            List<string> content = new List<string>();
            content.Add(string.Format("loc {0}: while {1} wait {{{2}}}",
                l.name,
                convert(l.invariant.constraint),
                convert(l.flow.constraint)));
            // Transitions are indented under their loc line.
            foreach (Transition tmpTrans in l.outTransitions)
                content.Add("    " + convert(tmpTrans));
            return content;
        }
        protected override string convert(Transition t)
        {
            t.guard.constraint.Role = Constraint.RoleType.guard;
            string guard = convertJump(t.guard.constraint);
            // Both parts come from the same guard constraint: conditions for when, assignments for
            // do.
            string reset = convertUpdate(t.guard.constraint);
            // A guard with only updates, or a constant, leaves no condition, so True is used.
            if (guard == "")
                guard = "True";
            // An unlabelled transition gives one when line; a labelled one gives one when clause
            // per event, all concatenated into a single string.
            if (t.allEvents().Count == 0)
                return string.Format("when {0} do {{{1}}} goto {2};", guard, reset, t.end.name);
            else
            {
                string ret = "";
                foreach (string e in t.allEvents())
                    ret += string.Format("when {0} do {{{1}}} sync {2} goto {3};",
                        guard, reset, e, t.end.name);
                return ret;
            }
        }
        // expresions:
        protected static string convert(Expression expression)
        {
            if (expression is Variable)
                return convert(expression as Variable);
            if (expression is Parameter)
                return convert(expression as Parameter);
            if (expression is IntervalExpression)
                return convert(expression as IntervalExpression);
            if (expression is BinaryFunction)
                return convert(expression as BinaryFunction);
            return convert(expression as UnaryFunction);
        }
        protected static string convert(Variable variable)
        {
            // In the flow role a primed variable x' is written as dx, the derivative form.
            if (variable.Role == Constraint.RoleType.flow && variable.Name.EndsWith("'"))
                return "d" + variable.Name.Remove(variable.Name.Length - 1);
            return variable.Name;
        }
        protected static string convert(Parameter parameter)
        {
            return parameter.Name;
        }
        /// <summary>
        /// Builds the final region from the requirement tree: a concurrent node conjoins its
        /// children with &amp;, a composed node disjoins them with |.
        /// </summary>
        private string requirement(RequirementNode node)
        {
            if (!node.isChecked())
                return "";
            List<string> l = new List<string>();
            if (node.Loc is ConcurrentLocation)
            {
                foreach (RequirementNode c in node.Children)
                    l.Add(requirement(c));
                return l.ToSepList("&");
            }
            if (node.Loc is ComposedLocation)
            {
                foreach (RequirementNode c in node.Children)
                    l.Add(requirement(c));
                // Parentheses are added only when there is more than one alternative.
                return string.Format(l.Count>1 ? "({0})" : "{0}", l.ToSepList("|"));
            }
            // A checked leaf names its automaton and location, e.g. loc[Tank]=full.
            if (node.Checked)
                return string.Format("loc[{0}]={1}", node.Father.Name, node.Name);
            else
                return "";
        }
        public string convert(RequirementNode node)
        {
            List<string> l = new List<string>();
            // Only the root node produces a script; for any other node the result is an empty
            // string.
            if (node.Father == null)
            {
                if (!(node.Loc is ConcurrentLocation))
                    throw new InvalidOperationException("root is not concurrent");
                ConcurrentLocation root = node.Loc as ConcurrentLocation;
                l.Add("var init_reg, reached, final_reg:region;");
                List<string> tmp = new List<string>();
                foreach (Location loc in root.children())
                {
                    if (!(loc is ComposedLocation))
                        throw new InvalidOperationException(loc.name + " is not composed.");
                    ComposedLocation ploc = loc as ComposedLocation;
                    // The initial region conjoins each automaton's initial location with its
                    // initial constraint.
                    tmp.Add(string.Format("loc[{0}]={1}", ploc.name, ploc.initial.name));
                    // A converter with no root is created just to format the constraint.
                    tmp.Add(new HyTechConverter(null).convert(ploc.init.constraint));
                }
                l.Add(string.Format("init_reg := {0};", tmp.ToSepList("&")));
                l.Add(string.Format("reached := reach forward from init_reg endreach;"));
                l.Add(string.Format("final_reg := {0};", requirement(node)));
                // If no reachable state lies in the final region the system is reported verified;
                // otherwise the violating parameter values and a trace are printed.
                l.Add("if empty(reached & final_reg) ");
                l.Add("    then    prints \"System verified.\";");
                l.Add("    else    prints \"System violated\"; ");
                l.Add("            prints \"Parameter values for violation: \" ;");
                l.Add("            print omit all locations hide non_parameters in reached & final_reg endhide;");
                l.Add("            prints \"Trace: \";");
                l.Add("            print trace to final_reg using reached;");
                l.Add("endif;");
            }
            return l.ToSepList(Environment.NewLine);
        }
        protected static string convert(IntervalExpression interval)
        {
            // Only a point interval is supported and its minimum is written; any other interval
            // throws.
            if (interval.Value.IsDouble)
                // assume that a double interval is complete: A=x
                return convertNumber(interval.Value.MinValue);
            throw new NotImplementedException();
        }
        protected static string convert(BinaryFunction binary)
        {
            // Any binary function that is not addition, subtraction or multiplication is written
            // as division.
            string sign;
            if(binary is AddFunction)
                sign = "+";
            else if(binary is SubFunction)
                sign = "-";
            else if(binary is MulFunction)
                sign = "*";
            else
                sign = "/";
            // Every binary operation is fully parenthesised, e.g. (x+(y*2)).
            return string.Format("({0}{1}{2})", convert(binary.FirstArgument), sign, convert(binary.SecondArgument));
        }
        protected static string convert(UnaryFunction unary)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// HyTech output needs no leading or trailing lines, so both lists are empty.
        /// </summary>
        protected override List<string> prefix()
        {
            return new List<string>();
        }
        protected override List<string> postfix()
        {
            return new List<string>();
        }
    }
}
