using System;
using System.Collections.Generic;
using System.Linq;

namespace Quarovan.DamEngine.Data.Geometry
{
    /// <summary>
    /// The points of a 2D geometry and its bounding box.
    /// </summary>
    public class GeometryData
    {
        public List<Point2D> Points { get; } = new List<Point2D>();

        public double Left { get; set; }

        public double Right { get; set; }

        public double Top { get; set; }

        public double Bottom { get; set; }

        /// <summary>
        /// The nearest point within the tolerance (in X and in Z) of the given location, or null.
        /// </summary>
        public Point2D GetPointAtLocation(Point2D point, double tolerance)
        {
            return Points.Where(p => Math.Abs(p.X - point.X) <= tolerance && Math.Abs(p.Z - point.Z) <= tolerance)
                         .OrderBy(p => Math.Abs(p.X - point.X) + Math.Abs(p.Z - point.Z)).FirstOrDefault();
        }

        /// <summary>
        /// Sets the bounding box to the extent of the points.
        /// </summary>
        public void Rebox()
        {
            if (Points.Count == 0)
            {
                return;
            }
            Left = Points.Min(p => p.X);
            Right = Points.Max(p => p.X);
            Top = Points.Max(p => p.Z);
            Bottom = Points.Min(p => p.Z);
        }
    }
}
