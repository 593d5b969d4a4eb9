using System;
using System.Collections.Generic;
using HybridAutomaton.StringExtentions;
using System.Linq;
using Automaton.Extentions;

namespace HybridAutomaton.Automaton
{
    /// <summary>
    /// converter to CLP code, which supports hierarchical automata with both scaling and external events.
    /// </summary>
    public class HierarchicalClpConverter : ClpConverter
    {
        /// <summary>
        /// Create new instance of converter.
        /// </summary>
        /// <param name="l">the root of the hierarchy</param>
        public HierarchicalClpConverter(ContainerLocation l) 
            : base(l)
        {
        }
        /// <summary>
        /// This is a generic converter, which deals with all locations types and hierarchies, so it is always compatible.
        /// </summary>
        /// <returns></returns>
        public override bool isCompatible()
        {
            return true;
        }
        /// <summary>
        /// convert any location by creating its init, flow methods and converting its children and outgoing transitions.
        /// Concurrent locations are not allowed to have invariants, outgoing transitions or external events in their
        /// children's transitions.
        /// This works in ClpConverter and HierSwiConverter
        /// </summary>
        /// <param name="l">location to convert</param>
        /// <returns>location in Sicstus Clp code.</returns>
        private List<string> convertLocation(Location l)
        {
            List<string> result = new List<string>();
            result.Add(string.Format("%%% Location {0}", l.name));
            result.Add(string.Format("init(T,{0},{1},{2},{3}){4}.", l.name, allvariablesString(l),
                initLocationString(l), fatherString(l), initCLPString(l)));
            l.outTransitions.ForEach(delegate(Transition t) {result.Add(convert(t));});
            string flow = string.Format("flow(T1,T2,{0},{1},{2}){3}.", 
                l.name, allvariablesString(l, "1", null), allvariablesString(l, "2", null), flowCLP(l));
            if (l.Father == null)
                flow = flow.Replace("Event1", "Event").Replace("Event2", "Event");
            result.Add(flow);
            return result;
        }
        /// <summary>
        /// Converts any container location by converting itself and its children.
        /// </summary>
        /// <param name="l"></param>
        /// <returns></returns>
        private List<string> convertContainerLocation(ContainerLocation l)
        {
            // convert itself
            List<string> result = convertLocation(l);
            // convert any child location
            foreach (Location child in l.children())
            {
                result.Add("");
                result.AddRange(convert(child));
            }
            return result;
        }
        /// <summary>
        /// Converts a composed location by converting its children and itself.
        /// Composed Locations are not allowed to have external events in their transitions, 
        /// these are turned into epsilon transitions.
        /// </summary>
        /// <param name="l"></param>
        /// <returns></returns>
        protected override List<string> convert(ComposedLocation l)
        {
            return convertContainerLocation(l);
        }
        /// <summary>
        /// returns a string list of the own variables of the location, with a specified suffix and allows so to add another suffix.
        /// </summary>
        /// <param name="l">The location to get the variables of.</param>
        /// <param name="suffix">the suffix to all variables</param>
        /// <param name="list">variables explicitly assigned different suffix</param>
        /// <returns>a comma-separated list of the suffixed the variables</returns>
        public string ownvariablesString(Location l, string suffix, 
            List<string> list)
        {
            List<string> vars = new List<string>(l.ownVariables);
            // append Event
            if (l.Father == null)
            {
                if (!vars.Contains("Event"))
                    vars.Add("Event");
            }
            string result = string.Format("[{0}]", list == null
                // don't use list at all
                ? (vars.CopyModified(delegate(string s) { return s + suffix; })).ToCommaList()
                // use/modify list
                : (vars.CopyModified(delegate(string s) { return s + (list.Contains(s) ? "" : suffix); })).ToCommaList());
            return result;
        }
        /// <summary>
        /// converts all o variables of location without any suffix (ownvariablesString(l, "", null))
        /// </summary>
        /// <param name="l"></param>
        /// <returns></returns>
        private string ownvariablesString(Location l)
        {
            return ownvariablesString(l, "", null);
        }
        /// <summary>
        /// converts all variables of location without any suffix (allvariablesString(l, "", null))
        /// </summary>
        /// <param name="l"></param>
        /// <returns></returns>
        private string allvariablesString(Location l)
        {
            return allvariablesString(l, "", null);
        }
        /// <summary>
        /// creates the CLP-Prolog extension to the init method of one location by converting the
        /// variables' initial values.
        /// </summary>
        /// <param name="l"></param>
        /// <returns></returns>
        private string initCLPString(Location l)
        {
            List<string> content = new List<string>();
            content.Add(convert(l.init.constraint));
            if (l.Father == null)
                content.Add("Event = none");
            string body = content.ToCommaList();
            return ((body == "") ? "" : ":-") + body;
        }
        /// <summary>
        /// returns the father string of the location
        /// </summary>
        /// <param name="l"></param>
        /// <returns></returns>
        private string fatherString(Location l)
        {
            if (l.Father == null)
                return "_";
            return l.Father.name;
        }


