/*
 * Base for drawable entity renderers: holds a bounding rectangle whose coordinates and size are
 * snapped down to a 10-unit grid, plus a dirty flag. Every geometry setter sets the flag through
 * invalidate, update clears it, and subclasses supply draw.
 */
using System;
using System.Drawing;

namespace HybridAutomaton.Automaton {
    [Serializable()]
    abstract class EntityDrawer {
        /// <summary>
        /// Shared by all drawers; changing it affects how every later coordinate is snapped.
        /// </summary>
        protected static int gridSize = 10;
        private bool dirty;           // needs redraw
        private Rectangle rect;     // bounding rectangle of the drawn entity

        internal bool Dirty {
            get { return dirty; }
            set { dirty = value; }
        }

        internal virtual void invalidate() {
            Dirty = true;
        }

        internal virtual void update(Graphics g) {
            Dirty = false;
        }

        /// <summary>
        /// Assigns through the four virtual setters, so snapping, overrides and invalidation all
        /// apply to each component.
        /// </summary>
        public virtual Rectangle Rect {   //Getter and Setter of the rectangle
            get { return rect; }
            set {
                X = value.X;
                Y = value.Y;
                Width = value.Width;
                Height = value.Height;
            }
        }

        public virtual int X {
            get { return rect.X; }
            set {
                invalidate();
                // Integer division truncates toward zero: 57 becomes 50, and -7 becomes 0.
                rect.X = (value / gridSize) * gridSize;
            }
        }

        public virtual int Y {
            get { return rect.Y; }
            set {
                invalidate();
                rect.Y = (value / gridSize) * gridSize;
            }
        }

        public virtual int Height {
            get { return rect.Height; }
            set {
                invalidate();
                rect.Height = (value / gridSize) * gridSize;
            }
        }

        public virtual int Width {
            get { return rect.Width; }
            set {
                invalidate();
                rect.Width = (value / gridSize) * gridSize;
            }
        }

        internal abstract void draw(Graphics g);
    }
}
