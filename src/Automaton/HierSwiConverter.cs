/*
 * Translates a hierarchical hybrid automaton, rooted at the container location given to the
 * constructor, into SWI-Prolog source that uses the clpr and clpfd libraries. prefix emits
 * directives, the event domain, the start fact, the combination rule, the initial-state facts and
 * the init rules, all read from that root. The convert overloads emit one invariant clause per
 * location, recursing through the tree. postfix emits evolve clauses for transitions and for
 * event-driven stays, followed by fixed predicates that build state trees and drive runs. The root
 * is kept by the base class as m_loc and read by nearly every method here.
 */
using System;
using System.Collections.Generic;
using HybridAutomaton.StringExtentions;
using System.Linq;
using Automaton;
using Automaton.Extentions;

namespace HybridAutomaton.Automaton
{
    public class HierSwiConverter: SwiConverter
    {
        public HierSwiConverter(ContainerLocation l):base(l)
        {
            // The root is normalized here, so the tree that the later conversion methods walk is
            // the normalized one.
            l.normalize();
        }

        /// <summary>
        /// True for a simple location, and for a composed one whose whole subtree contains no
        /// concurrent location; any concurrent location yields false.
        /// </summary>
        private bool noChildIsConcurrent(Location l)
        {
            return l is SimpleLocation || (l is ComposedLocation && (l as ComposedLocation).children().TrueForAll(c => noChildIsConcurrent(c)));
        }

        public override bool isCompatible()
        {
            return true;
        }

        /// <summary>
        /// Emits invariant(Name,[pre vars],[post vars],T2,[params]), with the invariant and the
        /// flow constraint as its body. The roles are set first so that convert renders each
        /// constraint for its own purpose. The two parts are joined with commas, which is a Prolog
        /// conjunction. A non-empty body turns the fact into a rule with ":-"; otherwise the clause
        /// stays a fact.
        /// </summary>
        private string invariant(Location l)
        {
            l.flow.constraint.Role = Constraint.RoleType.flow;
            l.invariant.constraint.Role = Constraint.RoleType.invariant;
            List<string> conjunctives = new List<string>();
            conjunctives.Add(convert(l.invariant.constraint));
            conjunctives.Add(convert(l.flow.constraint));
            string inv = conjunctives.ToCommaList();
            if (inv.Length > 0)
            {
                inv = ":-" + inv;
            }
            return string.Format("invariant({0},{1},{2},T2,{3}){4}.", l.name, variablesString("1", null), variablesString("2", null), parameterString(), inv);
        }

        /// <summary>
        /// Writes a blank line and a header comment, then this location's invariant clause, then
        /// the clauses of every child in depth-first order.
        /// </summary>
        protected override List<string> convert(ComposedLocation l)
        {
            List<string> result = new List<string>();
            result.Add("");
            result.Add(string.Format("%%% Invariant and flow of composed location {0}", l.name));
            result.Add(invariant(l));
            foreach (Location lchild in l.children())
            {
                result.AddRange(convert(lchild));
            }
            return result;
        }
        /// <summary>
        /// Same output shape as the composed overload; every child of the concurrent location is
        /// converted in turn.
        /// </summary>
        protected override List<string> convert(ConcurrentLocation l)
        {
            List<string> result = new List<string>();
            result.Add("");
            result.Add(string.Format("%%% Invariant and flow of concurrent location {0}", l.name));
            result.Add(invariant(l));
            foreach (Location lchild in l.children())
            {
                result.AddRange(convert(lchild));
            }
            return result;
        }

