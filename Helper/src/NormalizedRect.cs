using System.Windows;

namespace Helper
{
    /// <summary>
    /// Holds two points with normalized rectangle
    /// </summary>
    public class NormalizedRect
    {
        /// <summary>
        /// Define rectangle between Pt1 and Pt2
        /// </summary>
        Point m_pt1;

        /// <summary>
        /// Define rectangle between Pt1 and Pt2
        /// </summary>
        Point m_pt2;

        /// <summary>
        /// Default contructor: gets an empty rectangle
        /// </summary>
        public NormalizedRect()
        {
            // Both points at the origin give a zero-sized rectangle, which IsEmpty reports as
            // empty.
            m_pt1 = m_pt2 = new Point(0, 0);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pt1">Point 1</param>
        /// <param name="pt2">Point 2</param>
        public NormalizedRect(Point pt1, Point pt2)
        {
            // The points are stored as given, in any order; normalization happens only when the
            // rectangle is read.
            m_pt1 = pt1;
            m_pt2 = pt2;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="x1">Point 1.x</param>
        /// <param name="y1">Point 1.y</param>
        /// <param name="x2">Point 2.x</param>
        /// <param name="y2">Point 2.y</param>
        public NormalizedRect(double x1, double y1, double x2, double y2)
            : this(new Point(x1, y1), new Point(x2, y2))
        {
        }

        /// <summary>
        /// Get normalized rectangle
        /// </summary>
        /// <returns>Normalized rectangle</returns>
        public Rect Normalize()
        {
            // Puts the smaller coordinate first, so width and height are never negative, e.g.
            // (5,1) and (2,4) become X=2, Y=1, W=3, H=3.
            Rect rect = new Rect();
            // With equal coordinates the else branch runs and the width is zero.
            if (m_pt1.X < m_pt2.X)
            {
                rect.X = m_pt1.X;
                rect.Width = m_pt2.X - m_pt1.X;
            }
            else
            {
                rect.X = m_pt2.X;
                rect.Width = m_pt1.X - m_pt2.X;
            }

            if (m_pt1.Y < m_pt2.Y)
            {
                rect.Y = m_pt1.Y;
                rect.Height = m_pt2.Y - m_pt1.Y;
            }
            else
            {
                rect.Y = m_pt2.Y;
                rect.Height = m_pt1.Y - m_pt2.Y;
            }

            return rect;
        }

        /// <summary>
        /// Gets or sets point 1
        /// </summary>
        public Point Pt1
        {
            get
            {
                return m_pt1;
            }
            set
            {
                m_pt1 = value;
            }
        }

        /// <summary>
        /// Gets or sets point 2
        /// </summary>
        public Point Pt2
        {
            get
            {
                return m_pt2;
            }
            set
            {
                m_pt2 = value;
            }
        }

        /// <summary>
        /// Gets width of recangle 
        /// </summary>
        public double Width
        {
            get
            {
                // Normalized again on every read, so the value always follows the current points.
                return Normalize().Width;
            }
        }

        /// <summary>
        /// Gets height of rectangle
        /// </summary>
        public double Height
        {
            get
            {
                return Normalize().Height;
            }
        }

        /// <summary>
        /// Test, if point is inside rectangle
        /// </summary>
        /// <param name="pt">Point to test</param>
        /// <returns>Test result</returns>
        public bool Contains(Point pt)
        {
            // Rect.Contains includes the edges, so a point on the border counts as inside.
            return Normalize().Contains(pt);
        }

        /// <summary>
        /// Test if rectangle is empty
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                Rect rect = Normalize();
                // A line with width or height zero is not empty here; only a single point, both
                // sizes zero, is.
                return rect.IsEmpty || ((rect.Width == 0) && (rect.Height == 0));
            }
        }

        /// <summary>
        /// Update point 1 and/or point 2 and return changed flag
        /// </summary>
        /// <param name="pt1">New point 1</param>
        /// <param name="pt2">New point 2</param>
        /// <returns>True, if normalized rectangle has been changed</returns>
        public bool Update(Point pt1, Point pt2)
        {
            // Compares the raw points, so swapping Pt1 and Pt2 reports a change even though the
            // normalized rectangle stays the same.
            bool rectChanged = !m_pt1.Equals(pt1) || !m_pt2.Equals(pt2);

            m_pt1 = pt1;
            m_pt2 = pt2;

            return rectChanged;
        }

        /// <summary>
        /// Update point 1 and/or point 2 and return changed flag
        /// </summary>
        /// <param name="rect">New rectangle</param>
        /// <returns>True, if normalized rectangle has been changed</returns>
        public bool Update(Rect rect)
        {
            // A Rect is already normalized, so TopLeft and BottomRight give the same area back.
            return Update(rect.TopLeft, rect.BottomRight);
        }

        /// <summary>
        /// Update point 1 and/or point 2 and return changed flag
        /// </summary>
        /// <param name="x1">New point 1.x</param>
        /// <param name="y1">New point 1.y</param>
        /// <param name="x2">New point 2.x</param>
        /// <param name="y2">New point 2.y</param>
        /// <returns>True, if normalized rectangle has been changed</returns>
        public bool Update(double x1, double y1, double x2, double y2)
        {
            return Update(new Point(x1, y1), new Point(x2, y2));
        }

        /// <summary>
        /// Formatted Rect as x, y, x, y
        /// </summary>
        /// <returns>Formatted string</returns>
        public override string ToString()
        {
            // Uses the current culture, so the decimal separator may be a comma, which can be
            // confused with the separator between values.
            return Pt1.X.ToString() + ", " + Pt1.Y.ToString() + ", " + Pt2.X.ToString() + ", " + Pt2.Y.ToString();
        }
    }
}
