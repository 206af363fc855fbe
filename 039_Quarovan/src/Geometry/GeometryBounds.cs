/*
 * An axis-aligned rectangle given by its left, right, bottom and top edges, with an inclusive
 * point test and a + operator that merges two rectangles into the smallest rectangle enclosing
 * both.
 */
using System;

namespace Quarovan.Geometry
{
    public class GeometryBounds
    {
        public GeometryBounds() : this(0, 0, 0, 0)
        {
        }

        public GeometryBounds(double left, double right, double bottom, double top)
        {
            Left = left;
            Right = right;
            Bottom = bottom;
            Top = top;
        }

        public double Left { get; set; }

        public double Top { get; set; }

        public double Right { get; set; }

        public double Bottom { get; set; }

        public bool ContainsPoint(double x, double y)
        {
            // Edges count as inside, and the test assumes Left <= Right and Bottom <= Top; if
            // either pair is swapped, no point matches.
            return x >= Left && x <= Right && y >= Bottom && y <= Top;
        }

        public static GeometryBounds operator +(GeometryBounds bounds1, GeometryBounds bounds2)
        {
            // A null operand returns the other operand itself, not a copy, so null + null gives
            // null.
            if (bounds2 == null)
            {
                return bounds1;
            }

            if (bounds1 == null)
            {
                return bounds2;
            }

            return new GeometryBounds(Math.Min(bounds1.Left, bounds2.Left), Math.Max(bounds1.Right, bounds2.Right), Math.Min(bounds1.Bottom, bounds2.Bottom), Math.Max(bounds1.Top, bounds2.Top));
        }
    }
}
