/*
 * Turns a hybrid automaton model, given as a root Location, into lines of constraint-logic-program
 * text. Converter.execute checks isCompatible, then concatenates prefix(), the recursive
 * conversion of the root and postfix(). The non-abstract convert overloads only dispatch on
 * runtime type to the abstract ones that subclasses fill in. ClpConverter renders constraints and
 * arithmetic as ECLiPSe-style $-constraints, with suffix 1 for a variable's current value and 2
 * for its next value. FlatClpConverter handles a concurrent root of composed automata made of
 * simple locations, emitting invariant, evolve and runmodel clauses plus a fixed driver and
 * analysis predicates.
 */
using System;
using System.Collections.Generic;
using HybridAutomaton.ExpressionParser;
using HybridAutomaton.StringExtentions;
using Automaton.Extentions;



namespace HybridAutomaton.Automaton
{
	public abstract class Converter
	{
		/// <summary>
		/// Root of the automaton to convert, set once by the constructor; subclasses also read it
		/// directly for global variables, events and initial constraints.
		/// </summary>
		protected Location m_loc;

 

		public abstract Boolean isCompatible();

		
		/// <summary>
		/// Constraint conversions return one string while location conversions return lists of
		/// lines; ClpConverter uses the empty string for a constraint that always holds.
		/// </summary>
		protected abstract String convert(AndConstraint c);
		protected abstract String convert(OrConstraint c);
		protected abstract String convert(ParamConstraint c);
		protected abstract String convert(SimpleConstraint c);
		protected abstract String convert(ConstantConstraint c);

		protected abstract List<String> convert(ComposedLocation l);
		protected abstract List<String> convert(ConcurrentLocation l);
		protected abstract List<String> convert(SimpleLocation l);

		protected abstract String convert(Transition t);

		/// <summary>
		/// prefix and postfix supply the fixed lines that execute places before and after the
		/// converted root.
		/// </summary>
		protected abstract List<String> prefix();
		protected abstract List<String> postfix();

		public Converter(Location _loc)
		{
			m_loc = _loc;
		}

		public String[] execute()
		{
			// Compatibility is checked before any output is built, so an unsupported model fails
			// here with the concrete converter's type name rather than inside the dispatch.
			if (!isCompatible())
				throw new InvalidOperationException("The given automaton can not be converted with " + this.GetType().ToString());

			List<String> res = new List<String>();

			// Order matters: header lines first, then the model, then the fixed trailer.
			res.AddRange(prefix());
			res.AddRange(convert(m_loc));
			res.AddRange(postfix());

			return res.ToArray();
		}

		

		/// <summary>
		/// Dispatch on runtime type; a Location that is neither simple nor a container throws.
		/// </summary>
		protected List<String> convert(Location loc)
		{
			if (loc is SimpleLocation)
				return this.convert(loc as SimpleLocation);

			else if (loc is ContainerLocation)
				return this.convert(loc as ContainerLocation);
				
			else
				throw new InvalidOperationException("unsupported location type");
		}


		protected List<String> convert(ContainerLocation loc)
		{
			if (loc is ComposedLocation)
				return this.convert(loc as ComposedLocation);
			
			else if (loc is ConcurrentLocation)
				return this.convert(loc as ConcurrentLocation);

			else
				throw new InvalidOperationException("unsupported container location type");
		}

		/// <summary>
		/// The first matching test wins, so a constraint matching several tests goes to the
		/// earliest; binary constraints are dispatched further by the overload below.
		/// </summary>
		protected String convert(Constraint c)
		{
			if (c is ParamConstraint)
				return this.convert(c as ParamConstraint);

			else if (c is BinaryConstraint)
				return this.convert(c as BinaryConstraint);

			else if (c is SimpleConstraint)
				return this.convert(c as SimpleConstraint);

			else if (c is ConstantConstraint)
				return this.convert(c as ConstantConstraint);

			else
				throw new InvalidOperationException("unsupported constraint type: " + c.GetType().ToString());
		}

		/// <summary>
		/// Only And and Or are known binary constraints; any other subclass throws.
		/// </summary>
		protected String convert(BinaryConstraint c)
		{
			if (c is AndConstraint)
				return this.convert(c as AndConstraint);
			else if (c is OrConstraint)
				return this.convert(c as OrConstraint);
			else
				throw new InvalidOperationException("unsupported binary constraint type");
		}
	}