        /// <summary>
        /// Emits one initial(Loc,[start children],[altnames]) fact per container in the subtree.
        /// altnames is the root's full alterername list, passed unchanged at every depth. A leaf
        /// gets initial(Name,[],_), and complete in postfix relies on that empty list to detect a
        /// leaf.
        /// </summary>
        private IEnumerable<string> initialStates(Location l, string altnames)
        {
            List<string> result = new List<string>();
            if (l is ContainerLocation)
            {
                if (l is ComposedLocation)
                {
                    // A composed location must name one initial child; the first one found without
                    // it aborts the whole output.
                    if ((l as ComposedLocation).initial == null)
                    {
                        throw new InvalidOperationException(string.Format("Location {0} has no initial location!", l.name));
                    }
                    result.Add(string.Format("initial({0},[{1}],[{2}]).", l.name, (l as ComposedLocation).initial.altername(), altnames));
                }
                else if (l is ConcurrentLocation)
                {
                    // A concurrent location starts in all of its children at once, so every
                    // child's altername is listed.
                    List<string> initials = new List<string>();
                    foreach (Location lchild in (l as ConcurrentLocation).children())
                    {
                        initials.Add(lchild.altername());
                    }
                    result.Add(string.Format("initial({0},[{1}],[{2}]).", l.name, initials.ToCommaList(), altnames));
                }
                else
                {
                    throw new InvalidOperationException("Unknown Container Location Type: " + l.GetType().ToString());
                }
                foreach (Location lchild in (l as ContainerLocation).children())
                {
                    result.AddRange(initialStates(lchild,altnames));
                }
            }
            else if (l is SimpleLocation)
            {
                result.Add(string.Format("initial({0},[],_).", l.name));
            }
            else
            {
                throw new InvalidOperationException("Unknown Location Type: " + l.GetType().ToString());
            }
            return result;
        }

        /// <summary>
        /// Parameters are the root's own variables whose names start with "Param", rendered as a
        /// Prolog list.
        /// </summary>
        private string parameterString()
        {
            return string.Format("[{0}]", m_loc.ownVariables.FindAll(s=>s.StartsWith("Param")).ToCommaList());
        }

        /// <summary>
        /// Renders the root's non-parameter variables as a Prolog list, adding the suffix to each
        /// name not found in list. For variables x, y and ParamA with suffix "1", this gives
        /// "[x1,y1]"; with list ["y"] it gives "[x1,y]".
        /// </summary>
        public string variablesString(string suffix, List<string> list)
        {
            return string.Format("[{0}]", m_loc.variables.FindAll(var => !var.StartsWith("Param")).CopyModified(s => s + ((list != null && list.Contains(s)) ? "" : suffix)).ToCommaList());
        }

        /// <summary>
        /// Collects the evolve clauses of l's outgoing transitions, then those of each descendant,
        /// depth first. The header is added only when something was produced.
        /// </summary>
        protected List<string> convertTransitions(Location l)
        {
            List<string> result = new List<string>();
            foreach (Transition t in l.outTransitions)
            {
                result.Add(convert(t));
            }
            if (l is ContainerLocation)
            {
                foreach (Location child in (l as ContainerLocation).children())
                {
                    result.AddRange(convertTransitions(child));
                }
            }
            if (result.Count > 0)
            {
                // Both inserts go to index 0, so the blank line inserted second ends up above the
                // header, and children's sections stay nested inside this one.
                result.Insert(0, "%%% transitions of location " + l.name);
                result.Insert(0, "");
            }
            return result;
        }

        /// <summary>
        /// Gathers the events used by transitions leaving l, its ancestors and, through composed
        /// locations, their descendants. Duplicates may occur; callers only test membership.
        /// </summary>
        protected List<string> relevantEvents(Location l)
        {
            List<Location> handled = new List<Location>();
            List<string> result = new List<string>();
            relevantEvents(l, result, handled);
            return result;
        }
        /// <summary>
        /// handled stops revisits. Climbing to the father makes it walk down its children again,
        /// which reaches l and its siblings; without the list the walk would loop forever.
        /// </summary>
        protected void relevantEvents(Location l, List<string> result, List<Location> handled)
        {
            if (l != null && !handled.Contains(l))
            {
                handled.Add(l);
                foreach (Transition t in l.outTransitions)
                {
                    result.AddRange(t.allEvents());
                }
                // The null check above ends the walk at the root.
                relevantEvents(l.Father, result, handled);
                // Only composed locations are descended into, so children of a concurrent location
                // are not reached this way.
                if (l is ComposedLocation)
                {
                    foreach (Location child in (l as ComposedLocation).children())
                    {
                        relevantEvents(child, result, handled);
                    }
                }
            }
        }

