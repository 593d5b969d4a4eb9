using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using HybridAutomaton;
using HybridAutomaton.Automaton;
using Microsoft.Win32;
using Xunit;

public class VerifyTests
{
    static object Field(object target, string name)
    {
        return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
    }

    static List<RequirementNode> Requirements(RequirementForm form)
    {
        return (List<RequirementNode>)Field(form, "m_requirements");
    }

    static void Tick(RequirementForm form, string location)
    {
        Requirements(form).Last().checkByName(location, "aut", true);
        form.GetType().GetMethod("updateRequirement", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null);
    }

    /// <summary>
    /// Runs Check as a user does, with Options &gt; Path to SWI set, and returns the output shown.
    /// </summary>
    static string Check(string location)
    {
        using (RequirementForm form = new RequirementForm(false))
        {
            form.Show();
            Tick(form, location);
            Example.Find<Button>(form, "m_checkButton").PerformClick();
            Stopwatch watch = Stopwatch.StartNew();
            while ((bool)Field(form, "running") && watch.Elapsed.TotalSeconds < 60)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            Application.DoEvents();
            TextBox output = Example.Find<TextBox>(form, "textBox2");
            Assert.True(output.Visible && output.Right <= form.ClientSize.Width, "the output lies outside the window");
            return output.Text;
        }
    }

    [Fact]
    public void CheckRunsSwiPrologOnTheRequirement()
    {
        Example.Build();
        RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\HieroMate");
        object old = key.GetValue("swiprolog");
        key.SetValue("swiprolog", "/usr/bin/swipl");
        try
        {
            Assert.Contains("Solution found.", Check("b"));
            Assert.Contains("No run found.", Check("a"));
        }
        finally
        {
            if (old == null) key.DeleteValue("swiprolog"); else key.SetValue("swiprolog", old);
        }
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
            Tick(form, "b");
            Example.Find<Button>(form, "addButton").PerformClick();
            Tick(form, "a");
            string both = Example.Find<TextBox>(form, "textBox1").Text;
            Assert.Equal(2, Requirements(form).Count);

            // Not Reachable on the first tab puts its requirement last
            ComboBox first = form.Controls.Find("comboBox1", true).Single() as ComboBox;
            first.SelectedIndex = 1;
            text = Example.Find<TextBox>(form, "textBox1").Text;
            Assert.NotEqual(both, text);
            Assert.EndsWith("Aut_Child=b)),Parameters=[],runmodel(Q,Parameters,Combination),assert(found(run))", text);
            form.exportToFile(file);
        }
        using (RequirementForm form = new RequirementForm(false))
        {
            form.Show();
            form.loadFromFile(file);
            File.Delete(file);
            List<RequirementNode> requirements = Requirements(form);
            Assert.True(requirements[0].isCheckedByName("b", "aut"));
            Assert.False(requirements[0].reachable);
            Assert.True(requirements[1].isCheckedByName("a", "aut"));
            Assert.Equal(text, Example.Find<TextBox>(form, "textBox1").Text);
            TreeNode b = form.Controls.Find("treeView", true).OfType<TreeView>().First().Nodes[0].Nodes[0].Nodes[1];
            Assert.Equal("b", b.Text);
            Assert.True(b.Checked);
        }
    }
}
