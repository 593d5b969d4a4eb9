/*
 * Generates a constraint Prolog program that simulates the hierarchical hybrid automaton rooted at
 * m_loc. prefix emits library loads, an event domain with the extra value none_, father/2 facts,
 * one combination/1 clause, and the initial/3 and init/3 clauses. The convert overloads emit
 * invariant clauses for a location and then for its children. postfix emits evolve/8 clauses for
 * transitions and for ignored events, then runmodel and fixed driver and analysis predicates. Each
 * constraint gets its role set just before conversion, because the conversion picks its output
 * pattern from the role. All variable and parameter lists come from m_loc, so every generated
 * predicate shares one argument order.
 */
using System;
using System.Collections.Generic;
using HybridAutomaton.StringExtentions;
using Automaton.Extentions;

namespace HybridAutomaton.Automaton
{
    /// <summary>
    /// this is a SWI Prolog converter which checks for unsat constraints
    /// at run-time. This approach ignores the supplied intervals
    /// </summary>
    public class SemiHierClpConverter : ClpConverter
    {
        public SemiHierClpConverter(ContainerLocation l)
            : base(l)
        {

        }

        private bool noChildIsConcurrent(Location l)
        {
            return l is SimpleLocation || (l is ComposedLocation && (l as ComposedLocation).children().TrueForAll(c => noChildIsConcurrent(c)));
        }

        public override bool isCompatible()
        {
            return true;
        }

        /// <summary>
        /// Builds invariant(Name,[X1,...],[X2,...],T2,[Params]):-T1$=0,Inv,Flow. For variables X
        /// and Y and parameter ParamK the head reads invariant(loc,[X1,Y1],[X2,Y2],T2,[ParamK]).
        /// invariantAll/5 in postfix calls it for a state and each of its ancestors with the same
        /// lists.
        /// </summary>
        private string invariant(Location l)
        {
            // Roles are set before conversion because SimpleConstraint and ParamConstraint pick
            // their output pattern from the role. The flow is emitted with the rate pattern so
            // that a rate is multiplied by T2.
            l.flow.constraint.Role = Constraint.RoleType.flow;
            l.invariant.constraint.Role = Constraint.RoleType.invariant;
            var cl = new List<string>();
            cl.Add("T1$=0");
            cl.Add(convert(l.invariant.constraint));
            cl.Add(convert(l.flow.constraint));
            return string.Format("invariant({0},{1},{2},T2,{3}):-{4}.", l.name, variablesString("1"), variablesString("2"), parameterString(), cl.ToCommaList());
        }

        /// <summary>
        /// Emits a blank line, a heading and this location's invariant clause, then the clauses of
        /// each child in turn, so every subtree's clauses follow its root's.
        /// </summary>
        protected override List<string> convert(ComposedLocation l)
        {
            var result = new List<string>();
            result.Add("");
            result.Add(string.Format("%%% Invariant and flow of composed location {0}", l.name));
            result.Add(invariant(l));
            foreach (var c in l.children())
            {
                result.AddRange(this.convert(c));
            }
            return result;
        }

