/*
 * Checks the text that LocationManager generates from the model built by Example.Build: the
 * SWI-Prolog clauses from ToCLP and the HyTech lines from toHyTech. Each test rebuilds or resets
 * the model first, because the location tree and the undo history live in shared static managers.
 * Tests then swap constraints on the static Example fields and look for single expected lines in
 * the output. They also cover the error raised for a composition with no initial location, and the
 * shapes that isFlat accepts.
 */
using System;
using System.Linq;
using HybridAutomaton;
using HybridAutomaton.Automaton;
using Xunit;

public class ConverterTests
{
    /// <summary>
    /// Each access calls GetInstance again, so no instance is held between tests that reset the
    /// managers.
    /// </summary>
    static LocationManager LM { get { return LocationManager.GetInstance(); } }

    [Fact]
    public void TheSwiProgramHoldsInvariantFlowAndTransition()
    {
        Example.Build();
        string[] code = LM.ToCLP();
        // X1 is the value on entering a and X2 the value after time T2, so flow X'=1 becomes
        // X2=X1+1*T2 and the invariant X<=5 is checked on X2.
        Assert.Contains("invariant(a,[X1],[X2],T2,[]):-{X2=<5},{X2=X1+1*T2}.", code);
        // The guard's X>=5 tests the old value X1, while its reset X'=0 fixes the new value X2 to
        // 0.
        Assert.Contains("evolve(a,b,[X1],[X2],Event,[]):-Event in 0,({X1>=5},{X2=0}).", code);
        Assert.Contains("initial(aut,[a],[]).", code);
    }

    [Fact]
    public void TheRoleChoosesTheFormOfEachSwiClause()
    {
        Example.Build();
        Example.sys.init.constraint = Example.Parse("X=2", Constraint.RoleType.init);
        // The half-open interval [0,4[ gives the closed bound X2>=0 and the strict bound X2<4.
        Example.b.invariant.constraint = Example.Parse("X in [0,4[", Constraint.RoleType.invariant);
        // A rate interval [1,2] bounds X2 on both sides relative to X1: at least 1*T2 and at most
        // 2*T2 more.
        Example.b.flow.constraint = Example.Parse("X' in [1,2]", Constraint.RoleType.flow);
        string[] code = LM.ToCLP();
        Assert.Contains("init(sys,[X],[]):-{X=2}.", code);
        Assert.Contains("invariant(b,[X1],[X2],T2,[]):-{X2>=0},{X2<4},{X2>=X1+1*T2},{X2=<X1+2*T2}.", code);
        // a transition that leaves X alone keeps X1 after the jump
        Example.go.guard.constraint = Example.Parse("X>=5", Constraint.RoleType.guard);
        // With no primed X in the guard, the post-state list repeats X1 instead of introducing X2.
        Assert.Contains("evolve(a,b,[X1],[X1],Event,[]):-Event in 0,{X1>=5}.", LM.ToCLP());

        // X keeps its value, AX does not; an Or with a side that always holds adds nothing;
        // arithmetic keeps its grouping, and init names the variables bare
        Example.sys.ownVariables = new[] { "X", "AX" };
        Example.go.guard.constraint = Example.Parse("AX'=0 and (X>=5 or true)", Constraint.RoleType.guard);
        Example.sys.init.constraint = Example.Parse("X=(AX+1)*2", Constraint.RoleType.init);
        code = LM.ToCLP();
        // Only AX is primed, so only AX gets a new name, AX2. The Or with true contributes no
        // clause, which drops X>=5 as well.
        Assert.Contains("evolve(a,b,[X1,AX1],[X1,AX2],Event,[]):-Event in 0,{AX2=0}.", code);
        Assert.Contains("init(sys,[X,AX],[]):-{X=((AX+1)*2)}.", code);
    }

    [Fact]
    public void TheHyTechInputHoldsTheAutomatonAndTheRequirement()
    {
        Example.Build();
        string[] code = LM.toHyTech();
        // The reset X'=0 moves into the do part and the event becomes the sync label, while b,
        // with no constraints, prints True and an empty rate set.
        Assert.Equal(new[] {
            "var X:analog;", "automaton aut", "synclabs: go;", "initially a & True;",
            "loc a: while X<=5 wait {dX=1}", "    when X>=5 do {X'=0} sync go goto b;",
            "loc b: while True wait {}", "end" }, code);

        // a rate is written with the rates of the other variables
        Example.b.flow.constraint = Example.Parse("X'=1-Y'", Constraint.RoleType.flow);
        Assert.Contains("loc b: while True wait {dX=(1-dY)}", LM.toHyTech());

        // Ticking b inside aut makes b the target region, and the initial region combines a with
        // aut's initial constraint True.
        RequirementNode requirement = new RequirementNode(null, Example.sys);
        requirement.checkByName("b", "aut", true);
        string text = new HyTechConverter(Example.sys).convert(requirement);
        Assert.Contains("init_reg := loc[aut]=a&True;", text);
        Assert.Contains("final_reg := (loc[aut]=b);", text);
    }

    [Fact]
    public void ACompositionWithoutInitialLocationIsReported()
    {
        Example.Build();
        // An empty composed location has no location to start in, so both converters throw
        // InvalidOperationException.
        new ComposedLocation("empty", Example.sys);
        InvalidOperationException e = Assert.Throws<InvalidOperationException>(() => LM.ToCLP());
        Assert.Contains("empty has no initial location", e.Message);
        Assert.Throws<InvalidOperationException>(() => LM.toHyTech());
    }

    [Fact]
    public void AComposedRootWithATransitionIsConverted()
    {
        Example.Reset();
        ComposedLocation top = new ComposedLocation("top", null);
        top.ownVariables = new[] { "X" };
        SimpleLocation p = new SimpleLocation("p", top);
        SimpleLocation q = new SimpleLocation("q", top);
        new Transition(p, q).events = "e";
        // A transition with no guard yields an evolve clause that holds only the event condition
        // and carries X1 over unchanged.
        Assert.Contains("evolve(p,q,[X1],[X1],Event,[]):-Event in 0.", LM.ToCLP());
    }

    [Fact]
    public void OnlyAConcurrentRootOfSimpleAutomataIsFlat()
    {
        Example.Build();
        // isFlat accepts the shape Build makes. It rejects the model once a simple location has an
        // init constraint, a composed location has a flow, or the root is composed.
        Assert.True(LM.isFlat());
        Example.a.init.constraint = Example.Parse("X=0", Constraint.RoleType.init);
        Assert.False(LM.isFlat());
        Example.a.init.constraint = new ConstantConstraint(true);
        Example.aut.flow.constraint = Example.Parse("X'=1", Constraint.RoleType.flow);
        Assert.False(LM.isFlat());

        Example.Reset();
        new SimpleLocation("p", new ComposedLocation("top", null));
        Assert.False(LM.isFlat());
    }
}