	// Converts to basic rule-based clp-code with hard-coded names for the states.
	public abstract class ClpConverter : Converter
	{
		public ClpConverter(Location loc)
			: base(loc)
		{
		}


		/// <summary>
		/// true becomes the empty string, which callers treat as no constraint; false becomes the
		/// Prolog goal fail.
		/// </summary>
		protected override string convert(ConstantConstraint c)
		{
			return c.Value ? "" : "fail";
		}

		protected override string convert(AndConstraint c)
		{
			string left = convert(c.LeftConstraint);
			string right = convert(c.RightConstraint);

			// An empty side holds always, so the other side alone decides: "" and "x1$>=0" give
			// "x1$>=0", and two empty sides give "".
			if (left == "" || right == "")
				return left + right;

			// Prolog conjunction, bracketed so it nests: x1$>=0 and x1$=<5 give (x1$>=0,x1$=<5).
			return String.Format("({0},{1})", left, right);
		}

		protected override string convert(OrConstraint c)
		{
			string left = convert(c.LeftConstraint);
			string right = convert(c.RightConstraint);

			// An empty side always holds, and so does the disjunction: it adds no constraint.
			if (left == "" || right == "")
				return "";

			// Disjunction uses ';', e.g. (x1$<0;x1$>5).
			return String.Format("({0};{1})", left, right);
		}


		/// <summary>
		/// Formats with the invariant culture so the decimal separator is '.', and wraps negatives
		/// in parentheses: 3 gives 3 and -2.5 gives (-2.5), keeping forms like x1+(-2.5)*(T2-T1)
		/// well formed.
		/// </summary>
		private String convertNumber(Double value)
		{
			return String.Format(System.Globalization.NumberFormatInfo.InvariantInfo, value >= 0 ? "{0:G}" : "({0:G})", value);
		}

		

		protected override String convert(SimpleConstraint c)
		{
			// Only "variable in interval" forms are translated; anything else contributes no
			// constraint at all, and an empty interval never holds.
			if (!(c.LeftExpression is Variable) || !(c.RightExpression is IntervalExpression))
				return "";
			if (c.RightExpression.Value.IsEmpty)
				return "fail";

			// Bounds are collected here and joined by ToCommaList, so an interval unbounded on
			// both sides adds no inequality and yields an empty string.
			List<String> list = new List<String>();

			// The role picks which copy of the variable is bound: guards use numbered names (x to
			// x1, x' to x2), flow relates x2 to x1 over T2-T1, invariant bounds x2, init bounds
			// the bare name. A role outside these four yields an empty string.
			switch (c.Role)
			{
				case Constraint.RoleType.guard:
					{
						// A point interval becomes an equality; e.g. a guard x in [3,3] gives
						// x1$=3.
						if (c.RightExpression.Value.IsDouble)
							list.Add(String.Format("{0}$={1}",
													convert(c.LeftExpression, true),
													convertNumber(c.RightExpression.Value.MinValue)));
						else
						{
							// Each finite bound adds one inequality, closed ends giving $>= and
							// $=<, open ends $> and $<; e.g. a guard x in [1,5) gives x1$>=1 and
							// x1$<5.
							if (!Double.IsNegativeInfinity(c.RightExpression.Value.MinValue))
								list.Add(String.Format("{0}$>{1}{2}",
														convert(c.LeftExpression, true),
														c.RightExpression.Value.LeftSideIsOpen ? "" : "=",
														convertNumber(c.RightExpression.Value.MinValue)));
							if (!Double.IsPositiveInfinity(c.RightExpression.Value.MaxValue))
								list.Add(String.Format("{0}${1}<{2}",
														convert(c.LeftExpression, true),
														c.RightExpression.Value.RightSideIsOpen ? "" : "=",
														convertNumber(c.RightExpression.Value.MaxValue)));

						}
						break;
					}
				case Constraint.RoleType.flow:
					{
						string varName = convert(c.LeftExpression, false);
						// Rates are integrated linearly: x in [2,2] gives x2$=x1+2*(T2-T1), and x
						// in [0,1] gives x2$>=x1+0*(T2-T1) and x2$=<x1+1*(T2-T1).
						if (c.RightExpression.Value.IsDouble)
							list.Add(String.Format("{0}2$={0}1+{1}*(T2-T1)",
													varName,
													convertNumber(c.RightExpression.Value.MinValue)));
						else
						{
							if (!Double.IsNegativeInfinity(c.RightExpression.Value.MinValue))
								list.Add(String.Format("{0}2$>{1}{0}1+{2}*(T2-T1)",
														varName,
														c.RightExpression.Value.LeftSideIsOpen ? "" : "=",
														convertNumber(c.RightExpression.Value.MinValue)));
							if (!Double.IsPositiveInfinity(c.RightExpression.Value.MaxValue))
								list.Add(String.Format("{0}2${1}<{0}1+{2}*(T2-T1)",
														varName,
														c.RightExpression.Value.RightSideIsOpen ? "" : "=",
														convertNumber(c.RightExpression.Value.MaxValue)));

						}
						break;
					}
				case Constraint.RoleType.invariant:
					{
						// Invariants bound the value at the end of the elapsed interval, the name
						// with suffix 2; e.g. x in [0,10] gives x2$>=0 and x2$=<10.
						string var = convert(c.LeftExpression, false);
						if (c.RightExpression.Value.IsDouble)
							list.Add(String.Format("{0}2$={1}", var, convertNumber(c.RightExpression.Value.MinValue)));
						else
						{
							if (!Double.IsNegativeInfinity(c.RightExpression.Value.MinValue))
								list.Add(String.Format("{0}2$>{1}{2}", var, c.RightExpression.Value.LeftSideIsOpen ? "" : "=",
														convertNumber(c.RightExpression.Value.MinValue)));
							if (!Double.IsPositiveInfinity(c.RightExpression.Value.MaxValue))
								list.Add(String.Format("{0}2${1}<{2}", var, c.RightExpression.Value.RightSideIsOpen ? "" : "=",
														convertNumber(c.RightExpression.Value.MaxValue)));

						}
						break;
					}
				case Constraint.RoleType.init:
					{
						// Init constrains the unsuffixed name, the same names runmodel passes as
						// starting global values; e.g. x in [0,0] gives x$=0.
						string var = convert(c.LeftExpression, false);
						if (c.RightExpression.Value.IsDouble)
							list.Add(String.Format("{0}$={1}", var, convertNumber(c.RightExpression.Value.MinValue)));
						else
						{
							if (!Double.IsNegativeInfinity(c.RightExpression.Value.MinValue))
								list.Add(String.Format("{0}$>{1}{2}", var, c.RightExpression.Value.LeftSideIsOpen ? "" : "=",
														convertNumber(c.RightExpression.Value.MinValue)));
							if (!Double.IsPositiveInfinity(c.RightExpression.Value.MaxValue))
								list.Add(String.Format("{0}${1}<{2}",
														var,
														c.RightExpression.Value.RightSideIsOpen ? "" : "=",
														convertNumber(c.RightExpression.Value.MaxValue)));

						}
						break;
					}
			}

			return list.ToCommaList();
		}