        /// <summary>
        /// creates the CLP-Prolog extension to the flow method of one location
        /// </summary>
        /// <param name="l"></param>
        /// <returns></returns>
        private string flowCLP(Location l)
        {         
            l.flow.constraint.Role = Constraint.RoleType.flow;
            l.invariant.constraint.Role = Constraint.RoleType.invariant;
            string body = new List<string>{ convert(l.invariant.constraint), convert(l.flow.constraint) }.ToCommaList();
            return ((body == "") ? "" : ":-") + body;
        }
        /// <summary>
        /// returns all variables structured after their automaton levels after their names with an option added suffix
        /// </summary>
        /// <param name="loc"></param>
        /// <param name="suffix"></param>
        /// <param name="list">variables, explicitly assigned different suffixes</param>
        /// <returns></returns>
        private string allvariablesString(Location loc, string suffix, List<string> list)
        {
            List<string> result = new List<string>();
            for (Location l = loc; l != null; l = l.Father)
                result.Add(ownvariablesString(l, suffix, list));
            return string.Format("[{0}]", result.ToCommaList());
        }
        /// <summary>
        /// returns the initial location for a given (not leaf) location
        /// </summary>
        /// <param name="l"></param>
        /// <returns></returns>
        private string initLocationString(Location l)
        {
            if (l is SimpleLocation)
                return "[]";
            if (l is ContainerLocation)
            {
                if (l is ComposedLocation)
                {
                    if ((l as ComposedLocation).initial == null)
                        throw new InvalidOperationException(string.Format("Composed location \"{0}\" has no initial location!", l.name));
                    return string.Format("[{0}]", (l as ComposedLocation).initial.name);
                }
                if (l is ConcurrentLocation)
                {
                    List<string> childnames = new List<string>((l as ConcurrentLocation).children().Count);
                    foreach (Location child in (l as ConcurrentLocation).children())
                        childnames.Add(child.name);
                    return string.Format("[{0}]", childnames.ToCommaList());
                }
                throw new InvalidOperationException("Unknown Container Location Type");
            }
            throw new InvalidOperationException("Unknown Location Type");
        }
        /// <summary>
        /// converts a concurrent location, by converting all its children.
        /// </summary>
        /// <param name="l"></param>
        /// <returns></returns>
        protected override List<string> convert(ConcurrentLocation l)
        {
            return convertContainerLocation(l);
        }
        /// <summary>
        /// converts a simple location, by converting its outgoing transitions.
        /// the epsilon transition for the superstate is created
        /// </summary>
        /// <param name="l"></param>
        /// <returns></returns>
        protected override List<string> convert(SimpleLocation l)
        {
            List<string> result = convertLocation(l);
            // simulating external events here
            // setting all other synclabs with the own uniform
            List<string> all = l.root().allEvents();
            List<string> involved = l.highestNonConcurrentAncestor().allEvents();
            List<string> difference = all.FindAll(delegate(string s) { return !involved.Contains(s); });
            if (difference.Count > 0)
            {
                List<string> cond = new List<string>();
                difference.ForEach(delegate(string s) { cond.Add(string.Format("Event2={0}", s)); });
                result.Add(string.Format("trans(T,{0},{1},{0},{2}):-{3}.",
                    l.name,
                    allvariablesString(l, "", null).Replace("Event", "Event1"),
                    allvariablesString(l, "", null).Replace("Event", "Event2"),
                    cond.ToSepList(";")));
            }
            return result;
        }
        private string guardCLP(Transition t, List<string> unchanged)
        {
            List<string> content = new List<string>();
            string guard;
            guard = convert(t.guard.constraint);
            foreach (string name in unchanged)
                guard = guard.replaceName(name + "1", name);
            content.Add(guard);
            content.Add(
                string.Format("({0})",
                (t.allEvents()).CopyModified(cx).ToSepList(";")));
            return string.Format(":-{0}", content.ToCommaList());
        }

