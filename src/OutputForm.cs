using System;
using System.Windows.Forms;
using HybridAutomaton.Automaton;

namespace HybridAutomaton
{
    /// <summary>
    /// Shows the code generated for the current automaton by the chosen backend.
    /// </summary>
    public partial class OutputForm : Form
    {
        private bool m_ok;

        public OutputForm(bool flat)
        {
            InitializeComponent();
            try
            {
                m_codeBox.Lines = flat ? LocationManager.GetInstance().toHyTech() : LocationManager.GetInstance().ToCLP();
                m_ok = true;
            }
            catch (Exception e)
            {
                m_ok = false;
                MessageBox.Show(String.Format("A problem occurred during code generation: {0}", e.Message),
                            "Problem",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// returns whether the code could be generated
        /// </summary>
        public bool ok()
        {
            return m_ok;
        }
    }
}
