using System;
using System.Windows.Forms;
using HybridAutomaton.Automaton;

namespace HybridAutomaton
{
    /// <summary>
    /// The canvas: draws the whole location tree of the LocationManager on every paint.
    /// </summary>
    public class PaintArea : Panel
    {
        private Exception m_error;

        public PaintArea()
        {
            // drawing into a back buffer keeps a drag from flickering
            DoubleBuffered = true;
            ResizeRedraw = true;
        }

        /// <summary>
        /// follows the backend chosen in the main window
        /// </summary>
        public bool flat { get; set; }

        /// <summary>
        /// returns the exception thrown by the last paint, or null if it drew without one
        /// </summary>
        public Exception getError()
        {
            return m_error;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            m_error = null;
            try
            {
                Location root = LocationManager.GetInstance().rootLocation;
                if (root != null)
                {
                    root.draw(e.Graphics);
                }
            }
            catch (Exception exception)
            {
                m_error = exception;
            }
        }
    }
}
