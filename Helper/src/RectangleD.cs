/*
 * Holds a rectangle as four doubles, X, Y, Width and Height, with derived edges, containment,
 * intersection, union, inflation and offset; it converts to and from the GDI+ rectangle types. It
 * is a mutable struct, so Inflate, Intersect and Offset change the instance they are called on.
 * Calling them on a copy, such as a value read from a property, leaves the original unchanged.
 * Binary serialization writes and reads the four values under their own names.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;

namespace Helper
{
    [Serializable()]
    public struct RectangleD : ISerializable
    {
        public static readonly RectangleD Empty = new RectangleD(0, 0, 0, 0);

        public RectangleD(PointF location, SizeF size) : this(location.X, location.Y, size.Width, size.Height) { }

        public RectangleD(double x, double y, double width, double height)
            : this()
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        /// <summary>
        /// Reads the four names that GetObjectData writes; renaming either side breaks stored data.
        /// </summary>
        public RectangleD(SerializationInfo info, StreamingContext context)
            : this()
        {
            X = info.GetDouble("X");
            Y = info.GetDouble("Y");
            Width = info.GetDouble("Width");
            Height = info.GetDouble("Height");
        }

        /// <summary>
        /// Each field must differ by less than double.Epsilon, which for finite values means
        /// exactly equal. A rectangle holding NaN never equals anything, itself included.
        /// </summary>
        public static bool operator !=(RectangleD left, RectangleD right) { return !(Math.Abs(left.X - right.X) < double.Epsilon && Math.Abs(left.Y - right.Y) < double.Epsilon && Math.Abs(left.Width - right.Width) < double.Epsilon && Math.Abs(left.Height - right.Height) < double.Epsilon); }
        public static bool operator ==(RectangleD left, RectangleD right) { return Math.Abs(left.X - right.X) < double.Epsilon && Math.Abs(left.Y - right.Y) < double.Epsilon && Math.Abs(left.Width - right.Width) < double.Epsilon && Math.Abs(left.Height - right.Height) < double.Epsilon; }

        public static implicit operator RectangleD(Rectangle r) { return new RectangleD(r.Left, r.Top, r.Width, r.Height); }
        public static implicit operator RectangleD(RectangleF r) { return new RectangleD(r.Left, r.Top, r.Width, r.Height); }

        public static explicit operator RectangleF(RectangleD r) { return new RectangleF((float)r.Left, (float)r.Top, (float)r.Width, (float)r.Height); }
        /// <summary>
        /// Each field is rounded on its own with Math.Round, which takes halves to even: 2.5 gives
        /// 2 and 3.5 gives 4.
        /// </summary>
        public static explicit operator Rectangle(RectangleD r) { return new Rectangle((int)Math.Round(r.Left), (int)Math.Round(r.Top), (int)Math.Round(r.Width), (int)Math.Round(r.Height)); }

        [Browsable(false)]
        public double Bottom { get { return Y + Height; } }
        public double Height { get; set; }
        [Browsable(false)]
        public bool IsEmpty { get { return X == 0 && Y == 0 && Width == 0 && Height == 0; } }
        [Browsable(false)]
        public double Left { get { return X; } }
        /// <summary>
        /// Location and Size pass through float, so they can lose precision that X, Y, Width and
        /// Height keep.
        /// </summary>
        [Browsable(false)]
        public PointF Location { get { return new PointF((float)X, (float)Y); } set { X = value.X; Y = value.Y; } }
        [Browsable(false)]
        public double Right { get { return X + Width; } }
        [Browsable(false)]
        public SizeF Size { get { return new SizeF((float)Width, (float)Height); } set { Width = value.Width; Height = value.Height; } }
        [Browsable(false)]
        public double Top { get { return Y; } }
        public double Width { get; set; }
        public double X { get; set; }
        public double Y { get; set; }


        public bool Contains(PointF pt) { return Contains((double)pt.X, (double)pt.Y); }
        public bool Contains(RectangleD rect)
        {
            return (Contains(rect.Left, rect.Top) && Contains(rect.Right, rect.Bottom));
        }

        /// <summary>
        /// Strict comparisons exclude the edges: (0,0,10,10) contains (5,5) but not (0,5) or
        /// (10,5). The rectangle overload tests two opposite corners, so a rectangle sharing an
        /// edge is not contained.
        /// </summary>
        public bool Contains(double x, double y)
        {
            return ((x - X > 0) && (Right - x > 0) && (y - Y > 0) && (Bottom - y > 0));
        }

        public override bool Equals(object obj)
        {
            return (obj != null && obj is RectangleD && (this == (RectangleD)obj));
        }

        [System.Runtime.TargetedPatchingOptOut("Performance critical to inline across NGen image boundaries")]
        public static RectangleD FromLTRB(double left, double top, double right, double bottom) { return new RectangleD(left, top, right - left, bottom - top); }
        /// <summary>
        /// Truncates each field to an integer and rotates Y, Width and Height by different bit
        /// counts before the XOR. Rectangles differing only in fractions therefore share a hash, as
        /// equal rectangles always do.
        /// </summary>
        public override int GetHashCode() { return (int)((uint)X) ^ (((int)((uint)Y) << 13) | (int)((uint)Y >> 19)) ^ (((int)((uint)Width) << 26) | (int)((uint)Width >> 6)) ^ (((int)((uint)Height) << 7) | (int)((uint)Height >> 25)); }

        public void Inflate(SizeF size) { this.Inflate((double)size.Width, (double)size.Height); }
        /// <summary>
        /// Grows every side by x and y: (10,10,20,20) inflated by (5,5) becomes (5,5,30,30);
        /// negative amounts shrink it.
        /// </summary>
        public void Inflate(double x, double y)
        {
            X -= x;
            Y -= y;
            Width += 2 * x;
            Height += 2 * y;
        }

        public static RectangleD Inflate(RectangleD rect, double x, double y)
        {
            // Works on a copy, so rect itself is unchanged.
            RectangleD r = rect;
            r.Inflate(x, y);
            return r;
        }

        public void Intersect(RectangleD rect)
        {
            RectangleD result = RectangleD.Intersect(rect, this);
            this.X = result.X;
            this.Y = result.Y;
            this.Width = result.Width;
            this.Height = result.Height;
        }

        public static RectangleD Intersect(RectangleD a, RectangleD b)
        {
            double x1 = Math.Max(a.X, b.X);
            double x2 = Math.Min(a.X + a.Width, b.X + b.Width);
            double y1 = Math.Max(a.Y, b.Y);
            double y2 = Math.Min(a.Y + a.Height, b.Y + b.Height);

            // Touching edges still count: (0,0,10,10) and (10,0,5,10) give the zero-width
            // (10,0,0,10). No overlap returns Empty, which looks the same as a zero-size rectangle
            // at the origin.
            if (x2 >= x1
                && y2 >= y1)
            {

                return new RectangleD(x1, y1, x2 - x1, y2 - y1);
            }
            return RectangleD.Empty;
        }

        public bool IntersectsWith(RectangleD rect)
        {
            // Strict, unlike Intersect: rectangles that only touch do not intersect.
            return (rect.X < Right) &&
                    (X < rect.Right) &&
                    (rect.Y < Bottom) &&
                    (Y < rect.Bottom);
        }

        public void Offset(PointF pos) { Offset((double)pos.X, (double)pos.Y); }

        public void Offset(double x, double y)
        {
            X += x;
            Y += y;
        }
        public override string ToString()
        {
            return "  (X=" + X.ToString() + ", Y=" + Y.ToString() + ", W=" + Width.ToString() + ", H=" + Height.ToString() + ") ";
        }

        /// <summary>
        /// Bounding box of both. Empty is treated as a point at the origin, so Union(Empty,
        /// (5,5,1,1)) gives (0,0,6,6).
        /// </summary>
        public static RectangleD Union(RectangleD a, RectangleD b)
        {
            double x1 = Math.Min(a.X, b.X);
            double x2 = Math.Max(a.X + a.Width, b.X + b.Width);
            double y1 = Math.Min(a.Y, b.Y);
            double y2 = Math.Max(a.Y + a.Height, b.Y + b.Height);

            return new RectangleD(x1, y1, x2 - x1, y2 - y1);
        }

        public double AspectRatio
        {
            get
            {
                // Width over Height, or 1 when Height is zero: 16 by 9 gives about 1.78.
                double rtn = 1;
                if (Height != 0)
                    rtn = Width / Height;

                return rtn;
            }
        }

        public double GetArea()
        {
            if (!(IsEmpty))
                return Width * Height;
            return 0;
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("X", X);
            info.AddValue("Y", Y);
            info.AddValue("Width", Width);
            info.AddValue("Height", Height);
        }
    }
}