		protected override String convert(ParamConstraint c)
		{
			// Unlike SimpleConstraint, a non-variable left side throws here instead of being
			// dropped.
			if (!(c.LeftExpression is Variable))
				throw new InvalidOperationException("left side must be variable");

			String result;
			// The operator is built from the comparison flags in the order >, =, <, so
			// greater-or-equal gives $>=, less-or-equal gives $=< and equality alone gives $=.
			String op = String.Format("${0}{1}{2}",
				c.IsGreater() ? ">" : "",
				c.IsEqual() ? "=" : "",
				c.IsLess() ? "<" : ""
				);

			switch (c.Role)
			{
				// Guard: both sides numbered, e.g. x >= p gives x1$>=p, since parameters keep
				// their name.
				case Constraint.RoleType.guard:
					result = String.Format("{0}{1}{2}",
						convert(c.LeftExpression, true),
						op,
						convert(c.RightExpression, true));
					break;
				// Flow: the plain left name gets suffix 2 and 1 around the rate, e.g. x' <= p
				// gives x2$=<x1+p*(T2-T1).
				case Constraint.RoleType.flow:
					result = String.Format("{0}2{1}{0}1+{2}*(T2-T1)",
						convert(c.LeftExpression),
						op,
						convert(c.RightExpression, true));
					break;
				// Invariant bounds the end value x2 against the right side in numbered form.
				case Constraint.RoleType.invariant:
					result = String.Format("{0}2{1}{2}",
						convert(c.LeftExpression),
						op,
						convert(c.RightExpression, true));
					break;
				// Init uses unnumbered names on both sides, matching the starting global
				// variables.
				case Constraint.RoleType.init:
					result = String.Format("{0}{1}{2}",
						convert(c.LeftExpression),
						op,
						convert(c.RightExpression));
					break;
				default:
					throw new InvalidOperationException("invalid constraint value type");
			}
			return result;
		}