        protected override List<string> convert(ConcurrentLocation l)
        {
            var result = new List<string>();
            result.Add("");
            result.Add(string.Format("%%% Invariant and flow of concurrent location {0}", l.name));
            result.Add(invariant(l));
            foreach (var c in l.children())
            {
                result.AddRange(this.convert(c));
            }
            return result;
        }
        /// <summary>
        /// Emits initial(Name,Children,Combinations) facts for l and its whole subtree. A composed
        /// location names its one initial child, a concurrent one names every child, and a simple
        /// location gets an empty list with an anonymous third argument. Every container fact
        /// carries the same altnames list that combination/1 receives, so complete/5 can unify it
        /// with the Combinations chosen at run start.
        /// </summary>
        private IEnumerable<string> initialStates(Location l, string altnames)
        {
            var result = new List<string>();
            if (l is ContainerLocation)
            {
                if (l is ComposedLocation)
                {
                    if ((l as ComposedLocation).initial == null)
                    {
                        throw new InvalidOperationException(string.Format("Location {0} has no initial location!", l.name));
                    }
                    result.Add(string.Format("initial({0},[{1}],[{2}]).", l.name, (l as ComposedLocation).initial.altername(), altnames));
                }
                else if (l is ConcurrentLocation)
                {
                    var statenames = new List<string>();
                    foreach (var state in (l as ConcurrentLocation).children())
                    {
                        statenames.Add(state.altername());
                    }
                    result.Add(string.Format("initial({0},[{1}],[{2}]).", l.name, statenames.ToCommaList(), altnames));
                }
                else
                {
                    throw new InvalidOperationException("Unknown Container Location Type: " + l.GetType().ToString());
                }

                foreach (var c in (l as ContainerLocation).children())
                {
                    result.AddRange(initialStates(c, altnames));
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
        /// Emits father(Parent,Child) for each edge below l, depth-first. The root gets no father
        /// fact, which is where invariantAll/5 and ancestor/2 stop climbing.
        /// </summary>
        private IEnumerable<string> stateHierarchy(ContainerLocation l)
        {
            var result = new List<string>();
            foreach (var c in l.children())
            {
                result.Add(string.Format("father({0},{1}).", l.name, c.name));
                if (c is ContainerLocation)
                {
                    result.AddRange(stateHierarchy(c as ContainerLocation));
                }
            }
            return result;
        }

        public string runmodel()
        {
            var statements = new List<string>();
            statements.Add(convert(m_loc.init.constraint));
            
            // runmodel/3 picks alternatives with combination/1, expands the root into its starting
            // leaf states with complete/5 while applying init/3 to the bare start variables, and
            // passes them to drive/6 with an empty history. runmodel/2 hides the combination, and
            // runmodel/1 turns the parameter names into fresh variables. For root r, variables X,
            // Y and parameter ParamK the first clause begins
            // runmodel(Output_,[ParamK],Combinations):-combination(Combinations),complete([r],Start,[X,Y],[ParamK],Combinations),...
            return string.Format("runmodel(Output_,{0},Combinations):-combination(Combinations),complete([{1}],Start,{2},{0},Combinations),drive(Start,{2},Output_,[],{0},Combinations). runmodel(Output,Parameters):-runmodel(Output,Parameters,_). runmodel(Output):-runmodel(Output,{0}).", parameterString(), m_loc.name, variablesString(""));
        }

        private string parameterString()
        {
            return string.Format("[{0}]", m_loc.ownVariables.FindAll(s => s.StartsWith("Param")).ToCommaList());
        }

        /// <summary>
        /// Lists the root's non-parameter variables, adding suffix to each name unless list
        /// contains it. Variables [X,Y,ParamK] with suffix "2" and list [Y] give "[X2,Y]".
        /// </summary>
        public string variablesString(string suffix, List<string> list = null)
        {
            return string.Format("[{0}]", m_loc.variables.FindAll(var => !var.StartsWith("Param")).CopyModified(s => s+(list!=null && list.Contains(s) ? "" :suffix)).ToCommaList());
        }

        /// <summary>
        /// Collects the clauses of l's outgoing transitions and then those of its descendants. A
        /// heading is inserted whenever anything was collected, so a location without transitions
        /// still gets one when a descendant has some. The two inserts at index 0 put the blank line
        /// before the heading.
        /// </summary>
        protected List<string> convertTransitions(Location l)
        {
            var result = new List<string>();
            foreach (var t in l.outTransitions)
            {
                result.Add(convert(t));
            }

            if (l is ContainerLocation)
            {
                foreach (var c in (l as ContainerLocation).children())
                {
                    result.AddRange(convertTransitions(c));
                }
            }

            if (result.Count > 0)
            {
                result.Insert(0, "%%% transitions of location " + l.name);
                result.Insert(0, "");
            }

            return result;
        }

        /// <summary>
        /// Gathers events, possibly duplicated, from the outgoing transitions of l, of each
        /// ancestor reached through Father, and of every child subtree of each composed location
        /// visited. Children of a concurrent location are not entered from above. handled stops the
        /// walk from bouncing between a child and its father.
        /// </summary>
        protected List<string> relevantEvents(Location l)
        {
            var handled = new List<Location>();
            var result = new List<string>();
            this.relevantEvents(l, result, handled);
            return result;
        }

        protected void relevantEvents(Location l, List<string> result, List<Location> handled)
        {
            if (l != null && !handled.Contains(l))
            {
                handled.Add(l);
                foreach (var t in l.outTransitions)
                {
                    result.AddRange(t.allEvents());
                }

                relevantEvents(l.Father, result, handled);

                if (l is ComposedLocation)
                {
                    foreach (var c in (l as ComposedLocation).children())
                    {
                        this.relevantEvents(c, result, handled);
                    }
                }
            }
        }

        /// <summary>
        /// Gives each simple location an evolve clause that stays put for every automaton event not
        /// relevant to it. The body only restricts Event and checks no invariant. With all events
        /// [a,b,c] and relevant [a], leaf s gets
        /// evolve(s,s,[X0],[X1],[X2],Tn,Event,Parameters):-Event&amp;::[b,c]. When every event is
        /// relevant, no clause is emitted.
        /// </summary>
        protected List<string> convertContinuous(Location l)
        {
            var result = new List<string>();

            if (l is ContainerLocation)
            {
                foreach (var c in (l as ContainerLocation).children())
                {
                    result.AddRange(convertContinuous(c));
                }
                if (result.Count > 0)
                {
                    result.Insert(0, "%%% Continuous conditions of " + l.name);
                    result.Insert(0, "");
                }
            }
            else if (l is SimpleLocation)
            {
                var relevant = this.relevantEvents(l);
                var irrelevantEvents = m_loc.allEvents().FindAll(s => !relevant.Contains(s));
                if (irrelevantEvents.Count != 0)
                {
                    result.Add(string.Format("evolve({0},{0},{1},{2},{3},Tn,Event,Parameters):-Event&::[{4}].", l.name, variablesString("0"), variablesString("1"), variablesString("2"), irrelevantEvents.ToCommaList()));
                }
            }
            else
            {
                throw new InvalidOperationException("Unknown Location Type " + l.GetType().ToString());
            }
            return result;
        }

        protected override string convert(Transition t)
        {
            // The post-jump names of variables that the transition leaves unchanged are replaced
            // by their pre-jump names, so old and new values share one Prolog variable. With [X,Y]
            // and Y unchanged, "[X2,Y2]" becomes "[X2,Y1]".
            var newGlobalVars = variablesString("2");
            (m_loc as ContainerLocation).unchangedVars(t).ForEach(s=>{newGlobalVars = newGlobalVars.replaceName(s + "2", s + "1");});

            var guard = convert(t.guard.constraint);
            guard = (guard == "" ? "" : ","+guard);

            return string.Format("evolve({0},{1},{2},{3},{4},Tn,Event,{5}):-Event&::[{6}]{7}.", t.start.name, t.end.name, variablesString("0"), variablesString("1"), newGlobalVars, parameterString(), t.allEvents().ToCommaList(),guard);
        }

        protected override List<string> convert(SimpleLocation l)
        {
            return new List<string>() { invariant(l) };
        }

        /// <summary>
        /// Emits init(Name,[X,...],[Params]) for l and every container below it. The converted init
        /// constraint becomes the body, and the clause is a plain fact when that constraint
        /// converts to an empty string. Simple locations yield nothing, which matches complete/5
        /// calling init/3 only where initial/3 lists children.
        /// </summary>
        private List<string> initialConditions(Location l)
        {
            var result = new List<string>();

            if (l is ContainerLocation)
            {
                l.init.constraint.Role = Constraint.RoleType.init;
                var initcon = convert(l.init.constraint);
                if (initcon != "")
                {
                    initcon = ":-" + initcon;
                }

                result.Add(string.Format("init({0},{1},{2}){3}.", l.name, variablesString(""), parameterString(), initcon));

                foreach (var c in (l as ContainerLocation).children())
                {
                    result.AddRange(initialConditions(c));
                }
            }
                        
            return result;
        }

        /// <summary>
        /// none_ is added to the domain because postfix uses it for a step that only lets time
        /// pass, and test/8 ends a run on it.
        /// </summary>
        protected override List<string> prefix()
        {
            var result = new List<string>();

            result.Add(":- lib(ic).");
            result.Add(":- lib(ic_symbolic).");
            var domain = new List<string>(m_loc.allEvents());
            domain.Add("none_");
            result.Add(":- local domain(events(" + domain.ToCommaList() + ")).");

            result.Add("");
            result.Add("%%% state hierarchy");
            result.AddRange(stateHierarchy(m_loc as ContainerLocation));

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
        /// Builds one bracketed disjunction per alternative name, covering the states in alts at
        /// the same index. With names [A1,A2] and alternatives [[p,q],[r]] the result is
        /// combination([A1,A2]):-(A1=p;A1=q),(A2=r). With no names, the fact combination([]).
        /// remains. alts needs at least as many entries as names, or indexing throws.
        /// </summary>
        protected string combinations()
        {
            var alts = m_loc.getAllAlternatives();
            var names = m_loc.getAllAlternames();

            var list = new List<string>();

            for (int i = 0; i < names.Count; i++)
            {
                List<string> intermediateList = new List<string>();
                foreach (var state in alts[i])
                {
                    intermediateList.Add(string.Format("{0}={1}", names[i], state));
                }
                list.Add(intermediateList.ToSepList(";"));
            }

            list = list.CopyModified(s=>string.Format("({0})",s)) as List<string>;

            var comb = list.ToCommaList();
            if (comb.Length > 0)
            {
                comb = ":-" + comb;
            }

            return string.Format("combination([{0}]){1}.",names.ToCommaList(),comb);
        }

        protected override List<string> postfix()
        {
            var result = new List<string>();

            result.Add("");
            result.Add("%%% evolve");
            // A time-elapse step keeps location A on event none_, makes the new values equal the
            // end values G1, and requires the invariants of A and all its ancestors over duration
            // Tn.
            result.Add("evolve(A,A,G0,G1,G1,Tn,none_,Parameters):-invariantAll(A,G0,G1,Tn,Parameters).");

            result.AddRange(convertTransitions(m_loc));
            result.AddRange(convertContinuous(m_loc));
            

            result.Add("");
            result.Add("%%% runmodel");
            result.Add(runmodel());

            result.Add("");
            result.Add("%%% invariantAll");
            // invariantAll checks State and then climbs father/2. The cut commits to the first
            // father, and the second clause handles the root.
            result.Add("invariantAll(State,G1,G2,Time,Parameters):-father(Father,State),!,invariant(State,G1,G2,Time,Parameters),invariantAll(Father,G1,G2,Time,Parameters).");
            result.Add("invariantAll(State,G1,G2,Time,Parameters):-invariant(State,G1,G2,Time,Parameters).");
            result.Add("invariantSet([],_,_,_,_).");
            result.Add("invariantSet([S|Rest],G1,G2,Time,Parameters):-invariantAll(S,G1,G2,Time,Parameters),invariantSet(Rest,G1,G2,Time,Parameters).");

            result.Add("");
            result.Add("%%% complete");
            // complete turns states into leaf states. A state with an empty initial list is kept.
            // A container applies init/3 and is replaced by the completion of its initial
            // children, and the results are appended in order.
            result.Add("complete([],[],_,_,_).");
            result.Add("complete([A|Rest],[A|RestComplete],Var,Parameter,Combinations):-initial(A,[],_),complete(Rest,RestComplete,Var,Parameter,Combinations).");
            result.Add("complete([A1|Rest],Result,Var,Parameter,Combinations):-initial(A1,[A2|Rest2],Combinations),init(A1,Var,Parameter),complete([A2|Rest2],AComplete,Var,Parameter,Combinations),complete(Rest,RestComplete,Var,Parameter,Combinations),append(AComplete,RestComplete,Result).");

            result.Add("");
            result.Add("%%% ancestor");
            result.Add("ancestor(A,S):-father(A,C),ancestor(C,S).");
            result.Add("ancestor(S,S).");
            result.Add("ancestorOfAll(A,[D]):-ancestor(A,D).");
            result.Add("ancestorOfAll(A,[D|Rest]):-ancestor(A,D),ancestorOfAll(A,Rest).");
            result.Add("ancestorOfNone(_,[]).");
            result.Add("ancestorOfNone(A,[D|Rest]):- \\+ ancestor(A,D),ancestorOfNone(A,Rest).");

           
            result.Add("");
            result.Add("%%% evolveList");
            // evolveList steps all leaves with one shared Event and Time. It picks an evolve
            // clause from F1 to F2 and splits off a non-empty front segment that lies wholly under
            // F1, with no later leaf under F1. It checks that segment's invariants, replaces it
            // with the completion of F2, and recurses on the rest.
            result.Add("evolveList([],[],_,_,_,_,_,_,_).");
            result.Add("evolveList(List1,List2,StartG,G,Gnew,Time,Event,Parameters,Combinations):-");
            result.Add("    evolve(F1,F2,StartG,G,Gnew,Time,Event,Parameters),");
            result.Add("    append(Pre1,Rest1,List1),ancestorOfAll(F1,Pre1),ancestorOfNone(F1,Rest1),");
            result.Add("    invariantSet(Pre1,StartG,G,Time,Parameters),");
            result.Add("    complete([F2],Pre2,Gnew,Parameters,Combinations),");
            result.Add("    evolveList(Rest1,Rest2,StartG,G,Gnew,Time,Event,Parameters,Combinations),append(Pre2,Rest2,List2).");

            result.Add("");
            result.Add("%%% driver");
            // Each iteration of drive records one step (States,GState,G,Time,Event) with a domain
            // event and a non-negative duration. test/8 then ends on none_, closes with loop when
            // the step is already in history B, or continues with A added to the history.
            result.Add("drive(States,StartG,[A|L],B,Parameters,Combinations):-");
            result.Add("    Event&::events,");
            result.Add("    Time$>=0,");
            result.Add("    A=(States,GState,G,Time,Event),");
            result.Add("    evolveList(States,NextStates,StartG,G,Gnew,Time,Event,Parameters,Combinations),");
            result.Add("    intervalUnionSet(GState,StartG,G),");
            result.Add("    test(Event,L,A,B,NextStates,Gnew,Parameters,Combinations).");
            result.Add("test(none_,[],_,_,_,_,_,_):-!.");
            result.Add("test(_,[loop],A,B,_,_,_,_):-member(A,B),!.");
            result.Add("test(_,L,A,B,NextStates,Gnew,Parameters,Combinations):-");
            result.Add("    drive(NextStates,Gnew,L,[A|B],Parameters,Combinations).");

            result.Add("");
            result.Add("findloop(Loop,Parameters):-runmodel(Loop,Parameters),append(_,[loop],Loop).");

            result.Add("");
            result.Add("%%% finds a Loop and its Prefix in a Run");
            // loop splits a run into Prefix and Loop. Loop starts at an earlier step whose states,
            // interval values and globals match the step just before the loop marker.
            result.Add("loop(Prefix,Loop,Run):-append(Prefix,ExtendedLoop,Run),append(Loop,[(States,GState,Global,_,_),loop],ExtendedLoop),Loop=[(States,GState,Global,_,_)|_].");

            result.Add("");
            result.Add("%%% the time needed to take all transitions in a Run :-runlength(T,Run)");
            result.Add("runLength(0,[]).");
            result.Add("runLength(T,[(_,_,_,Tthis,_)|Tail]):-runLength(Ttail,Tail),T$=Tthis+Ttail.");

            result.Add("");
            result.Add("%%% the gobal time of the occurrence of State in Run");
            // For a state inside the loop, the time is the prefix length, plus the steps before it
            // in the loop, plus some ThisTime within its own duration. A state in the prefix is
            // measured from the run start.
            result.Add("firstTime(Time,State,Run):-loop(Prefix,Loop,Run),member(State,Loop),runLength(PrefixTime,Prefix),append(RunToGo,[State|_],Loop),runLength(TimeToGo,RunToGo),ThisTime$>=0,State=(_,_,_,Ttmp,_),ThisTime$=<Ttmp,Time$=PrefixTime+TimeToGo+ThisTime.");
            result.Add("firstTime(Time,State,Run):-loop(Prefix,_,Run),member(State,Prefix),append(RunToGo,[State|_],Prefix),runLength(TimeToGo,RunToGo),ThisTime$>=0,State=(_,_,_,Ttmp,_),ThisTime$=<Ttmp,Time$=TimeToGo+ThisTime.");
            

            result.Add("");
            result.Add("%%% the runlength of of the loop");
            result.Add("periode(Periode,Run):-loop(_,Loop,Run),runLength(Periode,Loop).");

            result.Add("");
            result.Add("%%% globalTime(Globaltime,State,Run,N) the Globaltime of a State in Run in the Nth loop interation");
            result.Add("globalTime(Time,State,Run,0):-loop(Prefix,_,Run),member(State,Prefix),firstTime(Time,State,Run).");
            result.Add("globalTime(Time,State,Run,Number):-Number#>=0,loop(_,Loop,Run),member(State,Loop),firstTime(FirstTime,State,Run),periode(Periode,Run),Step$=Number*Periode,Step$>=0,Time$=FirstTime+Step.");

            result.Add("");
            result.Add("%%% the Run without extra information about the loop");
            result.Add("cleanrun(Cleanrun,Run):-append(Cleanrun,[_,loop],Run).");
            
            result.Add("");
            result.Add("%%% statesAtGlobalTime(State,Globaltime,N):- State is reachable at Globaltime during the Nth loop interation");
            result.Add("statesAtGlobalTime(State,Time,Number):-runmodel(Q),cleanrun(Clean,Q),member(State,Clean),globalTime(Time,State,Q,Number).");
            
            result.Add("");
            result.Add("%%% Time between two Events");
            result.Add("timeBetweenEvents(Length,Event1,Event2):-runmodel(Q),member(S1,Q),member(S2,Q),S1=(SS1,_,_,_,Event1),S2=(SS2,_,_,_,Event2),((sublist([_|Rel],Q,S1,S2),runLength(Length,Rel));(\\+ sublist([_|Rel],Q,S1,S2),loop(_,Loop,Q),replace(NewRun,Q,[A,loop],Loop),sublist([_|Rel],NewRun,S1,S2),runLength(Length,Rel))).");

            result.Add("");
            result.Add("%%% Helper predicates");
            result.Add("intervalUnionSet([Union|Rest],[Element1|List1],[Element2|List2]):-intervalUnion(Union,Element1,Element2),intervalUnionSet(Rest,List1,List2).");
            result.Add("intervalUnionSet([],[],[]).");
            // Union lies between the smaller lower bound and the larger upper bound of A and B, so
            // it also covers any gap between the two ranges.
            result.Add("intervalUnion(Union,A,B):-get_bounds(A,AL,AH),get_bounds(B,BL,BH),minlist([AL,BL],Min),maxlist([AH,BH],Max),Union$=<Max,Union$>=Min.");
            result.Add("sublist(Sub,List,First,Last):-append(Prefix,[First|Rest],List),append(Middle,[Last|Postfix],Rest),append([First|Middle],[Last],Sub).");
            result.Add("replace(NewList,List,OldSub,NewSub):-append(Prefix,Rest,List),append(OldSub,Postfix,Rest),append(NewSub,Postfix,Newrest),append(Prefix,Newrest,NewList).");
            result.Add("deadend((States,Time),Parameter):-runmodel(A,Parameter),append(Begin,[State],A),State=(States,_,_,Time,_),runmodel(B,Parameter),append(Loop,[loop],B),findLoopMaxTime(States,Begin,Loop,Time,Parameter).");
            result.Add("findLoopMaxTime(States,Begin,Loop,Time,Parameter):-append(Begin,[(States,_,_,TimeLoop,_)|_],Loop),!,get_max(TimeLoop,MaxTime),runmodel(B,Parameter),append(Loop2,[loop],B),append(Begin,[(States,_,_,TimeLoop2,_)|_],Loop2),get_max(TimeLoop2,MaxTime2),\\+ MaxTime2$>MaxTime,Time$>MaxTime.");
            result.Add("findLoopMaxTime(_,_,_,_,_).");
            result.Add("filterRunForEvent([],[],_).");
            // The cut after a match stops the skipping clause from dropping that step on
            // backtracking.
            result.Add("filterRunForEvent([(S,V,VT,T,Event)|Restoutput],[(S,V,VT,T,Event)|Restinput],Event):-filterRunForEvent(Restoutput,Restinput,Event),!.");
            result.Add("filterRunForEvent(Restoutput,[_|Restinput],Event):-filterRunForEvent(Restoutput,Restinput,Event).");
            result.Add("numberOfEvents(N,Run,Event):-filterRunForEvent(Filtered,Run,Event),length(Filtered,N).");

            return result;
        }
    }
}
