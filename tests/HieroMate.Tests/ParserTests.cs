/*
 * Tests the constraint parser: text in printed form parses back to the same string, and parsed
 * constraints land in the expected classes with left-associative and/or and usual arithmetic
 * precedence. Text that does not parse must raise FormatException naming where it failed.
 */
using System;
using HybridAutomaton;
using HybridAutomaton.ExpressionParser;
using Xunit;

public class ParserTests
{
    /// <summary>
    /// Each case is already in the printed form, including the two spaces around and/or and 1E-05,
    /// so Parse followed by ToString must return it unchanged.
    /// </summary>
    [Theory]
    [InlineData("X>=5  and  X'=0")]
    [InlineData("X<5  or  Y>3")]
    [InlineData("X in ]0,1.5]")]
    [InlineData("X in ]-inf,inf[")]
    [InlineData("((X+1)*2)<=(-3)")]
    [InlineData("((X-ParamA)/2)>1E-05")]
    [InlineData("true  and  (false  or  X=1)")]
    public void ReadsBackWhatTheConstraintsPrint(string text)
    {
        // "and" and "or" print with two spaces on each side
        Assert.Equal(text, ConstraintParser.Parse(text).ToString());
    }

    [Fact]
    public void ComparisonsIntervalsAndNamesBecomeTheConverterClasses()
    {
        ParamConstraint le = (ParamConstraint)ConstraintParser.Parse("X <= 5");
        Assert.True(le.IsLess() && le.IsEqual());
        ParamConstraint gt = (ParamConstraint)ConstraintParser.Parse("X>5");
        Assert.True(gt.IsGreater() && !gt.IsEqual());
        Assert.IsType<Variable>(gt.LeftExpression);
        // ParamK parses as a Parameter, where a plain name such as X parses as a Variable.
        Assert.IsType<Parameter>(((ParamConstraint)ConstraintParser.Parse("ParamK=X'")).LeftExpression);
        Assert.True(((ParamConstraint)ConstraintParser.Parse("X'=0")).ChangesVariable("X"));

        Interval i = ((SimpleConstraint)ConstraintParser.Parse("X in [-2,inf[")).RightExpression.Value;
        Assert.Equal(new Interval(false, true, -2, double.PositiveInfinity), i);
    }

    [Fact]
    public void AndOrAssociateLeftAndArithmeticKeepsPrecedence()
    {
        // and and or share one precedence and associate left, so this reads as (A=1 or B=1) and
        // C=1.
        AndConstraint and = (AndConstraint)ConstraintParser.Parse("A=1 or B=1 and C=1");
        Assert.IsType<OrConstraint>(and.LeftConstraint);
        Assert.IsType<OrConstraint>(ConstraintParser.Parse("A=1 and (B=1 or C=1)") is AndConstraint a ? a.RightConstraint : null);

        ParamConstraint c = (ParamConstraint)ConstraintParser.Parse("X=1+2*3-4/2");
        // Evaluated with precedence: 1+2*3-4/2 = 1+6-2 = 5.
        Assert.Equal(new Interval(5), c.RightExpression.Value);
        Assert.Equal(new Interval(9), ((ParamConstraint)ConstraintParser.Parse("(1+2)*3=X")).LeftExpression.Value);
    }

    /// <summary>
    /// Positions count from 1. In "X &lt;= 5 5" the second 5 is at index 7, so the message says
    /// position 8, and in "X # 1" the # at index 2 gives position 3.
    /// </summary>
    [Theory]
    [InlineData("X <", "at the end")]
    [InlineData("X <= 5 5", "position 8")]
    [InlineData("X # 1", "position 3")]
    [InlineData("X in [1,2", "at the end")]
    [InlineData("(X<=5", "at the end")]
    [InlineData("X and Y", "position 3")]
    public void TextThatDoesNotParseSaysWhere(string text, string where)
    {
        FormatException e = Assert.Throws<FormatException>(() => ConstraintParser.Parse(text));
        Assert.Contains(where, e.Message);
    }
}