		private String convert(Expression e)
		{
			return convert(e, false);
		}
		/// <summary>
		/// withNumber chooses between step-indexed and plain names: with it x becomes x1 and x'
		/// becomes x2; without it primes are removed, so x' becomes x. Parameters keep their name
		/// either way.
		/// </summary>
		private String convert(Expression e, Boolean withNumber)
		{
			if (e is Parameter)
				return (e as Parameter).Name;

			else if (e is Variable)
			{
				String var = (e as Variable).Name;
				if (withNumber)
				{
					if (var.EndsWith("'"))
						return var.Replace("'", "2");
					else
						return var + "1";
				}
				else
					return var.Replace("'", "");
			}

			else if (e is IntervalExpression)
				return e.ToString();


			else if (e is BinaryFunction)
			{
				// Arithmetic nodes map to infix operators; any other binary function throws.
				String f;

				if (e is AddFunction)
					f = "+";

				else if (e is SubFunction)
					f = "-";

				else if (e is MulFunction)
					f = "*";

				else if (e is DivFunction)
					f = "/";

				else 
					throw new InvalidOperationException("unknown binary function type");

				// Bracketed, so that nested arithmetic keeps its grouping; the operands are named
				// as the whole expression is.
				return "(" + convert((e as BinaryFunction).FirstArgument, withNumber) + f + convert((e as BinaryFunction).SecondArgument, withNumber) + ")";
			}

			// Any other expression kind is rejected.
			throw new InvalidOperationException("unknown function type");
		}	

	
	}


	// Converts to indexed clp-code. New states are evolved from the start state.
	// Each supported Automaton is modeled in a single clp-file.
	public class FlatClpConverter : ClpConverter
	{
		/// <summary>
		/// The constructor only accepts a ConcurrentLocation, but isCompatible still checks the
		/// shape of its children.
		/// </summary>
		public FlatClpConverter( ConcurrentLocation l )
			: base( l )
		{}


		public override bool isCompatible()
		{
			// Accepts exactly a two-level model: a concurrent root whose every child is a composed
			// automaton whose every child is a simple location; the casts elsewhere in this class
			// rely on this shape.
			return m_loc is ConcurrentLocation
			       && ( m_loc as ConcurrentLocation ).children().TrueForAll( child => child is ComposedLocation
			                                                                          && (child as ComposedLocation).children().
			                                                                          	TrueForAll( grandchild => grandchild is SimpleLocation ) );
		}

		/// <summary>
		/// One block per automaton: a header, then one invariant clause per location via the
		/// SimpleLocation overload.
		/// </summary>
		protected override List<string> convert( ComposedLocation l )
		{
			List<String> res = new List<String>();

			// Blank line and % comment separate the automaton's block in the generated file.
			res.Add( "" );
			res.Add( String.Format( "%%% Invariant and flow of automaton {0}", l.name ) );

			foreach (var child in l.children())
				res.AddRange( this.convert( child ) );


			return res;
		}


		/// <summary>
		/// Emits the program body in the order: children's invariants, the idle evolve clause,
		/// transitions, continuous clauses and finally runmodel.
		/// </summary>
		protected override List<string> convert( ConcurrentLocation l )
		{
			List<String> result = new List<String>();


			l.children().ForEach( c => result.AddRange( this.convert( c ) ) );

		
			result.Add( "" );
			result.Add( "%%% evolve" );
			// Default step in which an automaton stays in state A with the event none_ and only
			// its invariant must hold; none_ is what lets drive end a run.
			result.Add( "evolve(Automaton,A,A,G0,G1,G1,Tn,none_,Parameters):-    invariant(Automaton,A,G0,G1,Tn,Parameters)." );

			result.AddRange( convertTransitions() );
			result.AddRange( convertContinuous() );

			result.Add( runmodel() );


			return result;
		}

