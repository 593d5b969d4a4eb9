using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using HybridAutomaton;
using HybridAutomaton.Actions;
using HybridAutomaton.Automaton;
using HybridAutomaton.ExpressionParser;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The automaton of the README's example: a concurrent root sys with variable X, a composed
/// location aut in it, simple locations a (flow X'=1, invariant X&lt;=5) and b, and a transition
/// a -&gt; b with event go and guard X&gt;=5 and X'=0.
/// </summary>
static class Example
{
    public static ConcurrentLocation sys;
    public static ComposedLocation aut;
    public static SimpleLocation a, b;
    public static Transition go;

    public static void Reset()
    {
        LocationManager.clear();
        Manager.getInstance().clear();
    }

    public static Constraint Parse(string text, Constraint.RoleType role)
    {
        Constraint c = ConstraintParser.Parse(text);
        c.Role = role;
        return c;
    }

    public static void Build()
    {
        Reset();
        sys = new ConcurrentLocation("sys", null);
        sys.ownVariables = new[] { "X" };
        aut = new ComposedLocation("aut", sys);
        a = new SimpleLocation("a", aut);
        b = new SimpleLocation("b", aut);
        a.flow.constraint = Parse("X'=1", Constraint.RoleType.flow);
        a.invariant.constraint = Parse("X<=5", Constraint.RoleType.invariant);
        go = new Transition(a, b);
        go.events = "go";
        go.guard.constraint = Parse("X>=5 and X'=0", Constraint.RoleType.guard);
    }

    public static T Find<T>(Control form, string name) where T : Control
    {
        return (T)form.Controls.Find(name, true).First();
    }

    /// <summary>
    /// Runs act and closes each message box it shows; returns their captions.
    /// </summary>
    public static List<string> MessageBoxes(Action act)
    {
        List<string> captions = new List<string>();
        using (Timer timer = new Timer { Interval = 200 })
        {
            timer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList())
                {
                    captions.Add(box.Text);
                    box.Close();
                }
            };
            timer.Start();
            act();
        }
        return captions;
    }

    public static object Call(object target, string method, params object[] args)
    {
        return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
    }

    public static object Field(object target, string name)
    {
        return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
    }

    public static MouseEventArgs Mouse(int x, int y)
    {
        return new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
    }
}