        /// <summary>
        /// For each leaf, emits evolve(L,L,Vars1,Vars2,Event,Parameters) for the root's events that
        /// no relevant transition uses, so such an event leaves the location in place. Containers
        /// only group their leaves' clauses under a header.
        /// </summary>
        protected List<string> convertContinuous(Location l)
        {
            List<string> result = new List<string>();
            if (l is ContainerLocation)
            {
                foreach(Location child in (l as ContainerLocation).children())
                {
                    result.AddRange(convertContinuous(child));
                }
                if (result.Count > 0)
                {
                    result.Insert(0, "%%% Continuous conditions of " + l.name);
                    result.Insert(0, "");
                }
            }
            else if (l is SimpleLocation)
            {
                List<string> relevant = relevantEvents(l);
                // Example: root events [a,b,c] with relevant [b] give continous [a,c]; translate
                // turns these into indices, and the guard becomes ":- Event in 0\/2".
                List<string> continous = m_loc.allEvents().FindAll(s => !relevant.Contains(s));
                string guard = translate(continous).ToSepList("\\/");
                if (guard.Length > 0)
                {
                    guard = ":- Event in " + guard;
                }
                // With no free event there is nothing to allow, so no stay clause is written for
                // this leaf.
                if (continous.Count != 0)
                    result.Add(string.Format("evolve({0},{0},{1},{2},Event,Parameters){3}.", l.name, variablesString("1", null), variablesString("2", null), guard));
            }
            else
            {
                throw new InvalidOperationException("Unknown Location Type " + l.GetType().ToString());
            }
            return result;
        }

        /// <summary>
        /// Emits evolve(Start,End,Vars1,Vars2,Event,Params) guarded by the transition's events and
        /// its guard constraint.
        /// </summary>
        protected override string convert(Transition t)
        {
            string newGlobalVars = variablesString("2", null);
            (m_loc as ContainerLocation).unchangedVars(t).ForEach(s => newGlobalVars = newGlobalVars.replaceName(s + "2", s + "1"));
            string cond = convert(t.guard.constraint);
            cond = (cond == "") ? "" : "," + cond;
            return string.Format("evolve({0},{1},{2},{3},Event,{4}):-Event in {5}{6}.",
                                     t.start.name, t.end.name, variablesString("1", null),
                                     newGlobalVars, parameterString(), 
                                     translate(t.allEvents()).ToSepList("\\/"),
                                     cond);
        }

        /// <summary>
        /// Maps event names to their positions in the root's event list, which keeps the numbers
        /// within the 0..N-1 domain declared by event/1 in prefix. Names not found are dropped.
        /// Example: root events [a,b,c] and input [c,a] give ["2","0"].
        /// </summary>
        private List<string> translate(List<string> events)
        {
            List<string> result = new List<string>();
            int index;
            foreach (string token in events)
            {
                List<string> evs = m_loc.root().allEvents();
                if ((index = evs.FindIndex(s => s == token)) >= 0)
                {
                    result.Add(index.ToString());
                }
            }
            return result;
        }

        /// <summary>
        /// A leaf contributes only its invariant clause, with no header line.
        /// </summary>
        protected override List<string> convert(SimpleLocation l)
        {
            List<string> result = new List<string>();
            result.Add(invariant(l));
            return result;

        }

        /// <summary>
        /// Emits init(Name,[vars],[params]) for each container location in the subtree, using
        /// unsuffixed variable names; leaves get no init clause. The role is set before convert, as
        /// in invariant.
        /// </summary>
        private List<string> initialConditions(Location l)
        {
            List<string> result = new List<string>();
            if (l is ContainerLocation)
            {
                l.init.constraint.Role = Constraint.RoleType.init;
                string init = convert(l.init.constraint);
                if (init != "")
                {
                    init = ":-" + init;
                }
                result.Add(string.Format("init({0},{1},{2}){3}.", l.name, variablesString("", null), parameterString(), init));
                foreach (Location child in (l as ContainerLocation).children())
                {
                    result.AddRange(initialConditions(child));
                }
            }
            return result;
        }