		/// <summary>
		/// Builds runmodel/3 and its shorter forms. The body applies the root's init constraint,
		/// then per automaton binds a Name_ variable to the automaton, an Init_ variable to its
		/// initial location, and adds its init constraint; alternatives are offered as a ';'
		/// disjunction of such blocks.
		/// </summary>
		public string runmodel()
		{
			List<String> automaton = new List<String>();
			List<String> initialDomainList = new List<String>();
			List<String> drive = new List<String>();
			// Alternatives already written as a branch of an earlier child are remembered so they
			// are not emitted again as separate automata.
			List<Location> seenAlternatives = new List<Location>();
			//add global initial constraint
			initialDomainList.Add( convert( m_loc.init.constraint ) );

			//go through all children
			foreach (var child in (m_loc as ConcurrentLocation).children())
			{
				//skip seen alternatives
				if (seenAlternatives.Contains( child ))
					continue;
				List<String> oneInitialDomain = new List<String>();

				//if there is no initial location in an automaton then throw an error
				if ( (child as ComposedLocation).initial == null)
					throw new InvalidOperationException( string.Format( "Automaton {0} has no initial Location.", child.name ) );
				
				//add the start condition for the starting location
				 
				// Convert the elements of the initial condition and other start conditions
				oneInitialDomain.Add(string.Format("{0}_={1}",child.name.makeFirstCapital(),(child as ComposedLocation).name));

				//Remember init_child = initial

				oneInitialDomain.Add(string.Format("Init_{0}={1}",child.name,(child as ComposedLocation).initial.name));

				// The automaton's start goals form one conjunction, the first branch of a possible
				// disjunction.
				oneInitialDomain.Add( convert( child.init.constraint ) );

				List<String> sepDomainList = new List<String>();
				sepDomainList.Add( oneInitialDomain.ToCommaList() );
				drive.Add( (child.name).makeFirstCapital() + "_" );
				automaton.Add( string.Format( "Init_{0}", child.name ) );
				//go through all alternatives
				if (child.hasAlternatives())
				{
					foreach (var alternative in child.alternatives())
					{
						seenAlternatives.Add( alternative );
						// The list is reused per alternative; its earlier content was already
						// copied into sepDomainList as a string.
						oneInitialDomain.Clear();

						// An alternative reuses the child's Name_ and Init_ variables, so
						// whichever branch succeeds decides which automaton and start location are
						// run.
						oneInitialDomain.Add( string.Format( "{0}_={1}", child.name.makeFirstCapital(), alternative.name ) );
						if ( (alternative as ComposedLocation).initial == null)
							throw new InvalidOperationException( string.Format( "Automaton {0} has no initial Location.", child.name ) );
						oneInitialDomain.Add( string.Format( "Init_{0}={1}", child.name, (alternative as ComposedLocation).initial.name ) );

						oneInitialDomain.Add( convert( alternative.init.constraint ) );

						sepDomainList.Add( oneInitialDomain.ToCommaList() );
					}
				}
				// Brackets are added only with more than one branch, so one branch stays a plain
				// conjunction while two give (A;B).
				initialDomainList.Add( sepDomainList.Count > 1 ? string.Format( "({0})", sepDomainList.ToSepList( ";" ) ) : string.Format( "{0}", sepDomainList.ToSepList( ";" ) ) );
			}

			// Arguments: {0} Init_ variables as drive's States, {1} initial constraints, {2} plain
			// global names as start values, {3} Name_ variables as drive's Automata, {4} parameter
			// list.
			return string.Format("runmodel(Output_,[{3}],{4}):-{1},drive([{3}],[{0}],{2},Output_,[],{4}). runmodel(Output,Parameter):-runmodel(Output,_,Parameter).  runmodel(Output):-runmodel(Output,{4}).",
			                     						     automaton.ToCommaList(),
			                     						     initialDomainList.ToCommaList(),
			                     						     this.variablesString("",null),
			                     						     drive.ToCommaList(), 
			                     						     this.parameterString() 
			                     						     );
		}

		/// <summary>
		/// Parameters are the root's own variables whose names start with Param; variablesString
		/// lists the rest.
		/// </summary>
		private String parameterString()
		{
			return String.Format("[{0}]",
			              m_loc.ownVariables.FindAll( s => s.StartsWith("Param") ).ToCommaList());
		}

		/// <summary>
		/// Each non-parameter variable gets the suffix unless it appears in list; e.g. variables x
		/// and y, suffix "1" and list [y] give [x1,y]. With a null list every name is suffixed.
		/// </summary>
		public String variablesString( string suffix, List<String> list )
		{
			return String.Format( "[{0}]", m_loc.ownVariables.FindAll( var => !var.StartsWith("Param")).CopyModified(s => s + (list != null && list.Contains(s) ? "" : suffix)).ToCommaList()  );
		}

