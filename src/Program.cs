/*
 * Starts the program by running the main window on an STA thread.
 */
using System;
using System.Windows.Forms;

namespace HybridAutomaton
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new MainForm());
        }
    }
}
