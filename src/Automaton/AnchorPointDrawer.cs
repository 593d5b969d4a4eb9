/*
 * Draws an anchor point as a filled black rectangle; invalidating it marks the owning transition
 * for redraw rather than setting this drawer's own dirty flag.
 */
using System;
using System.Drawing;

namespace HybridAutomaton.Automaton {
    [Serializable()]
    class AnchorPointDrawer : EntityDrawer {

        private AnchorPoint anchor;

        internal override void invalidate() {
            anchor.Transition.invalidate();
        }

        internal override void draw(Graphics g) {
            g.FillRectangle(Brushes.Black, Rect);
        }

        internal AnchorPointDrawer(AnchorPoint _anchor, Rectangle _rect) {
            anchor = _anchor;
            Rect = _rect;
        }
    }
}