		/// <summary>
		/// Transition clauses are grouped by automaton, visiting each location's outgoing
		/// transitions.
		/// </summary>
		protected List<String> convertTransitions()
		{
			List<String> res = new List<String>();

			foreach (var automaton in (m_loc as ConcurrentLocation).children())
			{
				res.Add( "" );
				res.Add( String.Format( "%%% Transitions of automaton {0}", automaton.name ) );

				foreach (var location in (automaton as ComposedLocation).children())
				{
					foreach (var transition in location.outTransitions)
					{
						res.Add( convert( transition ) );
					}
				}
			}

			return res;
		}

		/// <summary>
		/// Lets each automaton stay in its location while an event it does not own occurs, so
		/// concurrent automata can step together on another's event.
		/// </summary>
		protected List<String> convertContinuous()
		{
			List<String> res = new List<String>();
			List<String> events;


			foreach (var automaton in (m_loc as ConcurrentLocation).children())
			{
				res.Add( "" );

				res.Add( String.Format( "%%% Continous Conditions of automaton {0}", automaton.name ) );

				var relevantEvents = automaton.allEvents( );

				// Events of the whole model minus the automaton's own; with none left, the
				// automaton gets no such clauses.
				events = m_loc.allEvents().FindAll( s => !relevantEvents.Contains( s ) );
				
				if (events.Count == 0) continue;

				foreach (var location in (automaton as ComposedLocation).children())
				{
					// Holds the location, restricts Event to the foreign events and requires the
					// location's invariant between the 0 and 1 variable sets.
					res.Add( String.Format( "evolve({0},{1},{1},{2},{3},{4},Tn,Event,Parameters):-Event&::[{5}],invariant({0},{1},{2},{3},Tn,Parameters).",
											automaton.name, location.name, 
											this.variablesString("0",null), this.variablesString("1",null), this.variablesString("2",null),
											events.ToCommaList() ) );

				}
			}

			return res;
		}


		protected override string convert( Transition t )
		{
			// New values start as the suffix-2 names; for each variable the transition leaves
			// unchanged, x2 is replaced by x1, carrying the current value into the next state.
			string newGlobalVars = this.variablesString( "2", null );

			((m_loc as ConcurrentLocation).unchangedVars(t)).ForEach(s => newGlobalVars = newGlobalVars.replaceName(s + "2", s + "1"));
			

			String constr = convert( t.guard.constraint );
			// The guard is appended as an extra goal only when it constrains something.
			constr = constr == "" ? "" : "," + constr;

			// Head: owning automaton, source and target location, three variable sets and
			// parameters; the body limits Event to the transition's events and requires the source
			// invariant before the jump.
			return string.Format("evolve({0},{1},{2},{3},{4},{5},Tn,Event,{6}):-Event&::[{7}],invariant({0},{1},{3},{4},Tn,{6}){8}.",
			                     t.start.Father.name, 
			                     t.start.name,
			                     t.end.name,
			                     this.variablesString( "0", null ),
			                     this.variablesString( "1", null ),
			                     newGlobalVars,
			                     parameterString(),
			                     t.allEvents().ToCommaList(), constr
			                     );
		}


		protected override List<string> convert( SimpleLocation l )
		{
			List<String> res = new List<String>();

			// Sets the role on the location's flow and invariant constraint objects, changing the
			// model itself; the role decides which case the constraint conversions emit.
			l.flow.constraint.Role = Constraint.RoleType.flow;
			l.invariant.constraint.Role = Constraint.RoleType.invariant;

			List<String> body = new List<String>();

			// Fixes the interval start at 0, so T2 is the time spent in the location and T2-T1 in
			// flow terms is that duration.
			body.Add( "T1$=0" );

			body.Add( convert( l.invariant.constraint ) );
			body.Add( convert( l.flow.constraint ) );

			//Only one invariant per state
			res.Add( String.Format( "invariant({0},{1},{2},{3},T2,{4}):-{5}.", l.Father.name, l.name, this.variablesString( "1" ,null ), this.variablesString( "2" ,null ), parameterString(), body.ToCommaList() ) );


			return res;
		}


		protected override List<string> prefix( )
		{
			List<String> tmp = new List<String>();

			// The ic libraries supply the $-constraints and the &:: symbolic domain used by the
			// generated clauses.
			tmp.Add( ":- lib(ic)." );
			tmp.Add( ":- lib(ic_symbolic)." );

			List<String> events = new List<String>( m_loc.allEvents() );
			// none_ joins the event domain so the idle evolve clause and the test stop case can
			// use it.
			events.Add( "none_" );

			tmp.Add( String.Format( ":- local domain(events({0}))." , events.ToCommaList() ) );

			return tmp;
		}

