using System;

namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// General geometry bounds object
    /// </summary>
    public class GeometryBounds
    {

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="left">left</param>
        /// <param name="right">right</param>
        /// <param name="bottom">bottom</param>
        /// <param name="top">top</param>
        public GeometryBounds(double left, double right, double bottom, double top)
        {
            Left = left;
            Right = right;
            Bottom = bottom;
            Top = top;
        }

        /// <summary>
        /// left
        /// </summary>
        public double Left { get; set; }
        /// <summary>
        /// top
        /// </summary>
        public double Top { get; set; }
        /// <summary>
        /// right
        /// </summary>
        public double Right { get; set; }
        /// <summary>
        /// bottom
        /// </summary>
        public double Bottom { get; set; }

        /// <summary>
        /// Checks if given point is within the bounds
        /// </summary>
        /// <param name="x">Horizontal coordinate of point</param>
        /// <param name="y">Vertical coordinate of point</param>
        /// <returns>True if point is inside bounds, false otherwise</returns>
        public bool ContainsPoint(double x, double y)
        {
            // The edges are inclusive, so a point on the border counts as inside.
            return (x >= Left && x <= Right && y >= Bottom && y <= Top);
        }

        /// <summary>
        /// Combines a bounds object with another one
        /// </summary>
        /// <param name="bounds1">bounds1</param>
        /// <param name="bounds2">bounds2</param>
        /// <returns>combined bounds</returns>
        public static GeometryBounds operator +(GeometryBounds bounds1, GeometryBounds bounds2)
        {

            if (bounds2 == null) { return bounds1; }
            if (bounds1 == null) { return bounds2; }

            // Adding (0, 2, 0, 1) and (1, 5, -3, 0) gives (0, 5, -3, 1).
            return new GeometryBounds(
                Math.Min(bounds1.Left, bounds2.Left),
                Math.Max(bounds1.Right, bounds2.Right),
                Math.Min(bounds1.Bottom, bounds2.Bottom),
                Math.Max(bounds1.Top, bounds2.Top));
        }
    }
}
