/*
 * Models one edge between two locations: its trigger events, its guard constraint, and how it is
 * drawn. The start, end and anchor setters and move only mark the edge dirty; update rebuilds the
 * curve, the widened hit region and the label position on the next draw. The region must exist
 * before the label search runs, because candidate label boxes are tested against it. Creating an
 * edge registers it with both locations, and delete unregisters it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Automaton.Extentions;
using HybridAutomaton.Extentions;

namespace HybridAutomaton.Automaton
{
    [Serializable]

    public class Transition
    {
        /// <summary>
        /// Event names as split from the comma-separated events text; the empty array means the
        /// edge has no events.
        /// </summary>
        private string[] m_events;
        private ConstraintRef m_guard;
        private Location m_end;
        private Location m_start;
        private bool m_dirty;
        private Point label_position;
        /// <summary>
        /// The region and path are not serialized; they are rebuilt from the locations and anchors.
        /// </summary>
        [NonSerialized]
        private Region m_region;
        [NonSerialized]
        private System.Drawing.Drawing2D.GraphicsPath m_path;
        private List<AnchorPoint> m_anchors;

        /// <summary>
        /// The getter joins names with commas. The setter splits on commas and drops empty entries
        /// without trimming, so "a,,b" gives [a,b] and "a, b" gives ["a"," b"].
        /// </summary>
        public string events
        {
            get
            {
                string result = "";
                string separator = "";
                foreach (string s in m_events)
                {
                    result += separator + s;
                    separator = ",";
                }
                return result;
            }
            set
            {
                m_events = value.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            }
        }

        public ConstraintRef guard
        {
            get
            {
                return m_guard;
            }
            set
            {
                m_guard = value;
            }
        }

        public Location start
        {
            get
            {
                return m_start;
            }
            set
            {
                invalidate();
                m_start = value;
            }
        }

        public Location end
        {
            get
            {
                return m_end;
            }
            set
            {
                invalidate();
                m_end = value;
            }
        }

        public List<string> allEvents()
        {
            return new List<string>(m_events);
        }

        private IEnumerable<string> unchangedGlobalVars(List<string> events)
        {
            return (start.root() as ConcurrentLocation).unchangedVars(this);
        }

        /// <summary>
        /// True only when one of the given events triggers this edge and its guard changes var.
        /// </summary>
        internal bool changesVar(string var, List<string> events)
        {
            return events.SharesMemberWith(m_events) && m_guard.constraint.ChangesVariable(var);
        }

        public void invalidate()
        {
            m_dirty = true;
        }

        public AnchorPoint getAnchorPoint(Point p)
        {
            return m_anchors.Find(a => a.Rect.Contains(p));
        }

        public void delete()
        {
            invalidate();
            start.removeTransition(this);
            end.removeTransition(this);
        }

        /// <summary>
        /// Variables of the start and end locations that the guard does not change. A variable
        /// found in both locations is listed twice.
        /// </summary>
        public List<string> unchangedVars()
        {
            List<string> result = new List<string>();
            foreach (string var in m_start.allVariables())
            {
                if (!m_guard.constraint.ChangesVariable(var))
                {
                    result.Add(var);
                }
            }
            foreach (string var in m_end.allVariables())
            {
                if (!m_guard.constraint.ChangesVariable(var))
                {
                    result.Add(var);
                }
            }
            return result;
        }

        /// <summary>
        /// start and end are set first because initVisualization compares them to add the self-loop
        /// anchors. Registration with the locations comes last, once the edge is fully built.
        /// </summary>
        public Transition(Location _start, Location _end)
        {
            start = _start;
            end = _end;
            m_events = new string[] { };
            m_guard = new ConstraintRef(new ConstantConstraint(true));
            m_dirty = true;
            initVisualization();
            _start.addOutgoingTransition(this);
            _end.addIncomingTransition(this);
        }

        public Region region
        {
            get
            {
                return m_region;
            }
            private set
            {
                m_region = value;
            }
        }

        /// <summary>
        /// Activity is owned by the LocationManager singleton rather than stored here; the setter
        /// acts only on a real change.
        /// </summary>
        public bool active
        {
            get
            {
                return LocationManager.GetInstance().activeTransition == this;
            }
            set
            {
                if (value != active)
                {
                    LocationManager.GetInstance().activateTransition(this, value);
                    invalidate();
                }
            }
        }

        public void addAnchor(AnchorPoint a)
        {
            invalidate();
            if (!m_anchors.Contains(a))
            {
                m_anchors.Add(a);
            }
        }

        public void removeAnchor(AnchorPoint a)
        {
            invalidate();
            m_anchors.Remove(a);
        }


        /// <summary>
        /// Points run from the start center through each anchor (offset by 5 pixels) to the end
        /// center. The ends are then clipped to the location boxes toward their neighbours.
        /// Clipping reads points[1] and points[Count-2] before points[0] and points[Count-1] are
        /// overwritten. Without anchors, each end is therefore aimed at the other location's
        /// unclipped center.
        /// </summary>
        public void update(Graphics g)
        {
            if (m_dirty)
            {
                List<System.Drawing.Point> points = new List<System.Drawing.Point>(2 + m_anchors.Count);
                System.Drawing.Point pS = new System.Drawing.Point(start.X + (start.Width / 2), start.Y + (start.Height / 2));
                System.Drawing.Point pE = new System.Drawing.Point(end.X + (end.Width / 2), end.Y + (end.Height / 2));
                points.Add(pS);
                m_anchors.ForEach(a =>points.Add(new System.Drawing.Point(a.X+5,a.Y+5)));
                points.Add(pE);
                movePointToBounderyOfRect(ref pS, points[1], start.Rect);
                movePointToBounderyOfRect(ref pE, points[points.Count - 2], end.Rect);
                points[0] = pS;
                points[points.Count - 1] = pE;
                // zeroLength stays true only when every consecutive pair of points coincides.
                bool zeroLength = true;
                for (int i = 1; i < points.Count; i++)
                {
                    zeroLength = (points[i] == points[i - 1]);
                    if (!zeroLength)
                        break;
                }
                m_path = new System.Drawing.Drawing2D.GraphicsPath();
                m_path.AddCurve(points.ToArray());
                System.Drawing.Drawing2D.GraphicsPath tmp = (System.Drawing.Drawing2D.GraphicsPath)m_path.Clone();
                // The hit region is the curve widened to 15 pixels, so that clicks near the thin
                // curve still select it.
                Pen pen = new Pen(Color.Black, 15);
                // A degenerate path is left unwidened, since widened skips zero-length segments
                // and would return an empty shape.
                if (!zeroLength)
                {
                    tmp = widened(tmp, pen.Width);
                }
                pen.Dispose();
                region = new Region(tmp);
                // The label search intersects candidates with region, so region must be assigned
                // first.
                label_position = getLabelPosition(g);
                m_dirty = false;
            }
        }

        /// <summary>
        /// The path widened to the given width, as quadrilaterals around the segments of the
        /// flattened path: Mono's GDI+ does not implement GraphicsPath.Widen.
        /// </summary>
        private static System.Drawing.Drawing2D.GraphicsPath widened(System.Drawing.Drawing2D.GraphicsPath path, float width)
        {
            // The flattened path's consecutive points form straight segments. Each segment becomes
            // a rectangle offset by half the width along its unit normal, and Winding fill mode
            // unions overlapping rectangles. Example: (0,0)->(10,0) at width 15 has length 10 and
            // normal (0,7.5), giving corners (0,7.5), (10,7.5), (10,-7.5) and (0,-7.5).
            System.Drawing.Drawing2D.GraphicsPath flat = (System.Drawing.Drawing2D.GraphicsPath)path.Clone();
            flat.Flatten();
            PointF[] p = flat.PathPoints;
            System.Drawing.Drawing2D.GraphicsPath result = new System.Drawing.Drawing2D.GraphicsPath(System.Drawing.Drawing2D.FillMode.Winding);
            for (int i = 1; i < p.Length; i++)
            {
                double length = Math.Sqrt((p[i].X - p[i - 1].X) * (p[i].X - p[i - 1].X) + (p[i].Y - p[i - 1].Y) * (p[i].Y - p[i - 1].Y));
                if (length == 0)
                    continue;
                float nx = (float)((p[i - 1].Y - p[i].Y) * width / 2 / length);
                float ny = (float)((p[i].X - p[i - 1].X) * width / 2 / length);
                result.AddPolygon(new PointF[] { new PointF(p[i - 1].X + nx, p[i - 1].Y + ny), new PointF(p[i].X + nx, p[i].Y + ny),
                                                 new PointF(p[i].X - nx, p[i].Y - ny), new PointF(p[i - 1].X - nx, p[i - 1].Y - ny) });
            }
            return result;
        }

        public void draw(Graphics g)
        {
            update(g);
            Pen arrowpen = (active ? DrawingHelper.arrowpen(p =>p.Width =2) : DrawingHelper.arrowpen());
            if (active)
            {
                m_anchors.ForEach(a =>a.draw(g));
            }
            g.DrawPath(arrowpen, m_path);
            // An edge whose only event ends in "_silent" is drawn without a label.
            if (allEvents().Count != 1 || !allEvents()[0].EndsWith("_silent"))
            {
                g.DrawString(events, DrawingHelper.sansSerif12(), Brushes.Black, label_position);
            }
        }

        /// <summary>
        /// Fraction along the line from s to e at which the coordinate reaches a. Example: s=50,
        /// e=150, a=80 gives 0.3. If e equals s, the floating division yields an infinity or NaN.
        /// </summary>
        private static double lambda(int a, int s, int e)
        {
            return (double)(a - s) / (e - s);
        }

        /// <summary>
        /// Only a positive fraction counts, so only the side lying toward e is considered. The x at
        /// that height must fall in the interval from box_x to box_x+box_width. Example: s=(50,50),
        /// e=(50,150), box_y=80 moves s to (50,80).
        /// </summary>
        private static bool moveToHorizontalSide(ref System.Drawing.Point s, int box_y, int box_x, int box_width, System.Drawing.Point e)
        {
            double lambda;
            if ((lambda = Transition.lambda(box_y,s.Y,e.Y)) > 0)
            {
                Interval pos = new Interval(false, false, box_x, box_x + box_width);
                double result = s.X + lambda * (e.X - s.X);
                if (pos.Contains(result))
                {
                    s.X = (int)result;
                    s.Y = box_y;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Tries the top side, then the bottom side. If neither fits, X and Y are swapped so the
        /// same horizontal test handles the left and right sides, and the result is swapped back.
        /// </summary>
        private static void movePointToBounderyOfRect(ref System.Drawing.Point p1, System.Drawing.Point p2, System.Drawing.Rectangle box)
        {
            if (!Transition.moveToHorizontalSide(ref p1, box.Y, box.X, box.Width, p2))
            {
                if (!Transition.moveToHorizontalSide(ref p1, box.Y + box.Height, box.X, box.Width, p2))
                {
                    // mirror coordinates to test the left and right sides
                    System.Drawing.Point tmp_p1 = new System.Drawing.Point(p1.Y, p1.X);
                    System.Drawing.Point tmp_p2 = new System.Drawing.Point(p2.Y, p2.X);
                    if (!moveToHorizontalSide(ref tmp_p1, box.X, box.Y, box.Height, tmp_p2))
                    {
                        moveToHorizontalSide(ref tmp_p1, box.X + box.Width, box.Y, box.Height, tmp_p2);
                    }
                    p1.X = tmp_p1.Y;
                    p1.Y = tmp_p1.X;
                }
            }
        }

        /// <summary>
        /// Starts from the centre of the path's bounds and tries boxes above, left, below and right
        /// at distances 0, 5, 10 and so on. The search ends with the first box that does not touch
        /// the hit region. A silent edge gets (0,0), which draw never uses.
        /// </summary>
        private Point getLabelPosition(Graphics g)
        {
            Region tmp = new Region(m_path);
            RectangleF boundery = tmp.GetBounds(g);
            tmp.Dispose();
            if (allEvents().Count == 1 && allEvents()[0].EndsWith("_silent"))
            {
                return new System.Drawing.Point();
            }
            Size text_size = events.printedSizeSansSerif12(g);
            int x = (int)(boundery.X + (boundery.Width - text_size.Width) / 2);
            int y = (int)(boundery.Y + (boundery.Height - text_size.Height) / 2);
            System.Drawing.Point? result = null;
            int delta = 0;
            while (result == null)
            {
                result = testLabelingPosition(g, x, y - delta, text_size)
                        ?? testLabelingPosition(g, x - delta, y, text_size)
                        ?? testLabelingPosition(g, x, y + delta, text_size)
                        ?? testLabelingPosition(g, x + delta, y, text_size);
                delta = delta + 5;
            }
            return result.Value;
        }

        /// <summary>
        /// Returns the corner when the label box does not overlap the edge's hit region, otherwise
        /// null; the temporary region is disposed either way.
        /// </summary>
        private System.Drawing.Point? testLabelingPosition(Graphics g, int x, int y, Size text_size)
        {
            using (Region tmp = new Region(new Rectangle(x, y, text_size.Width, text_size.Height)))
            {
                tmp.Intersect(this.region);
                if (tmp.IsEmpty(g))
                {
                    return new System.Drawing.Point(x, y);
                }
            }
            return null;

        }

        /// <summary>
        /// Only anchors are shifted; the endpoints follow the locations, which are read again on
        /// the next update.
        /// </summary>
        public void move(int dx, int dy)
        {
            invalidate();
            m_anchors.ForEach(a =>
            {
                a.X += dx;
                a.Y += dy;
            });
        }

        private void initVisualization()
        {
            m_path = new System.Drawing.Drawing2D.GraphicsPath();
            m_anchors = new List<AnchorPoint>();
            // A self-loop would be a zero-length curve, so two anchors 35 pixels above the box, at
            // one and two thirds of its width, make it a visible loop.
            if (m_start == m_end)
            {
                addAnchor(new AnchorPoint(this, new Point(start.X + start.Width / 3, start.Y - 35)));
                addAnchor(new AnchorPoint(this, new Point(start.X + 2 * start.Width / 3, start.Y - 35)));
            }
        }

    }
}
