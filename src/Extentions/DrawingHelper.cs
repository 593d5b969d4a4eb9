/*
 * Keeps one shared arrow pen, one regular font and one bold font, each created on first use and
 * reused afterwards. Callers needing a different pen get a modified clone, so the shared pen is
 * never changed. The extension methods measure text in these fonts and stack line sizes
 * vertically.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace HybridAutomaton.Extentions
{
    static class DrawingHelper
    {
        static private Pen s_arrowpen;
        static private Font s_font;
        private static Font s_boldFont;

        static internal Pen arrowpen()
        {
            if (s_arrowpen == null)
            {
                s_arrowpen = new Pen(Color.Black);
                s_arrowpen.CustomEndCap = new AdjustableArrowCap(5, 10);
            }
            return s_arrowpen;
        }

        /// <summary>
        /// The action is applied to a clone, so changes such as a wider stroke never alter the pen
        /// returned by arrowpen().
        /// </summary>
        static public Pen arrowpen(Action<Pen> action)
        {
            Pen result = (Pen)(arrowpen().Clone());
            action(result);
            return result;
        }

        static internal Font sansSerif12()
        {
            if (s_font == null)
            {
                s_font = new Font(FontFamily.GenericSansSerif, 12);
            }
            return s_font;
        }

        static public Font sansSerif12Bold()
        {
            if (s_boldFont == null)
            {
                s_boldFont = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Bold);
            }
            return s_boldFont;
        }

        static internal Size printedSizeSansSerif12Bold(this string s, Graphics g)
        {
            return g.MeasureString(s, DrawingHelper.sansSerif12Bold()).ToSize();
        }

        static internal Size printedSizeSansSerif12(this string s, Graphics g)
        {
            return g.MeasureString(s, DrawingHelper.sansSerif12()).ToSize();
        }

        static internal Size printedSizeSansSerif12(this List<string> _labeling, Graphics g, int lineSpace, Predicate<string> bold)
        {
            Size result = new Size(0,0);
            foreach(string s in _labeling)
            {
                result = result.addVertical(g.MeasureString(s,bold(s)?sansSerif12Bold():sansSerif12()).ToSize());
                result.Height += lineSpace;
            }
            return result;
        }

        static public Size addVertical(this Size s1, Size s2)
        {
            return new Size(Math.Max(s1.Width, s2.Width), s1.Height + s2.Height);
        }


    }
}