		/// <summary>
		/// Fixed driver and analysis predicates, the same for every model.
		/// </summary>
		protected override List<string> postfix( )
		{
			List<String> tmp = new List<String>();
			
			tmp.Add( "" );
			tmp.Add( "%%% evolveList" );
			tmp.Add( "evolveList([],[],[],_,_,_,_,_,_)." );
			// evolveList steps every automaton with the same Event, time and global variable sets,
			// so all must agree on one joint step.
			tmp.Add( "evolveList([Automaton|RestAutomaton],[State|RestState],[NextState|RestNextState],StartG,G,Gnew,Time,Event,Parameters):-" );
			tmp.Add( "    evolve(Automaton,State,NextState,StartG,G,Gnew,Time,Event,Parameters)," );
			tmp.Add( "    evolveList(RestAutomaton,RestState,RestNextState,StartG,G,Gnew,Time,Event,Parameters)." );


			tmp.Add( "" );
			tmp.Add( "%%% driver" );
			// drive records one step as (States,GState,G,Time,Event) with non-negative Time, where
			// GState spans the start and end values of each variable.
			tmp.Add( "drive(Automata,States,StartG,[A|L],B,Parameters):-" );
			tmp.Add( "    Event&::events," );
			tmp.Add( "    Time$>=0," );
			tmp.Add( "    A=(States,GState,G,Time,Event)," );
			tmp.Add( "    evolveList(Automata,States,NextStates,StartG,G,Gnew,Time,Event,Parameters)," );
			tmp.Add( "    intervalUnionSet(GState,StartG,G)," );
			tmp.Add( "    test(Event,L,A,B,Automata,NextStates,Gnew,Parameters)." );
			// A run ends on event none_, or with the marker loop once the step is already in the
			// visited list B; otherwise drive continues from the next states.
			tmp.Add( "test(none_,[],_,_,_,_,_,_):-!." );
			tmp.Add( "test(_,[loop],A,B,_,_,_,_):-member(A,B),!." );
			tmp.Add( "test(_,L,A,B,Automata,NextStates,Gnew,Parameters):-" );
			tmp.Add( "    drive(Automata,NextStates,Gnew,L,[A|B],Parameters)." );

			tmp.Add( "" );
			tmp.Add( "findloop(Loop,Parameters):-runmodel(Loop,Parameters),append(_,[loop],Loop)." );



			tmp.Add( "" );
			tmp.Add( "%%% finds a Loop and its Prefix in a Run" );
			// Splits a run ending in loop into a prefix and the cycle that starts at the repeated
			// step.
			tmp.Add( "loop(Prefix,Loop,Run):-append(Prefix,ExtendedLoop,Run),append(Loop,[(States,GState,Global,_,_),loop],ExtendedLoop),Loop=[(States,GState,Global,_,_)|_]." );

			tmp.Add( "" );
			tmp.Add( "%%% the time needed to take all transitions in a Run :-runlength(T,Run)" );
			tmp.Add( "runLength(0,[])." );
			tmp.Add( "runLength(T,[(_,_,_,Tthis,_)|Tail]):-runLength(Ttail,Tail),T$=Tthis+Ttail." );

			tmp.Add( "" );
			tmp.Add( "%%% the gobal time of the occurrence of State in Run" );
			// Inside the cycle, prefix duration plus time to reach the state plus a point within
			// its step; the next clause handles states in the prefix.
			tmp.Add( "firstTime(Time,State,Run):-loop(Prefix,Loop,Run),member(State,Loop),runLength(PrefixTime,Prefix),append(RunToGo,[State|_],Loop),runLength(TimeToGo,RunToGo),ThisTime$>=0,State=(_,_,_,Ttmp,_),ThisTime$=<Ttmp,Time$=PrefixTime+TimeToGo+ThisTime." );
			tmp.Add( "firstTime(Time,State,Run):-loop(Prefix,_,Run),member(State,Prefix),append(RunToGo,[State|_],Prefix),runLength(TimeToGo,RunToGo),ThisTime$>=0,State=(_,_,_,Ttmp,_),ThisTime$=<Ttmp,Time$=TimeToGo+ThisTime." );

			tmp.Add( "" );
			tmp.Add( "%%% the runlength of of the loop" );
			tmp.Add( "periode(Periode,Run):-loop(_,Loop,Run),runLength(Periode,Loop)." );

			tmp.Add( "" );
			tmp.Add( "%%% globalTime(Globaltime,State,Run,N) the Globaltime of a State in Run in the Nth loop interation" );
			tmp.Add( "globalTime(Time,State,Run,0):-loop(Prefix,_,Run),member(State,Prefix),firstTime(Time,State,Run)." );
			// In the Nth iteration a cycle state's time is its first time plus N periods.
			tmp.Add( "globalTime(Time,State,Run,Number):-Number#>=0,loop(_,Loop,Run),member(State,Loop),firstTime(FirstTime,State,Run),periode(Periode,Run),Step$=Number*Periode,Step$>=0,Time$=FirstTime+Step." );

			tmp.Add( "" );
			tmp.Add( "%%% the Run without extra information about the loop" );
			tmp.Add( "cleanrun(Cleanrun,Run):-append(Cleanrun,[_,loop],Run)." );

			tmp.Add( "" );
			tmp.Add( "%%% statesAtGlobalTime(State,Globaltime,N):- State is reachable at Globaltime during the Nth loop interation" );
			tmp.Add( "statesAtGlobalTime(State,Time,Number):-runmodel(Q),cleanrun(Clean,Q),member(State,Clean),globalTime(Time,State,Q,Number)." );

			tmp.Add( "" );
			tmp.Add( "%%% Time between two Events" );
			tmp.Add( "timeBetweenEvents(Length,Event1,Event2):-runmodel(Q),member(S1,Q),member(S2,Q),S1=(SS1,_,_,_,Event1),S2=(SS2,_,_,_,Event2),((sublist([_|Rel],Q,S1,S2),runLength(Length,Rel));(\\+ sublist([_|Rel],Q,S1,S2),loop(_,Loop,Q),replace(NewRun,Q,[A,loop],Loop),sublist([_|Rel],NewRun,S1,S2),runLength(Length,Rel))).");
 
 

			tmp.Add( "" );
			tmp.Add( "%%% Helper predicates" );
			tmp.Add( "intervalUnionSet([Union|Rest],[Element1|List1],[Element2|List2]):-intervalUnion(Union,Element1,Element2),intervalUnionSet(Rest,List1,List2)." );
			tmp.Add(		  "intervalUnionSet([],[],[]).");

			// Widens to the hull of both variables' bounds obtained with get_bounds.
			tmp.Add( "intervalUnion(Union,A,B):-get_bounds(A,AL,AH),get_bounds(B,BL,BH),minlist([AL,BL],Min),maxlist([AH,BH],Max),Union$=<Max,Union$>=Min." );
			tmp.Add( "sublist(Sub,List,First,Last):-append(Prefix,[First|Rest],List),append(Middle,[Last|Postfix],Rest),append([First|Middle],[Last],Sub).");


			tmp.Add( "replace(NewList,List,OldSub,NewSub):-append(Prefix,Rest,List),append(OldSub,Postfix,Rest),append(NewSub,Postfix,Newrest),append(Prefix,Newrest,NewList)." );

			tmp.Add( "deadend((States,Time),Parameter):-runmodel(A,Parameter),append(Begin,[State],A),State=(States,_,_,Time,_),runmodel(B,Parameter),append(Loop,[loop],B),findLoopMaxTime(States,Begin,Loop,Time,Parameter)." );
			tmp.Add( "findLoopMaxTime(States,Begin,Loop,Time,Parameter):-append(Begin,[(States,_,_,TimeLoop,_)|_],Loop),!,get_max(TimeLoop,MaxTime),runmodel(B,Parameter),append(Loop2,[loop],B),append(Begin,[(States,_,_,TimeLoop2,_)|_],Loop2),get_max(TimeLoop2,MaxTime2),\\+ MaxTime2$>MaxTime,Time$>MaxTime." );
			tmp.Add( "findLoopMaxTime(_,_,_,_,_)." );
			

			tmp.Add( "filterRunForEvent([],[],_)." );
			// Keeps only steps whose event equals Event; numberOfEvents counts them.
			tmp.Add( "filterRunForEvent([(S,V,VT,T,Event)|Restoutput],[(S,V,VT,T,Event)|Restinput],Event):-filterRunForEvent(Restoutput,Restinput,Event),!." );
			tmp.Add( "filterRunForEvent(Restoutput,[_|Restinput],Event):-filterRunForEvent(Restoutput,Restinput,Event)." );
			tmp.Add( "numberOfEvents(N,Run,Event):-filterRunForEvent(Filtered,Run,Event),length(Filtered,N)." );

			return tmp;
		}
	}
}
