/*
 * Draws hybrid-automaton locations with GDI+ and handles hit tests on them: a body with cut
 * corners, a grey title tab holding the name, labeling lines for the invariant and flow, an
 * optional start bubble with an arrow, and the outgoing transitions. draw first calls update,
 * which rebuilds the size, shapes and hit regions only while Dirty. invalidate marks the father
 * and the in and out transitions as well. Moving or resizing a drawer shifts its out transitions
 * and makes the father container push the siblings away. The container drawer updates its children
 * first, then fits itself around their overall regions, and routes hit tests down to them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;

using HybridAutomaton.Extentions;

using Automaton.Extentions;

namespace HybridAutomaton.Automaton
{
    /// <summary>
    /// An abstract class that implements the drawing for a location. Specific drawings 
    /// for different locations respectively implemented in subclasses.
    /// </summary>
    [Serializable]
    abstract class LocationDrawer : EntityDrawer
    {
        /// <summary>
        /// Layout constants in pixels and shared GDI+ brushes and pens, used by every location
        /// drawer.
        /// </summary>
        static class Parameters
        {
            public static Color textColor = Color.Black;
            public static Brush textBrush = new SolidBrush(textColor);

            /// <summary>
            /// Diameter of the start bubble and its gap to the body's left edge; the start arrow
            /// spans that gap.
            /// </summary>
            public static int initialBubbleSize = 16;
            public static int initialBubbleDistance = 24;

            public static Int32 leftInnerMargin = 5;
            public static Int32 topInnerMargin = 2;

            /// <summary>
            /// Extra width added to the measured name in titleRegion.
            /// </summary>
            public static Int32 minTitleSpace = 30;

            public static Int32 rightTitleMargin = 20;
            public static Int32 bottomTitleMargin = 3;

            public static Int32 topClientMargin = 5;

            public static Int32 roundedCornerOffset = 5;
            public static Int32 rightInnerMargin = 2;
            public static Int32 labelingLineSpace = 2;
            public static Int32 minLabelingHeight = 20;
            public static Int32 bottomInnerMargin = 2;

            /// <summary>
            /// Both body brushes are white, so an active location stands out only through its
            /// thicker border pen.
            /// </summary>
            public static Brush activeBrush = new SolidBrush(Color.White);
            public static Brush inactiveBrush = new SolidBrush(Color.White);

            public static Pen activeBorderPen = new Pen(Color.Black, 2.5f);
            public static Pen inactiveBorderPen = new Pen(Color.Black, 1.0f);

            /// <summary>
            /// A pen of width 0 draws one-pixel lines in GDI+.
            /// </summary>
            public static Pen activeLinePen = new Pen(Color.Black, 0.0f);
            public static Pen inactiveLinePen = new Pen(Color.Black, 0.0f);

            public static Brush titleBrush = new SolidBrush(Color.LightGray);
        }

        /// <summary>
        /// Outline plus start bubble plus the regions of the out transitions; containers use it for
        /// their bounds and hit tests. It is not serialized, so it is null after deserialization
        /// until update builds it.
        /// </summary>
        [NonSerialized]
        private Region m_overallRegion;

        /// <summary>
        /// The body outline only; locationAt tests against it.
        /// </summary>
        [NonSerialized]
        private Region m_region;
        [NonSerialized]
        private GraphicsPath m_outlineShape;
        [NonSerialized]
        private GraphicsPath m_titleShape;

        protected Location location;

        /// <summary>
        /// When set, the labeling and any children are hidden and a button is drawn in the title
        /// row.
        /// </summary>
        bool collapsed;

        /// <summary>
        /// Returns the first out transition whose region contains p, or null when none does.
        /// </summary>
        public virtual Transition transitionAt(Point p)
        {
            return location.outTransitions.Find(delegate(Transition t)
            {
                return t.region.IsVisible(p);
            });
        }

        /// <summary>
        /// Only the body counts here; the bubble and the transitions do not.
        /// </summary>
        internal virtual Location locationAt(Point p)
        {
            if (m_region.IsVisible(p))
            {
                return location;
            }

            return null;
        }

        internal bool Collapsed
        {
            get { return collapsed; }
            set { collapsed = value; }
        }

        /// <summary>
        /// A parameterless Region is infinite in GDI+, so hit tests match any point until update
        /// replaces these regions.
        /// </summary>
        internal LocationDrawer(Location _loc)
        {
            location = _loc;
            m_region = new Region();
            m_overallRegion = new Region();
        }

        /// <summary>
        /// Paint order matters: the bubble first, then the body and title fills, then the title
        /// line and border over them, then text, then transitions.
        /// </summary>
        internal override void draw(Graphics g)
        {
            update(g);

            #region Drawing objects
            Brush brush = location.Active ? Parameters.activeBrush : Parameters.inactiveBrush;

            Pen borderPen = location.Active ? Parameters.activeBorderPen : Parameters.inactiveBorderPen;
            Pen linePen = location.Active ? Parameters.activeLinePen : Parameters.inactiveLinePen;
            #endregion 

            if (location.Initial)
            {
                drawInitialBubble(g);
            }

            // The title tab is filled after the body so it covers the body's top-left corner.
            g.FillPath(brush, m_outlineShape);
            g.FillPath(Parameters.titleBrush, m_titleShape);

            g.DrawPath(linePen, m_titleShape);
            g.DrawPath(borderPen, m_outlineShape);

            // Uses the same inner-margin offsets as titleRegion, so the text sits in the measured
            // title area.
            g.DrawString(location.name, DrawingHelper.sansSerif12(), Parameters.textBrush, X + Parameters.leftInnerMargin, Y + Parameters.topInnerMargin);

            if (!collapsed)
            {
                // Puts the first line below the title. With a name 19 px high it gives Y + 2 + 19
                // + 3 + 5 = Y + 29, the top that clientRegion uses.
                int labelY = Y + Parameters.topInnerMargin + DrawingHelper.printedSizeSansSerif12(location.name, g).Height + Parameters.bottomTitleMargin + Parameters.topClientMargin;

                #region Drawing labeling
                foreach (string s in this.labeling())
                {
                    // Each line from labeling() has the form "I: expr" or "F: expr".
                    int firstColon = s.IndexOf(':');

                    // Keeps the colon, so "I: x<=5" gives the bold label "I:". A line without a
                    // colon has an empty label.
                    string label = firstColon >= 0 ? s.Substring(0, firstColon + 1) : "";

                    int labelX;
                    string str;
                    int lineHeight;

                    // Skips the colon and the space after it: for "I: x<=5", firstColon is 1 and
                    // the condition is "x<=5".
                    string condition = firstColon >= 0 ? s.Substring(firstColon + 2) : s;
                    int conditionHeight = DrawingHelper.printedSizeSansSerif12(condition, g).Height;

                    int singleSpaceWidth = DrawingHelper.printedSizeSansSerif12(" ", g).Width;

                    // The row is as tall as the taller of the condition and the bold label.
                    lineHeight = Math.Max(conditionHeight, DrawingHelper.printedSizeSansSerif12Bold(label, g).Height);

                    g.DrawString(label, DrawingHelper.sansSerif12Bold(), Parameters.textBrush, X + Parameters.leftInnerMargin, labelY);

                    str = "";
                    labelX = X + DrawingHelper.printedSizeSansSerif12Bold(label, g).Width + Parameters.leftInnerMargin;

                    // Characters build up in str until a separator. An apostrophe is not drawn;
                    // the text before it is flushed and a dot is placed over that text. Spaces and
                    // the operators = - + < > end a chunk that includes them.
                    for (int i = 0; i < condition.Length; i++)
                    {
                        char cur = condition[i];

                        if (cur == '\'')
                        {
                            g.DrawString(str, DrawingHelper.sansSerif12(), Parameters.textBrush, labelX, labelY);
                            // Here and after an operator below, one space's width is taken off the
                            // measured width to cancel the padding GDI+ adds when it measures a string.
                            int extraWidth = DrawingHelper.printedSizeSansSerif12(str, g).Width - singleSpaceWidth;

                            // Centres a 3x3 dot over the chunk just drawn, at the top of the row.
                            g.FillEllipse(Parameters.textBrush, (labelX + extraWidth / 2) + 1, labelY, 3, 3);

                            labelX += extraWidth;

                            str = "";
                           
                        }
                        else if (cur == ' ' || cur == '=' || cur == '-' || cur == '+' || cur == '<' || cur == '>')
                        {
                            // For "x<=5", '<' flushes "x<", '=' flushes "=", and "5" is left for
                            // the final draw after the loop.
                            str += cur;

                            g.DrawString(str, DrawingHelper.sansSerif12(), Parameters.textBrush, labelX, labelY);

                            // Chunks ending in a space advance by their full measured width.
                            // Operator chunks give back one space's width, as the apostrophe case
                            // does.
                            if (cur == ' ')
                            {
                                labelX += DrawingHelper.printedSizeSansSerif12(str, g).Width;
                            }
                            else
                            {
                                labelX += DrawingHelper.printedSizeSansSerif12(str, g).Width - singleSpaceWidth;
                            }

                            str = "";
                        }
                        else
                        {
                            str += cur;
                        }
                    }

                    // Draws whatever follows the last separator, or the whole condition if it had
                    // none.
                    g.DrawString(str, DrawingHelper.sansSerif12(), Parameters.textBrush, labelX, labelY);

                    // The same 2 px spacing is passed to the measuring helper in clientRegion, so
                    // the drawn rows match the computed height.
                    labelY += lineHeight + Parameters.labelingLineSpace;
                }
                #endregion
            }
            else
            {
                // A collapsed location shows the button instead of its labeling.
                g.DrawPath(linePen, collapsedButton(g));
            }
            // Also adds each transition's region to the overall region.
            drawTransitions(g);
        }

        /// <summary>
        /// Builds at most two lines, the invariant first and then the flow. A constraint whose text
        /// is "true" is left out, so the list can be empty.
        /// </summary>
        private List<string> labeling()
        {
            List<string> l = new List<string>();

            string c = location.invariant.constraint.ToString();
            string f = location.flow.constraint.ToString();

            if (c != "true")
            {
                l.Add("I: " + location.invariant.constraint.ToString());
            }
            if (f != "true")
            {
                l.Add("F: " + location.flow.constraint.ToString());
            }

            return l;
        }

        /// <summary>
        /// Name size plus 30 px of width, and 30 px more when collapsed to make room for the
        /// button. A 50x19 name gives 80x19, or 110x19 when collapsed.
        /// </summary>
        protected Region titleRegion(Graphics g)
        {
            return new Region(new Rectangle(new Point(X + Parameters.leftInnerMargin, Y + Parameters.topInnerMargin), DrawingHelper.printedSizeSansSerif12(location.name, g) + new Size(Parameters.minTitleSpace + (collapsed ? 30 : 0), 0)));
        }

        /// <summary>
        /// Positioned where draw starts the labeling rows; collapsed locations measure no labeling.
        /// </summary>
        protected virtual Region clientRegion(Graphics g)
        {
            Size s = !collapsed ? DrawingHelper.printedSizeSansSerif12(labeling(), g, Parameters.labelingLineSpace, delegate(string str)
            {
                return str.Contains(":");
            }) : new Size(0, 0);

            // Keeps a 20 px body even when there is no labeling or it is collapsed.
            s.Height = Math.Max(s.Height, Parameters.minLabelingHeight);

            return new Region(new Rectangle(new Point(X + Parameters.leftInnerMargin, Y + DrawingHelper.printedSizeSansSerif12(location.name, g).Height + Parameters.topInnerMargin + Parameters.bottomTitleMargin + Parameters.topClientMargin), s));
        }

        /// <summary>
        /// The Width by Height rectangle at X, Y with each corner cut off diagonally by
        /// roundedCornerOffset.
        /// </summary>
        private GraphicsPath outlineShape()
        {
            Point[] polygon = new Point[]{new Point(X + Parameters.roundedCornerOffset, Y), 
                                          new Point(X + Width - Parameters.roundedCornerOffset, Y),
                                          new Point(X + Width, Y + Parameters.roundedCornerOffset),
                                          new Point(X + Width, Y + Height - Parameters.roundedCornerOffset),
                                          new Point(X + Width - Parameters.roundedCornerOffset, Y + Height),
                                          new Point(X + Parameters.roundedCornerOffset, Y + Height),
                                          new Point(X, Y + Height - Parameters.roundedCornerOffset),
                                          new Point(X, Y + Parameters.roundedCornerOffset)};

            GraphicsPath path = new GraphicsPath();
            path.AddPolygon(polygon);

            return path;
        }

        /// <summary>
        /// A tab at the top-left whose bottom-right corner is cut. With X = Y = 0 and a 50x19 name,
        /// it ends at right 50 + 20 + 5 = 75 and bottom 19 + 3 = 22.
        /// </summary>
        private GraphicsPath titleShape(Graphics g)
        {
            Size titleSize = DrawingHelper.printedSizeSansSerif12(location.name, g);

            int bottom = Y + titleSize.Height + Parameters.bottomTitleMargin;
            int right = X + titleSize.Width + Parameters.rightTitleMargin + Parameters.roundedCornerOffset;

            Point[] polygon = new Point[]{new Point(X + Parameters.roundedCornerOffset, Y), 
                                          new Point(right, Y),
                                          new Point(right, bottom - Parameters.roundedCornerOffset),
                                          new Point(right - Parameters.roundedCornerOffset, bottom),
                                          new Point(X, bottom),
                                          new Point(X, Y + Parameters.roundedCornerOffset)};

            GraphicsPath path = new GraphicsPath();
            path.AddPolygon(polygon);

            return path;
        }

        /// <summary>
        /// A square 10 px right of the title tab, centred vertically on the body, with a downward V
        /// inside it. For a name 19 px high the side is 19 + 3 - 5 = 17.
        /// </summary>
        private GraphicsPath collapsedButton(Graphics g)
        {
            Size titleSize = DrawingHelper.printedSizeSansSerif12(location.name, g);

            int left = X + titleSize.Width + Parameters.rightTitleMargin + Parameters.roundedCornerOffset + 10;

            int size = titleSize.Height + Parameters.bottomTitleMargin - Parameters.roundedCornerOffset;

            Rectangle rect = new Rectangle(left, Y + Height / 2 - size / 2, size, size);

            Point[] polygon = new Point[]{new Point(rect.X + 3, rect.Y + 5), 
                                          new Point(rect.X + rect.Width / 2, rect.Y + rect.Height - 5),
                                          new Point(rect.X + rect.Width  - 3, rect.Y + 5)
                                         };

            GraphicsPath path = new GraphicsPath();

            path.AddRectangle(rect);
            path.AddLines(polygon);

            return path;
        }

        /// <summary>
        /// A 16x16 square to the left of the body, ending 24 px before X and centred vertically.
        /// For X = 100, Y = 50 and Height = 40 it is (60, 62, 16, 16).
        /// </summary>
        private Rectangle initialBubbleRectangle()
        {
            return new Rectangle(X - Parameters.initialBubbleSize - Parameters.initialBubbleDistance, Y + (Height - Parameters.initialBubbleSize) / 2, Parameters.initialBubbleSize, Parameters.initialBubbleSize);
        }

        /// <summary>
        /// The arrow runs from the bubble's right edge to the body's left edge at mid-height;
        /// arrowpen receives a delegate that sets a 5x5 arrow end cap.
        /// </summary>
        private void drawInitialBubble(Graphics g)
        {
            g.FillEllipse(new SolidBrush(Color.Black), initialBubbleRectangle());

            g.DrawLine(DrawingHelper.arrowpen(delegate(Pen p)
            {
                p.CustomEndCap = new AdjustableArrowCap(5.0f, 5.0f);
            }), X - Parameters.initialBubbleDistance, Y + Height / 2, X, Y + Height / 2);
        }

        /// <summary>
        /// Rectangle is a struct, so Inflate changes only this copy and the caller's rectangle
        /// stays as it was.
        /// </summary>
        private static Rectangle inflatedRect(Rectangle rect, int amount)
        {
            rect.Inflate(amount, amount);
            return rect;
        }

        /// <summary>
        /// Acts when this body and l, each grown by gridSize on every side, overlap. This drawer
        /// then moves beside l with a 2*gridSize gap, along whichever axis needs the shorter move.
        /// </summary>
        internal void ensureSpacingTo(Location l)
        {
            if (inflatedRect(l.Rect, gridSize).IntersectsWith(inflatedRect(Rect, gridSize)))
            {
                // The test compares centres: 2*(X - l.X) < l.Width - Width holds when this centre
                // lies left of l's centre, and then this body goes to l's left. Example: gridSize
                // 10, l at 100 with width 50, this at 110 with width 40. The centres are 125 and
                // 130, so xd = 100 - 110 + 50 + 20 = 60 and X becomes 170.
                int xd = l.X - X + ((2 * (X - l.X) < (l.Width - Width)) ? (-(Width + 2 * gridSize)) : l.Width + 2 * gridSize);
                int yd = l.Y - Y + ((2 * (Y - l.Y) < (l.Height - Height)) ? (-(Height + 2 * gridSize)) : l.Height + 2 * gridSize);

                // On a tie the Y move is taken. Setting X or Y goes through the setters below,
                // which can set off further spacing among the siblings.
                if (Math.Abs(xd) < Math.Abs(yd))
                {
                    X = X + xd;                   
                }
                else
                {
                    Y = Y + yd;                   
                }
            }
        }

        internal override void update(Graphics g)
        {
            // The layout is recomputed only while Dirty, which base.update clears at
            // the end. The size comes from the union of the title and client regions, plus the
            // inner margins and one grid step.
            if (Dirty)
            {
                // Both regions begin at the inner margins, so the union's bounds measure the
                // content only.
                Region cR = titleRegion(g);
                cR.Union(clientRegion(g));

                // SizeF.ToSize truncates the fractions.
                Size size = cR.GetBounds(g).Size.ToSize();

                // These setters may make the father push siblings away when the size changes.
                Width = size.Width + Parameters.rightInnerMargin + gridSize;
                Height = size.Height + Parameters.bottomInnerMargin + gridSize;

                // The shapes read Width and Height, so they must be built after the size is set.
                m_outlineShape = outlineShape();
                m_titleShape = titleShape(g);

                // m_region stays the bare outline; the clone is the one extended by the bubble and
                // transitions.
                m_region = new Region(m_outlineShape);
                m_overallRegion = m_region.Clone();
                if (location.Initial)
                {
                    m_overallRegion.Union(initialBubbleRectangle());
                }

                foreach (Transition t in location.outTransitions)
                {
                    // Each transition is updated before its region is read.
                    t.update(g);
                    m_overallRegion.Union(t.region);
                }

                base.update(g);
            }
        }

        /// <summary>
        /// Joins this body's centre to each alternative's centre with a 15 px hatched line. A null
        /// list draws nothing.
        /// </summary>
        internal void drawAlternatives(Graphics g)
        {
            if (location.alternatives() != null)
            {
                foreach (Location l in location.alternatives())
                {
                    using (HatchBrush hatch = new HatchBrush(HatchStyle.LargeConfetti, Color.Gray, Color.White))
                    using (Pen pen = new Pen(hatch, 15))
                        g.DrawLine(pen, X + Width / 2, Y + Height / 2, l.X + l.Width / 2, l.Y + l.Height / 2);
                }
            }
        }

        /// <summary>
        /// Reads X back after setting it to get the actual shift and moves the out transitions by
        /// it. After a real move the father container respaces its other children around this one.
        /// </summary>
        override public int X
        {
            get
            {
                return base.X;
            }
            set
            {
                int old = X;
                base.X = value;

                int difference = X - old;

                location.outTransitions.ForEach(delegate(Transition t)
                {
                    t.move(difference, 0);
                });

                if (difference != 0 && location.Father != null)
                {
                    ((ContainerLocationDrawer)location.Father.drawer).ensureSpacingOfChildren(location);
                }
            }
        }

        /// <summary>
        /// Same as X, on the vertical axis.
        /// </summary>
        override public int Y
        {
            get
            {
                return base.Y;
            }
            set
            {
                int old = Y;
                base.Y = value;

                int difference = Y - old;

                location.outTransitions.ForEach(delegate(Transition t)
                {
                    t.move(0, difference);
                });

                if (difference != 0 && location.Father != null)
                {
                    ((ContainerLocationDrawer)location.Father.drawer).ensureSpacingOfChildren(location);
                }
            }
        }

        /// <summary>
        /// Returns at once when already dirty, which ends the spread among father, transitions and
        /// this drawer. Otherwise it marks the father and every in and out transition before
        /// itself.
        /// </summary>
        internal override void invalidate()
        {
            if (!Dirty)
            {
                if (location.Father != null)
                {
                    location.Father.invalidate();
                }
                
                location.outTransitions.ForEach(delegate(Transition t){t.invalidate();});
                location.inTransitions.ForEach(delegate(Transition t){t.invalidate();});

                base.invalidate();
            }
        }

        /// <summary>
        /// Resizing does not move the transitions. Only a real change of size makes the father
        /// respace its children.
        /// </summary>
        override public int Height
        {
            get
            {
                return base.Height;
            }
            set
            {
                int old = Height;
                base.Height = value;

                if (old != value && location.Father != null)
                {
                    ((ContainerLocationDrawer)location.Father.drawer).ensureSpacingOfChildren(location);
                }
            }
        }

        override public int Width
        {
            get
            {
                return base.Width;
            }
            set
            {
                int old = Width;
                base.Width = value;

                if (old != value && location.Father != null)
                {
                    ((ContainerLocationDrawer)location.Father.drawer).ensureSpacingOfChildren(location);
                }
            }
        }

        /// <summary>
        /// Each draw adds the transition regions to the stored overall region again.
        /// </summary>
        private void drawTransitions(Graphics g)
        {
            location.outTransitions.ForEach(delegate(Transition t)
            {
                t.draw(g);
                m_overallRegion.Union(t.region);
            });
        }

        /// <summary>
        /// Returns a copy so callers can union into it freely. If the region is null, the copy is
        /// an infinite region.
        /// </summary>
        internal Region overallRegion()
        {
            return (m_overallRegion == null ? new Region() : m_overallRegion).Clone();
        }
    }

    /// <summary>
    /// Drawer for locations that contain child locations; its body grows to enclose them.
    /// </summary>
    [Serializable]
    class ContainerLocationDrawer : LocationDrawer
    {
        internal ContainerLocationDrawer(ContainerLocation _loc) : base(_loc) { }

        /// <summary>
        /// Children are updated first so their overall regions are current. The container's
        /// top-left is then moved to the corner of its padded client bounds, through
        /// LocationDrawer's X and Y setters, before the base layout runs.
        /// </summary>
        internal override void update(Graphics g)
        {
            if (Dirty)
            {
                ((ContainerLocation)location).children().ForEach(delegate(Location c)
                {
                    c.update(g);
                });

                RectangleF r = clientRegion(g).GetBounds(g);

                if (!Collapsed)
                {
                    base.X = (int)r.X;
                    base.Y = (int)r.Y;
                }

                base.update(g);
            }
        }

        /// <summary>
        /// Children are drawn after the container. Alternative lines come before every child body,
        /// so the bodies cover the hatched lines.
        /// </summary>
        internal override void draw(Graphics g)
        {
            base.draw(g);

            if (!Collapsed)
            {
                ((ContainerLocation)location).children().ForEach(delegate(Location c)
                {
                    ((LocationDrawer)c.drawer).drawAlternatives(g);
                });

                ((ContainerLocation)location).children().ForEach(delegate(Location c)
                {
                    c.draw(g);
                });
            }
        }

        /// <summary>
        /// Every child except l moves itself clear of l. Each move goes through that child's
        /// setters, which call this again for the moved child.
        /// </summary>
        internal void ensureSpacingOfChildren(Location l)
        {
            ((ContainerLocation)location).children().FindAll(delegate(Location c) {return c != l; }).ForEach(delegate(Location c)
            {
                ((LocationDrawer)c.drawer).ensureSpacingTo(l);
            });
        }

        /// <summary>
        /// Children are searched only when p falls on this body, and the first child that returns a
        /// hit wins. Otherwise the container itself is returned, or null if p is outside its body.
        /// </summary>
        internal override Location locationAt(Point p)
        {
            Location l = base.locationAt(p);
            Location child = null;

            if (l != null)
            {
                foreach (Location c in ((ContainerLocation)location).children())
                {
                    child = c.locationAt(p);

                    if (child != null)
                    {
                        break;
                    }
                };
            }

            return child ?? l;
        }

        /// <summary>
        /// Unions the children's overall regions into the client area and pads the bounds: 5 px
        /// left and right, and 30 px at the top for the title. Bounds of (100, 100, 200, 80) become
        /// (95, 70, 210, 110).
        /// </summary>
        protected override Region clientRegion(Graphics g)
        {
            Region region = base.clientRegion(g);

            if (!Collapsed)
            {
                foreach (Location c in ((ContainerLocation)location).children())
                {
                    region.Union(((LocationDrawer)c.drawer).overallRegion());
                }

                RectangleF rect = region.GetBounds(g);
                rect.Y -= 30;
                rect.X -= 5;

                rect.Width += 10;
                rect.Height += 30;
  
                return new Region(rect);
            }

            return region;
        }

        /// <summary>
        /// The container's own out transitions come first. Otherwise each child whose overall
        /// region contains p is asked in turn, and the first non-null answer is returned.
        /// </summary>
        public override Transition transitionAt(Point p)
        {
            Transition t = base.transitionAt(p);

            if (t == null)
            {
                foreach (Location c in ((ContainerLocation)location).children())
                {
                    if (((LocationDrawer)c.drawer).overallRegion().IsVisible(p))
                    {
                        t = c.determineActiveTransition(p);

                        if (t != null)
                        {
                            break;
                        }
                    }
                }
            }

            return t;
        }
    }

    /// <summary>
    /// Adds no behaviour; it draws exactly like a container but takes a ConcurrentLocation.
    /// </summary>
    [Serializable]
    class ConcurrentLocationDrawer : ContainerLocationDrawer
    {
        internal ConcurrentLocationDrawer(ConcurrentLocation _loc) : base(_loc) { }
    }

    /// <summary>
    /// Adds no behaviour; it draws exactly like a container but takes a ComposedLocation.
    /// </summary>
    [Serializable]
    class ComposedLocationDrawer : ContainerLocationDrawer
    {
        internal ComposedLocationDrawer(ComposedLocation _loc) : base(_loc) { }
    }
}
