using System.Collections.Generic;
using System.Linq;

namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// An area of the geometry: an outer loop with holes (inner loops).
    /// </summary>
    public class GeometrySurface : GeometryObject
    {
        public GeometryLoop OuterLoop { get; set; } = new GeometryLoop();

        public List<GeometryLoop> InnerLoops { get; } = new List<GeometryLoop>();

        /// <summary>
        /// True when the point lies in the outer loop (or on its edge) and not inside an inner loop.
        /// </summary>
        public bool ContainsPoint(double x, double z)
        {
            return Routines2D.CheckIfPointIsInPolygon(OuterLoop, x, z) != PointInPolygon.OutsidePolygon &&
                   InnerLoops.All(l => Routines2D.CheckIfPointIsInPolygon(l, x, z) != PointInPolygon.InsidePolygon);
        }

        /// <summary>
        /// The upper boundary of the outer loop, from its left to its right end, ordered by x.
        /// </summary>
        public GeometryPointString DetermineTopGeometrySurface()
        {
            return DetermineBoundary(true);
        }

        /// <summary>
        /// The lower boundary of the outer loop, from its left to its right end, ordered by x.
        /// </summary>
        public GeometryPointString DetermineBottomGeometrySurface()
        {
            return DetermineBoundary(false);
        }

        public override GeometryBounds GetGeometryBounds()
        {
            List<Point2D> points = OuterLoop.CalcPoints;
            return points.Count == 0 ? null :
                       new GeometryBounds(points.Min(p => p.X), points.Max(p => p.X), points.Min(p => p.Z), points.Max(p => p.Z));
        }

        /// <summary>
        /// Walks the loop from its leftmost to its rightmost point both ways round; the top is the way whose
        /// points lie highest on average. Vertical parts at the ends are left out.
        /// </summary>
        private GeometryPointString DetermineBoundary(bool top)
        {
            var result = new GeometryPointString();
            List<Point2D> points = OuterLoop.CalcPoints;
            if (points.Count < 2)
            {
                return result;
            }
            double minX = points.Min(p => p.X);
            double maxX = points.Max(p => p.X);
            int start = LastIndexAtX(points, minX, top);
            int end = LastIndexAtX(points, maxX, top);
            List<Point2D> forward = Walk(points, start, end, 1);
            List<Point2D> backward = Walk(points, start, end, -1);
            double forwardLevel = forward.Average(p => p.Z);
            double backwardLevel = backward.Average(p => p.Z);
            List<Point2D> chosen = (forwardLevel >= backwardLevel) == top ? forward : backward;
            result.CalcPoints.AddRange(chosen.Select(p => new Point2D(p.X, p.Z)));
            result.SyncPoints();
            return result;
        }

        private static int LastIndexAtX(List<Point2D> points, double x, bool highest)
        {
            int index = -1;
            for (int i = 0; i < points.Count; i++)
            {
                if (System.Math.Abs(points[i].X - x) < 1e-9 &&
                    (index < 0 || (highest ? points[i].Z > points[index].Z : points[i].Z < points[index].Z)))
                {
                    index = i;
                }
            }
            return index;
        }

        private static List<Point2D> Walk(List<Point2D> points, int start, int end, int step)
        {
            var walked = new List<Point2D>();
            for (int i = start; ; i = (i + step + points.Count) % points.Count)
            {
                walked.Add(points[i]);
                if (i == end)
                {
                    break;
                }
            }
            return walked;
        }
    }
}
