using System;
using System.Collections.Generic;
using System.Linq;

namespace Quarovan.DamEngine.Data.Geometry
{
    /// <summary>
    /// A point of a geometry (as the stability wrappers name the points of a surface line).
    /// </summary>
    public class GeometryPoint : Point2D
    {
        public GeometryPoint(double x, double z) : base(x, z)
        {
        }
    }

    /// <summary>
    /// The bounding box of a geometry.
    /// </summary>
    public class GeometryBounds
    {
        public double Left { get; set; }

        public double Right { get; set; }

        public double Top { get; set; }

        public double Bottom { get; set; }
    }

    /// <summary>
    /// A polyline of points in order of X.
    /// </summary>
    public class GeometryPointString
    {
        public GeometryPointString(IEnumerable<Point2D> points)
        {
            Points = points.OrderBy(p => p.X).ToList();
        }

        public List<Point2D> Points { get; }

        public int Count
        {
            get { return Points.Count; }
        }

        /// <summary>
        /// Level at x, linearly interpolated; beyond the ends the end level.
        /// </summary>
        public double GetZatX(double x)
        {
            if (x <= Points[0].X)
            {
                return Points[0].Z;
            }
            for (var i = 1; i < Points.Count; i++)
            {
                if (x <= Points[i].X)
                {
                    var p1 = Points[i - 1];
                    var p2 = Points[i];
                    return Math.Abs(p2.X - p1.X) < 1e-9 ? p2.Z : p1.Z + (x - p1.X) * (p2.Z - p1.Z) / (p2.X - p1.X);
                }
            }
            return Points[Points.Count - 1].Z;
        }

        public GeometryBounds GetGeometryBounds()
        {
            return new GeometryBounds
            {
                Left = Points.Min(p => p.X),
                Right = Points.Max(p => p.X),
                Top = Points.Max(p => p.Z),
                Bottom = Points.Min(p => p.Z)
            };
        }
    }
}