        private static string cx(string s)
        {
            return "Event2 = " + s;
        }

        /// <summary>
        /// converts a transition by creating the trans method of the location.
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        protected override string convert(Transition t)
        {
            List<string> unchanged = t.unchangedVars();
            return string.Format("trans(T,{0},{1},{2},{3}){4}.",
                t.start.name,
                allvariablesString(t.start, "1", unchanged),
                t.end.name,
                allvariablesString(t.end, "2", unchanged),
                guardCLP(t, unchanged));
        }
        protected override List<string> prefix()
        {
            List<string> result = new List<string>();
            result.Add(":- lib(ic).");
            result.Add(":-discontiguous(init/5).");
            result.Add(":-discontiguous(flow/5).");
            result.Add(":-discontiguous(trans/5).");
            result.Add("");
            result.Add("%%%%%%%%%%%%%%%%%%%%%%%%%%");
            result.Add("");
            if (m_loc == null)
                throw new InvalidOperationException("No Root-Location");
            result.Add(string.Format("start({0}).", m_loc.name));
            result.Add("");
            return result;
        }
        protected override List<string> postfix()
        {
            return new List<string>
              {
				  "",
				  "%%%%%%%%%%%%%%%%%%%%%%%%%%",
				  "count(0,[]).",
				  "count(N,[_|T]):-N>0,M is N-1,count(M,T).",
				  "suffixx([_|T],T).",
				  "suffixx([_|T],Y):-suffixx(T,Y).",
				  "last(N,List,Last):-suffixx(List,Last),count(N,Last),!.",
				  "",
				  "complete(T,Rest,State,[State:Var|Complete]) :-" +
                  "\tinit(T,State,[Var|Rest],Init,_), maplist(complete(T,[Var|Rest]),Init,Complete).",
				  "discrete(T,Rest1,Rest2,[State1:Var1|_],[State2:Var2|Conf]) :-" +
                  "trans(T,State1,[Var1|Rest1],State2,[Var2|Rest2])," +
                  "complete(T,Rest2,State2,[State2:Var2|Conf]).",
				  "discrete(T,Rest1,Rest2,[Top:Var1|Sub],[Top:Var2|Tree]) :-" +
                  "Sub \\= [],\t" +
                  "maplist(discrete(T,[Var1|Rest1],[Var2|Rest2]),Sub,Tree).",
				  "continuous(T1,T2,Rest1,Rest2,[State:Var1|Sub],[State:Var2|Tree]) :-" +
                  "flow(T1,T2,State,[Var1|Rest1],[Var2|Rest2])," +
                  "maplist(continuous(T1,T2,[Var1|Rest1],[Var2|Rest2]),Sub,Tree).",
                  "iter(N,(T1,Conf1),(T2,Conf2),Path) :-" +
                  "N > 0," +
                  "\tM is N-1, iter(M,(T1,Conf1),(T2,Conf2),Path).",
                  "iter(N,(T1,Conf1),(T2,Conf2),Path) :-" +
                  "deep(N,none,(T1,Conf1),(T2,Conf2),Path).",
                  "deep(N,Last,(T1,Conf1),(T2,Conf2),[(T1,Conf1)|Path]) :-" +
                  "\tN > 0," +
                  "(" +
                  "\tLast \\= continuous," +
                  "\tcontinuous(T1,T,[],[],Conf1,Conf)," +
                  "T$>T1," +
                  "This = continuous" +
                  ";" +
                  "\tLast \\= discrete," +
                  "discrete(T1,[],[],Conf1,Conf)," +
                  "\tT = T1," +
                  "\tThis = discrete" +
                  ")," +
                  "\tM is N-1," +
                  "\tdeep(M,This,(T,Conf),(T2,Conf2),Path).",
				  "deep(0,_,(T,Conf),(T,Conf),[(T,Conf)]).",
				  "reach(N,Sit2,Path) :-" +
                  "start(State)," +
                  "\tcomplete(0,[],State,Conf1)," +
                  "\titer(N,(0,Conf1),Sit2,Path)."
              };
        }
    }
}