        protected override List<string> prefix()
        {
            List<string> result = new List<string>();
            // test/2 is declared dynamic so that drive_on's call to test/2 fails, rather than
            // raising an error, when no test clauses exist.
            result.Add(":- style_check(-singleton).");
            result.Add(":- use_module(library(clpr)).");
            result.Add(":- use_module(library(clpfd)).");
            result.Add(":- dynamic(test/2).");
            // Events are encoded as the integers 0 to count-1, matching the indices produced by
            // translate.
            result.Add(string.Format("event(E):-E in 0..{0}.", m_loc.allEvents().Count - 1));
            result.Add("");
            result.Add("%%% starting state");
            result.Add(string.Format("start({0}).", m_loc.name));
            result.Add("");
            result.Add("%%% Combinations");
            result.Add(combinations());
            result.Add("");
            result.Add("%%% initial states");
            result.AddRange(initialStates(m_loc, m_loc.getAllAlternames().ToCommaList()));
            result.Add("");
            result.Add("%%% init conditions");
            result.AddRange(initialConditions(m_loc));
            return result;
        }

        /// <summary>
        /// Builds combination([A1,...]) with one parenthesised disjunction per altername. Each list
        /// of alternatives is read by index alongside the alternames. Example: alternames [A,B]
        /// with alternatives [[p,q],[r]] give "combination([A,B]):-(A=p;A=q),(B=r)." With no
        /// alternames the result is the fact "combination([])."
        /// </summary>
        protected string combinations()
        {
            List<List<string>> allAlternatives = m_loc.getAllAlternatives();
            List<string> allAlternames = m_loc.getAllAlternames();
            List<string> conjunctives = new List<string>();
            for (int i = 0; i < allAlternames.Count; i++)
            {
                List<string> disjunctives = new List<string>();
                foreach (string s in allAlternatives[i])
                {
                    disjunctives.Add(string.Format("{0}={1}", allAlternames[i], s));
                }
                conjunctives.Add(disjunctives.ToSepList(";"));
            }
            conjunctives = conjunctives.CopyModified(s => string.Format("({0})", s)) as List<string>;
            string condition = conjunctives.ToCommaList();
            if (condition.Length > 0)
            {
                condition = ":-" + condition;
            }
            return string.Format("combination([{0}]){1}.", allAlternames.ToCommaList(), condition);
        }

