/*
 * Shows and edits one location's name, own variables, init, flow and invariant constraints, and
 * the events and guards of its outgoing transitions. All reading and writing goes through the
 * given EditLocation. The constructor fills the fields and builds one row of controls for each
 * outgoing transition. The variable buttons apply each change at once through VarAction. The OK
 * handler first parses every changed constraint box and only then applies the name, events and
 * constraints, so a parse error stops the whole OK step before anything is applied.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using HybridAutomaton.Actions;
using HybridAutomaton.Automaton;
using HybridAutomaton.ExpressionParser;

namespace HybridAutomaton
{
    /// <summary>
    /// The location dialog: shows and edits a location only through the action it is given.
    /// </summary>
    public partial class LocationPropertyForm : Form
    {
        private EditLocation m_action;
        /// <summary>
        /// The three lists are parallel: index i holds one outgoing transition together with its
        /// events box and guard box, in the order of outTransitions.
        /// </summary>
        private List<Transition> m_transitions = new List<Transition>();
        private List<TextBox> m_eventBoxes = new List<TextBox>();
        private List<TextBox> m_guardBoxes = new List<TextBox>();

        public LocationPropertyForm(EditLocation action, bool flat)
        {
            InitializeComponent();
            m_action = action;
            Location l = action.location();

            m_nameBox.Text = l.name;
            foreach (string v in action.VarAction.ownVariables())
                m_variablesList.Items.Add(v);
            m_inheritedBox.Text = string.Join(", ", action.VarAction.inheritedVariables().ToArray());

            m_initBox.Text = l.init.constraint.ToString();
            m_flowBox.Text = l.flow.constraint.ToString();
            m_invariantBox.Text = l.invariant.constraint.ToString();
            // with the HyTech backend the fields that would make the automaton non-flat are read-only
            m_initBox.ReadOnly = flat && l is SimpleLocation;
            m_flowBox.ReadOnly = flat && l is ContainerLocation;
            m_invariantBox.ReadOnly = flat && l is ContainerLocation;

            foreach (Transition t in l.outTransitions)
            {
                // Rows are 28 pixels apart, at y = 5, 33, 61 and so on; the panel's AutoScroll
                // reaches rows below its 150-pixel height.
                int y = 5 + 28 * m_transitions.Count;
                Label target = new Label() { Text = t.end.name, Location = new Point(5, y + 3), Size = new Size(100, 20) };
                TextBox events = new TextBox() { Text = t.events, Location = new Point(110, y), Size = new Size(120, 20) };
                TextBox guard = new TextBox() { Text = t.guard.constraint.ToString(), Location = new Point(235, y), Size = new Size(225, 20) };
                m_transitionsPanel.Controls.AddRange(new Control[] { target, events, guard });
                m_transitions.Add(t);
                m_eventBoxes.Add(events);
                m_guardBoxes.Add(guard);
            }
        }

        private void m_addVariableButton_Click(object sender, EventArgs e)
        {
            string variable = m_variableBox.Text.Trim();
            // The list shows the variable only when VarAction.add returns true; otherwise the
            // typed text stays in the box.
            if (variable != "" && m_action.VarAction.add(variable))
            {
                m_variablesList.Items.Add(variable);
                m_variableBox.Text = "";
            }
        }

        private void m_removeVariableButton_Click(object sender, EventArgs e)
        {
            string variable = m_variablesList.SelectedItem as string;
            // remove runs only if mayRemove allows it, and the list changes only if remove reports
            // success.
            if (variable != null && m_action.VarAction.mayRemove(variable) && m_action.VarAction.remove(variable))
            {
                m_variablesList.Items.Remove(variable);
            }
        }

        /// <summary>
        /// parses a field if its text was changed; returns false after a message if it does not parse
        /// </summary>
        private bool parse(string field, TextBox box, ConstraintRef target, Constraint.RoleType role, Dictionary<ConstraintRef, Constraint> changes)
        {
            // Text that equals the printed constraint counts as untouched: it is not parsed and no
            // change is recorded.
            if (box.Text == target.constraint.ToString())
                return true;
            Constraint c;
            try
            {
                c = ConstraintParser.Parse(box.Text);
            }
            catch (FormatException e)
            {
                MessageBox.Show(string.Format("The {0} does not parse: {1}", field, e.Message), "Wrong constraint", MessageBoxButtons.OK, MessageBoxIcon.Error);
                box.Focus();
                return false;
            }
            c.Role = role;
            // Example: the printed text is "X>=5" and the user types "X >= 5". The texts differ,
            // so the text is parsed, but it prints the same, so nothing is recorded.
            if (c.ToString() != target.constraint.ToString())
                changes[target] = c;
            return true;
        }

        private void m_okButton_Click(object sender, EventArgs e)
        {
            Location l = m_action.location();
            Dictionary<ConstraintRef, Constraint> changes = new Dictionary<ConstraintRef, Constraint>();
            // The fields are checked in order init, flow, invariant, then each guard; the first
            // failure shows a message, focuses that box, and returns before any edit.
            if (!parse("init", m_initBox, l.init, Constraint.RoleType.init, changes)
                || !parse("flow", m_flowBox, l.flow, Constraint.RoleType.flow, changes)
                || !parse("invariant", m_invariantBox, l.invariant, Constraint.RoleType.invariant, changes))
                return;
            for (int i = 0; i < m_transitions.Count; i++)
            {
                if (!parse("guard to " + m_transitions[i].end.name, m_guardBoxes[i], m_transitions[i].guard, Constraint.RoleType.guard, changes))
                    return;
            }

            // editName and editEvent are called for every row, whatever was typed; only
            // constraints are filtered by the changes map.
            m_action.editName(m_nameBox.Text);
            for (int i = 0; i < m_transitions.Count; i++)
            {
                m_action.editEvent(m_transitions[i], m_eventBoxes[i].Text);
            }
            foreach (KeyValuePair<ConstraintRef, Constraint> change in changes)
            {
                m_action.editConstraint(change.Key, change.Value);
            }
            // Setting DialogResult closes the modal dialog; the earlier returns leave it open for
            // correction.
            DialogResult = DialogResult.OK;
        }
    }
}
