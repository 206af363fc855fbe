using System;
using System.Collections.Generic;

namespace Quarovan.Mathematics
{
    public static partial class Routines2D
    {
        /// <summary>
        /// Whether two points differ by no more than the tolerance along each axis.
        /// </summary>
        public static bool AreEqual(Point2D point1, Point2D point2, double tolerance)
        {
            return AreEqual(point1.X, point2.X, tolerance) && AreEqual(point1.Y, point2.Y, tolerance);
        }

        /// <summary>
        /// Centroid of the area of a polygon; a polygon without area gives the mean of its points.
        /// </summary>
        public static Point2D DeterminePolygonCentroid(IList<Point2D> polygon)
        {
            var area = Determine2DPolygonArea(polygon);
            if (Math.Abs(area) < Epsilon)
            {
                var mean = new Point2D();
                foreach (var point in polygon)
                {
                    mean.X += point.X / polygon.Count;
                    mean.Y += point.Y / polygon.Count;
                }
                return mean;
            }
            double x = 0, y = 0;
            for (var i = 0; i < polygon.Count; i++)
            {
                var next = polygon[(i + 1) % polygon.Count];
                var cross = polygon[i].X * next.Y - next.X * polygon[i].Y;
                x += (polygon[i].X + next.X) * cross;
                y += (polygon[i].Y + next.Y) * cross;
            }
            return new Point2D(x / (6 * area), y / (6 * area));
        }
    }
}
