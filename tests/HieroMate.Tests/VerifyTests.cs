/*
 * Runs the Verify window end to end with real checker processes: swipl at a fixed path and a
 * HyTech stub in the repository. xUnit builds a new instance for each test, so the constructor
 * saves the current registry values and Dispose puts them back or deletes them. Check drives the
 * form as a user would: it ticks locations, adds tabs, picks Not Reachable, presses Check, then
 * pumps events until the private running flag clears or 60 seconds pass. The tests assert on the
 * verdict lines in the output box.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using HybridAutomaton;
using HybridAutomaton.Automaton;
using Microsoft.Win32;
using Xunit;

/// <summary>
/// The Verify window, with Options &gt; Path to SWI and Path to HyTech set as the README says.
/// </summary>
public class VerifyTests : IDisposable
{
    /// <summary>
    /// Registry value names that hold the two checker paths, saved and restored in this order.
    /// </summary>
    static readonly string[] Programs = { "swiprolog", "hytech" };
    // opened for each use: under Mono, the window closing its own key closes every key of the path
    static RegistryKey key { get { return Registry.CurrentUser.CreateSubKey(@"Software\HieroMate"); } }
    /// <summary>
    /// The values found before the test, with null where a value did not exist.
    /// </summary>
    readonly object[] old;

    public VerifyTests()
    {
        old = Programs.Select(p => key.GetValue(p)).ToArray();
        key.SetValue("swiprolog", "/usr/bin/swipl");
        // The stub is located relative to the test binaries, five directories up.
        key.SetValue("hytech", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/hytech.exe")));
    }

    public void Dispose()
    {
        for (int i = 0; i < Programs.Length; i++)
        {
            // Passing false lets DeleteValue pass quietly when the value is already gone.
            if (old[i] == null) key.DeleteValue(Programs[i], false); else key.SetValue(Programs[i], old[i]);
        }
    }

    static List<RequirementNode> Requirements(RequirementForm form)
    {
        return (List<RequirementNode>)Example.Field(form, "m_requirements");
    }

    static TreeNode Node(TreeNodeCollection nodes, string text)
    {
        // Depth-first search returning the first node in tree order with that text, or null when
        // none matches.
        return nodes.Cast<TreeNode>().Select(n => n.Text == text ? n : Node(n.Nodes, text)).FirstOrDefault(n => n != null);
    }

    /// <summary>
    /// Clicks the box of a location on the tab shown: the tree view ticks it, then reports the click.
    /// </summary>
    static void Click(RequirementForm form, string location)
    {
        TreeView tree = Example.Find<TabControl>(form, "tabControl1").SelectedTab.Controls.OfType<TreeView>().Single();
        TreeNode node = Node(tree.Nodes, location);
        // The check is toggled before the handler is called, in the order the tree view itself
        // uses.
        node.Checked = !node.Checked;
        Example.Call(form, "treeView_NodeMouseClick", tree, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));
    }

    static void NotReachable(RequirementForm form)
    {
        // Index 1 of the tab's combo box is Not Reachable.
        Example.Find<TabControl>(form, "tabControl1").SelectedTab.Controls.OfType<ComboBox>().Single().SelectedIndex = 1;
    }

    static void Plus(RequirementForm form)
    {
        Example.Find<TabControl>(form, "tabControl1").SelectedTab.Controls.Find("addButton", false).OfType<Button>().Single().PerformClick();
    }

    /// <summary>
    /// Opens Verify..., lets choose tick and choose as a user does, runs Check and returns the output shown.
    /// </summary>
    static string Check(Action<RequirementForm> choose, bool flat = false)
    {
        using (RequirementForm form = new RequirementForm(flat))
        {
            form.Show();
            choose(form);
            Example.Find<Button>(form, "m_checkButton").PerformClick();
            Stopwatch watch = Stopwatch.StartNew();
            // Events are pumped while waiting so that the form can handle the process finishing.
            // The short sleep keeps the loop from spinning.
            while ((bool)Example.Field(form, "running") && watch.Elapsed.TotalSeconds < 60)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            Application.DoEvents();
            TextBox output = Example.Find<TextBox>(form, "m_resultBox");
            // The output box must be visible and fit within the client width.
            Assert.True(output.Visible && output.Right <= form.ClientSize.Width, "the output lies outside the window");
            return output.Text;
        }
    }

    [Fact]
    public void CheckRunsSwiPrologOnTheRequirement()
    {
        Example.Build();
        Assert.Contains("Solution found.", Check(f => Click(f, "b")));
        Assert.Contains("No run found.", Check(f => Click(f, "a")));

        // a checker that writes more error output than a pipe holds still ends, and its errors are shown
        string checker = Path.GetTempFileName();
        // The script writes 12000 error lines and nothing else. The run must still end, with
        // "Ended after" shown and the errors last.
        File.WriteAllText(checker, "#!/bin/sh\nseq 12000 | sed 's/.*/an error/' >&2\n");
        Process.Start("chmod", "+x " + checker).WaitForExit();
        key.SetValue("swiprolog", checker);
        string output = Check(f => Click(f, "b"));
        File.Delete(checker);
        Assert.Contains("Ended after", output);
        Assert.EndsWith("an error" + Environment.NewLine, output);
    }

    [Fact]
    public void TheRequirementFollowsEveryClick()
    {
        Example.Build();
        // b is ticked and then unticked, so only a counts and the result matches ticking a alone.
        Assert.Contains("No run found.", Check(f => { Click(f, "b"); Click(f, "b"); Click(f, "a"); }));
    }

    [Fact]
    public void AComposedRootIsMatched()
    {
        Example.Reset();
        ComposedLocation top = new ComposedLocation("top", null);
        top.ownVariables = new[] { "Z" };
        top.init.constraint = Example.Parse("Z=3", Constraint.RoleType.init);
        SimpleLocation off = new SimpleLocation("off", top);
        off.flow.constraint = Example.Parse("Z'=-1", Constraint.RoleType.flow);
        off.invariant.constraint = Example.Parse("Z>=0", Constraint.RoleType.invariant);
        ConcurrentLocation on = new ConcurrentLocation("on", top);
        SimpleLocation h1 = new SimpleLocation("h1", new ComposedLocation("heat", on));
        h1.flow.constraint = Example.Parse("Z'=2", Constraint.RoleType.flow);
        h1.invariant.constraint = Example.Parse("Z<=20", Constraint.RoleType.invariant);
        Transition start = new Transition(off, on);
        start.events = "start";
        start.guard.constraint = Example.Parse("Z<=1", Constraint.RoleType.guard);
        // Z starts at 3 in off and falls at rate 1 until Z<=1 allows start, which enters on and
        // reaches h1 inside heat.
        Assert.Contains("Solution found.", Check(f => Click(f, "h1")));
    }

    [Fact]
    public void AlternativesShareOneSlot()
    {
        Example.Build();
        // The alternative clone of aut must not break matching of b.
        Assert.True(Example.aut.addAlternative((Location)Example.aut.Clone()));
        Assert.Contains("Solution found.", Check(f => Click(f, "b")));
    }

    [Fact]
    public void EveryTabIsARequirement()
    {
        Example.Build();
        // Each tab is its own requirement: b on one tab with a on the other yields a run but no
        // solution, while b on both finds one.
        Assert.Contains("Found a run but no solution.", Check(f => { Click(f, "b"); Plus(f); Click(f, "a"); }));
        Assert.Contains("Solution found.", Check(f => { Click(f, "b"); Plus(f); Click(f, "b"); }));
    }

    [Fact]
    public void TheTabsShareOneParameterValue()
    {
        Example.Build();
        Example.sys.ownVariables = new[] { "X", "ParamP" };
        Example.go.guard.constraint = Example.Parse("X<=1 and X>=ParamP", Constraint.RoleType.guard);
        Transition toC = new Transition(Example.a, new SimpleLocation("c", Example.aut));
        toC.events = "go";
        toC.guard.constraint = Example.Parse("X>=3 and X<=ParamP", Constraint.RoleType.guard);
        // ParamP is shared by both tabs. Reaching b needs X<=1 and X>=ParamP, so ParamP<=1, while
        // reaching c needs X>=3 and X<=ParamP, so ParamP>=3. No one value fits both.
        Assert.Contains("Found a run but no solution.", Check(f => { Click(f, "b"); Plus(f); Click(f, "c"); }));
    }

    [Fact]
    public void NotReachableNegatesTheRequirement()
    {
        Example.Build();
        // Negating the tick reverses the verdicts: not reaching a finds a solution, and not
        // reaching b does not.
        Assert.Contains("Solution found.", Check(f => { Click(f, "a"); NotReachable(f); }));
        Assert.Contains("Found a run but no solution.", Check(f => { Click(f, "b"); NotReachable(f); }));
    }

    [Fact]
    public void TheVerdictComesAfterTheOutput()
    {
        Example.Build();
        // true selects the flat HyTech path, and the stub's final region line must appear before
        // the "Ended after" line.
        string output = Check(f => Click(f, "b"), true);
        Assert.True(output.IndexOf("Final region: (loc[aut]=b)") < output.IndexOf("Ended after"), output);
    }

    [Fact]
    public void CheckWithoutAPathOrWithAFileThatDoesNotRunSaysSoAndWritesNothing()
    {
        Example.Build();
        string notRunnable = Path.GetTempFileName();
        // The working directory listing is kept so the end of the test can confirm that no file
        // was left there.
        string[] files = Directory.GetFiles(".");
        foreach (string path in new[] { null, notRunnable })
        {
            // The first pass has no swipl path at all. The second points to an empty temporary
            // file, which cannot run.
            if (path == null) key.DeleteValue("swiprolog"); else key.SetValue("swiprolog", path);
            using (RequirementForm form = new RequirementForm(false))
            {
                form.Show();
                List<string> boxes = Example.MessageBoxes(() => Example.Find<Button>(form, "m_checkButton").PerformClick());
                Assert.Equal(new[] { "Problem" }, boxes);
                Assert.False(form.IsDisposed);
                // After the Problem box the window stays open and the button is back to Check,
                // ready to retry.
                Assert.Equal("Check", Example.Find<Button>(form, "m_checkButton").Text);
            }
        }
        File.Delete(notRunnable);
        Assert.Equal(files, Directory.GetFiles("."));
    }

    [Fact]
    public void RequirementsAreSavedAndOpenedWithTheirTicks()
    {
        Example.Build();
        string file = Path.GetTempFileName();
        string text;
        using (RequirementForm form = new RequirementForm(false))
        {
            form.Show();
            Click(form, "b");
            Plus(form);
            Click(form, "a");
            string both = Example.Find<TextBox>(form, "m_requirementBox").Text;
            Assert.Equal(2, Requirements(form).Count);

            // Not Reachable on the first tab puts its requirement last
            ComboBox first = form.Controls.Find("comboBox1", true).Single() as ComboBox;
            first.SelectedIndex = 1;
            text = Example.Find<TextBox>(form, "m_requirementBox").Text;
            Assert.NotEqual(both, text);
            Assert.EndsWith("Aut_Child=b)),Parameters=[],runmodel(Q1,Parameters,Combination1),assert(found(run)))", text);
            form.exportToFile(file);
        }
        using (RequirementForm form = new RequirementForm(false))
        {
            form.Show();
            // Loading must restore both tabs, their ticks, the Not Reachable choice and the same
            // generated text.
            form.loadFromFile(file);
            File.Delete(file);
            List<RequirementNode> requirements = Requirements(form);
            Assert.True(requirements[0].isCheckedByName("b", "aut"));
            Assert.False(requirements[0].reachable);
            Assert.True(requirements[1].isCheckedByName("a", "aut"));
            Assert.Equal(text, Example.Find<TextBox>(form, "m_requirementBox").Text);
            // The tree runs root, then aut, then aut's children, where b sits at index 1.
            TreeNode b = form.Controls.Find("treeView", true).OfType<TreeView>().First().Nodes[0].Nodes[0].Nodes[1];
            Assert.Equal("b", b.Text);
            Assert.True(b.Checked);
        }
    }
}