        /// <summary>
        /// Writes transition clauses before stay clauses, then the fixed run-time predicates that
        /// all generated clauses plug into.
        /// </summary>
        protected override List<string> postfix()
        {
            List<string> result = new List<string>();
            result.Add("%%% evolve");
            result.AddRange(convertTransitions(m_loc));
            result.AddRange(convertContinuous(m_loc));
            result.Add("");
            result.Add("%%% runmodel");
            // A run picks a combination, expands the start location into a state tree with
            // complete, applies the invariants at some Time>=0, and then drives.
            result.Add("runmodel(Output_,Params,Combinations):-");
            result.Add("    combination(Combinations),");
            result.Add("    start(System),complete(System,States,Vars,Params,Combinations),");
            result.Add("    {Time>=0},invariant_tree(States,Vars,VarsInvariant,Time,Params),");
            result.Add("    drive(States,VarsInvariant,Output_,[(States,VarsInvariant)],Params,Combinations).");
            result.Add("runmodel(Output,Parameters):-runmodel(Output,Parameters,_).");
            // The one-argument form passes a two-element parameter list of fresh variables.
            result.Add("runmodel(Output):-runmodel(Output,[ParamW,ParamA]).");
            result.Add("");
            result.Add("%%% invariant_tree");
            result.Add("invariant_tree([],_,_,_,_).");
            // State trees are a list, a bare location, or a (Loc,Children) pair; the invariant of
            // every location in the tree is applied to the same variables.
            result.Add("invariant_tree([Node|Rest],G1,G2,Time,Parameters):-invariant_tree(Node,G1,G2,Time,Parameters),invariant_tree(Rest,G1,G2,Time,Parameters).");
            result.Add("invariant_tree(Loc,G1,G2,Time,Parameters):-invariant(Loc,G1,G2,Time,Parameters).");
            result.Add("invariant_tree((Loc,Children),G1,G2,Time,Parameters):-invariant(Loc,G1,G2,Time,Parameters),invariant_tree(Children,G1,G2,Time,Parameters).");
            result.Add("");
            result.Add("%%% complete");
            result.Add("complete([],[],_,_,_).");
            result.Add("complete([A|Rest],[AComplete|RestComplete],Var,Parameters,Combinations):-complete(A,AComplete,Var,Parameters,Combinations),complete(Rest,RestComplete,Var,Parameters,Combinations).");
            // A location whose initial fact has an empty list is a leaf. Any other location
            // becomes (A,Tree), expanded from its initial children after init constraints are
            // imposed.
            result.Add("complete(A,A,_,_,_):-initial(A,[],_).");
            result.Add("complete(A,(A,AComplete),Var,Parameters,Combinations):-initial(A,AInitial,Combinations),init(A,Var,Parameters),complete(AInitial,AComplete,Var,Parameters,Combinations).");
            result.Add("");
            result.Add("%%% evolveList");
            result.Add("evolve_tree([],[],_,_,_,_,_).");
            result.Add("evolve_tree([Tree1|Rest1],[Tree2|Rest2],Var,VarNew,Event,Parameters,Combinations):-");
            result.Add("    evolve_tree(Tree1,Tree2,Var,VarNew,Event,Parameters,Combinations),");
            result.Add("    evolve_tree(Rest1,Rest2,Var,VarNew,Event,Parameters,Combinations).");
            // A jump can replace a whole node, replace the root of a (Root,_) pair and drop its
            // old children, or keep the root and evolve inside its children. Any resulting
            // location is re-expanded with complete.
            result.Add("evolve_tree(Root1,Tree2,Var,VarNew,Event,Parameters,Combinations):-");
            result.Add("    evolve(Root1,Root2,Var,VarNew,Event,Parameters),");
            result.Add("    complete(Root2,Tree2,VarNew,Parameters,Combinations).");
            result.Add("evolve_tree((Root1,_),Tree2,Var,VarNew,Event,Parameters,Combinations):-");
            result.Add("    evolve(Root1,Root2,Var,VarNew,Event,Parameters),");
            result.Add("    complete(Root2,Tree2,VarNew,Parameters,Combinations).");
            result.Add("evolve_tree((Root,Children1),(Root,Children2),Var,VarNew,Event,Parameters,Combinations):-");
            result.Add("    evolve_tree(Children1,Children2,Var,VarNew,Event,Parameters,Combinations).");
            result.Add("");
            result.Add("%%% driver");
            // Each step chooses an event, evolves and constrains the tree, and rejects a state
            // already in History, which prevents cycles. Output records each pre-jump state and
            // its event.
            result.Add("drive(States,VarPreJump,[(States,VarPreJump,Event)|Future],History,Parameters,Combinations):-");
            result.Add("    {Time>=0},event(Event),");
            result.Add("    evolve_tree(States,NextStates,VarPreJump,VarPostJump,Event,Parameters,Combinations),");
            result.Add("    invariant_tree(NextStates,VarPostJump,VarPostJumpInvariant,Time,Parameters),");
            result.Add("    \\+member((NextStates,VarPostJumpInvariant),History),");
            result.Add("    drive_on(NextStates,VarPostJumpInvariant,Future,[(NextStates,VarPostJumpInvariant)|History],Parameters,Combinations).");
            result.Add("");
            // The run ends once Output is fully consumed and test/2 accepts the last state; the
            // cut keeps drive_on from also trying to drive further.
            result.Add("drive_on(NextStates,VarPostJumpInvariant,[],_,_,_):-");
            result.Add("    test(NextStates,VarPostJumpInvariant),!.");
            result.Add("drive_on(NextStates,VarPostJumpInvariant,Future,History,Parameters,Combinations):-\t");
            result.Add("    drive(NextStates,VarPostJumpInvariant,Future,History,Parameters,Combinations).");
            result.Add("");
            result.Add("%%% Helper predicates");
            result.Add("dumper(Vars,Syms,Cons):-dumper(Vars,Syms,[],[],Cons).");
            result.Add("dumper([],[],Vars,Syms,Cons):-dump(Vars,Syms,Cons).");
            // Unbound values are passed to dump/3 together with their symbols; bound ones become
            // Symbol=Value atoms in Cons.
            result.Add("dumper([VarHead|VarTail],[SymHead|SymTail],Vars,VarSyms,Cons):-var(VarHead),dumper(VarTail,SymTail,[VarHead|Vars],[SymHead|VarSyms],Cons),!.");
            result.Add("dumper([VarHead|VarTail],[SymHead|SymTail],Vars,VarSyms,[Con|Cons]):-format(atom(Con),'~w=~w',[SymHead,VarHead]),dumper(VarTail,SymTail,Vars,VarSyms,Cons).");
            return result;
        }

    }
}
