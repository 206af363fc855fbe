using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// A line through a list of points. <see cref="Points"/> holds the points as they are edited and stored,
    /// <see cref="CalcPoints"/> the points the calculations use; <see cref="SyncCalcPoints"/> and
    /// <see cref="SyncPoints"/> copy the one list into the other.
    /// </summary>
    [Serializable]
    public class GeometryPointString : GeometryObject, ICloneable
    {
        private const double Tolerance = 1e-9;

        protected List<Point2D> calcPoints = new List<Point2D>();

        /// <summary>
        /// The points as edited and stored.
        /// </summary>
        public List<GeometryPoint> Points { get; private set; } = new List<GeometryPoint>();

        /// <summary>
        /// The points used by the calculations.
        /// </summary>
        public virtual List<Point2D> CalcPoints => calcPoints;

        /// <summary>
        /// Number of <see cref="CalcPoints"/>.
        /// </summary>
        public int Count => CalcPoints.Count;

        /// <summary>
        /// The calculation point at <paramref name="index"/>.
        /// </summary>
        public Point2D this[int index] => CalcPoints[index];

        /// <summary>
        /// True once <see cref="Freeze"/> is called: the points are final.
        /// </summary>
        public bool IsFrozen { get; private set; }

        /// <summary>
        /// Marks the points as final.
        /// </summary>
        public void Freeze()
        {
            IsFrozen = true;
        }

        /// <summary>
        /// Makes <see cref="CalcPoints"/> a copy of <see cref="Points"/>.
        /// </summary>
        public void SyncCalcPoints()
        {
            calcPoints.Clear();
            calcPoints.AddRange(Points.Select(p => new Point2D(p.X, p.Z)));
        }

        /// <summary>
        /// Makes <see cref="Points"/> a copy of <see cref="CalcPoints"/>.
        /// </summary>
        public void SyncPoints()
        {
            Points.Clear();
            Points.AddRange(CalcPoints.Select(p => new GeometryPoint(p.X, p.Z)));
        }

        /// <summary>
        /// Inserts (<paramref name="add"/> true) the point at <paramref name="index"/> in both lists, or removes it.
        /// </summary>
        public void AddOrRemoveListObject(object point, bool add, int index)
        {
            var geometryPoint = (GeometryPoint) point;
            if (add)
            {
                Points.Insert(Math.Min(index, Points.Count), geometryPoint);
                calcPoints.Insert(Math.Min(index, calcPoints.Count), new Point2D(geometryPoint.X, geometryPoint.Z));
            }
            else
            {
                int at = Points.IndexOf(geometryPoint);
                if (at >= 0)
                {
                    Points.RemoveAt(at);
                    if (at < calcPoints.Count)
                    {
                        calcPoints.RemoveAt(at);
                    }
                }
            }
        }

        public double GetMinX() => CalcPoints.Count == 0 ? double.NaN : CalcPoints.Min(p => p.X);

        public double GetMaxX() => CalcPoints.Count == 0 ? double.NaN : CalcPoints.Max(p => p.X);

        public double GetMinZ() => CalcPoints.Count == 0 ? double.NaN : CalcPoints.Min(p => p.Z);

        public double GetMaxZ() => CalcPoints.Count == 0 ? double.NaN : CalcPoints.Max(p => p.Z);

        /// <summary>
        /// The level of the line at <paramref name="x"/>, interpolated between the points (ordered by x);
        /// left of the first and right of the last point the line continues horizontally. NaN without points.
        /// </summary>
        public double GetZatX(double x)
        {
            var points = CalcPoints;
            if (points.Count == 0)
            {
                return double.NaN;
            }
            if (x <= points[0].X)
            {
                return points[0].Z;
            }
            for (int i = 1; i < points.Count; i++)
            {
                if (x <= points[i].X)
                {
                    return Interpolate(points[i - 1], points[i], x);
                }
            }
            return points[points.Count - 1].Z;
        }

        /// <summary>
        /// All levels at which the vertical through <paramref name="x"/> meets the line, walking the segments in order.
        /// </summary>
        public List<double> GetAllZatXForOrderedLine(double x)
        {
            return GetAllZatX(x, Tolerance, false);
        }

        /// <summary>
        /// All levels at which the vertical through <paramref name="x"/> meets the line.
        /// </summary>
        public List<double> GetAllZatXForLine(double x, double tolerance)
        {
            return GetAllZatX(x, tolerance, false);
        }

        /// <summary>
        /// All levels at which the vertical through <paramref name="x"/> meets the closed polygon of the points.
        /// </summary>
        public List<double> GetAllZatXForSurface(double x, double tolerance)
        {
            return GetAllZatX(x, tolerance, true);
        }

        private List<double> GetAllZatX(double x, double tolerance, bool closed)
        {
            var result = new List<double>();
            foreach (var segment in Segments(CalcPoints, closed))
            {
                Point2D a = segment.Item1, b = segment.Item2;
                if (Math.Abs(b.X - a.X) < tolerance)
                {
                    if (Math.Abs(a.X - x) < tolerance)
                    {
                        AddDistinct(result, a.Z, tolerance);
                        AddDistinct(result, b.Z, tolerance);
                    }
                }
                else if (x >= Math.Min(a.X, b.X) - tolerance && x <= Math.Max(a.X, b.X) + tolerance)
                {
                    AddDistinct(result, Interpolate(a, b, x), tolerance);
                }
            }
            return result;
        }

        /// <summary>
        /// The first x (from the left) where the line reaches <paramref name="z"/>; NaN if it never does.
        /// </summary>
        public double GetXatZ(double z)
        {
            return GetXatZStartingAt(0, z, double.MinValue);
        }

        /// <summary>
        /// The first x at or right of <paramref name="startX"/> where the line reaches <paramref name="z"/>.
        /// </summary>
        public double GetXatZ(double z, double startX)
        {
            return GetXatZStartingAt(0, z, startX);
        }

        /// <summary>
        /// The first x at or right of <paramref name="minX"/>, searching the segments from point
        /// <paramref name="startIndex"/> on, where the line reaches <paramref name="z"/>; NaN if it never does.
        /// </summary>
        public double GetXatZStartingAt(int startIndex, double z, double minX)
        {
            var points = CalcPoints;
            for (int i = Math.Max(startIndex, 0); i < points.Count - 1; i++)
            {
                Point2D a = points[i], b = points[i + 1];
                if (z < Math.Min(a.Z, b.Z) - Tolerance || z > Math.Max(a.Z, b.Z) + Tolerance)
                {
                    continue;
                }
                double x = Math.Abs(b.Z - a.Z) < Tolerance ? a.X : a.X + (z - a.Z) / (b.Z - a.Z) * (b.X - a.X);
                if (x >= minX - Tolerance)
                {
                    return x;
                }
            }
            return double.NaN;
        }

        /// <summary>
        /// The part of the line between <paramref name="begin"/> and <paramref name="end"/> (x), with end points
        /// interpolated on the line.
        /// </summary>
        public GeometryPointString GetPart(double begin, double end)
        {
            var part = new GeometryPointString { Name = Name };
            if (CalcPoints.Count == 0)
            {
                return part;
            }
            part.calcPoints.Add(new Point2D(begin, GetZatX(begin)));
            part.calcPoints.AddRange(CalcPoints.Where(p => p.X > begin + Tolerance && p.X < end - Tolerance)
                                               .Select(p => new Point2D(p.X, p.Z)));
            if (end > begin + Tolerance)
            {
                part.calcPoints.Add(new Point2D(end, GetZatX(end)));
            }
            part.SyncPoints();
            return part;
        }

        /// <summary>
        /// Orders both point lists by x.
        /// </summary>
        public void SortPointsByXAscending()
        {
            var sorted = CalcPoints.OrderBy(p => p.X).ToList();
            calcPoints.Clear();
            calcPoints.AddRange(sorted);
            var sortedPoints = Points.OrderBy(p => p.X).ToList();
            Points.Clear();
            Points.AddRange(sortedPoints);
        }

        /// <summary>
        /// Removes points that lie at the same place as their predecessor.
        /// </summary>
        public void CondensePoints()
        {
            for (int i = calcPoints.Count - 1; i > 0; i--)
            {
                if (Math.Abs(calcPoints[i].X - calcPoints[i - 1].X) < 1e-6 && Math.Abs(calcPoints[i].Z - calcPoints[i - 1].Z) < 1e-6)
                {
                    calcPoints.RemoveAt(i);
                }
            }
            SyncPoints();
        }

        /// <summary>
        /// Removes double points and points on the straight line between their neighbours.
        /// </summary>
        public void RemoveUnnecessaryPoints()
        {
            CondensePoints();
            for (int i = calcPoints.Count - 2; i > 0; i--)
            {
                Point2D a = calcPoints[i - 1], p = calcPoints[i], b = calcPoints[i + 1];
                double cross = (b.X - a.X) * (p.Z - a.Z) - (b.Z - a.Z) * (p.X - a.X);
                if (Math.Abs(cross) < 1e-6)
                {
                    calcPoints.RemoveAt(i);
                }
            }
            SyncPoints();
        }

        /// <summary>
        /// The points where this line crosses <paramref name="other"/>.
        /// </summary>
        public List<Point2D> IntersectionXzPointsWithGeometryString(GeometryPointString other)
        {
            return Intersections(CalcPoints, other.CalcPoints, false);
        }

        /// <summary>
        /// The points where the closed polygon of this line's points crosses the line through <paramref name="points"/>.
        /// </summary>
        public List<Point2D> ClosedGeometryIntersectionXzPointsWithGeometryPointList(IList<Point2D> points)
        {
            return Intersections(CalcPoints, points, true);
        }

        /// <summary>
        /// A copy with copies of the points.
        /// </summary>
        public GeometryPointString Clone()
        {
            var clone = (GeometryPointString) MemberwiseClone();
            clone.calcPoints = CalcPoints.Select(p => new Point2D(p.X, p.Z)).ToList();
            clone.Points = Points.Select(p => new GeometryPoint(p.X, p.Z)).ToList();
            return clone;
        }

        object ICloneable.Clone() => Clone();

        private static List<Point2D> Intersections(IList<Point2D> line, IList<Point2D> other, bool closed)
        {
            var result = new List<Point2D>();
            foreach (var s in Segments(line, closed))
            {
                foreach (var t in Segments(other, false))
                {
                    Point2D p = SegmentIntersection(s.Item1, s.Item2, t.Item1, t.Item2);
                    if (p != null && !result.Any(q => Math.Abs(q.X - p.X) < 1e-6 && Math.Abs(q.Z - p.Z) < 1e-6))
                    {
                        result.Add(p);
                    }
                }
            }
            return result;
        }

        private static Point2D SegmentIntersection(Point2D a, Point2D b, Point2D c, Point2D d)
        {
            double rx = b.X - a.X, rz = b.Z - a.Z, sx = d.X - c.X, sz = d.Z - c.Z;
            double denominator = rx * sz - rz * sx;
            if (Math.Abs(denominator) < 1e-12)
            {
                return null;
            }
            double t = ((c.X - a.X) * sz - (c.Z - a.Z) * sx) / denominator;
            double u = ((c.X - a.X) * rz - (c.Z - a.Z) * rx) / denominator;
            const double eps = 1e-9;
            if (t < -eps || t > 1 + eps || u < -eps || u > 1 + eps)
            {
                return null;
            }
            return new Point2D(a.X + t * rx, a.Z + t * rz);
        }

        private static IEnumerable<Tuple<Point2D, Point2D>> Segments(IList<Point2D> points, bool closed)
        {
            for (int i = 0; i < points.Count - 1; i++)
            {
                yield return Tuple.Create(points[i], points[i + 1]);
            }
            if (closed && points.Count > 2)
            {
                yield return Tuple.Create(points[points.Count - 1], points[0]);
            }
        }

        private static double Interpolate(Point2D a, Point2D b, double x)
        {
            return Math.Abs(b.X - a.X) < Tolerance ? b.Z : a.Z + (x - a.X) / (b.X - a.X) * (b.Z - a.Z);
        }

        private static void AddDistinct(List<double> values, double value, double tolerance)
        {
            if (!values.Any(v => Math.Abs(v - value) < Math.Max(tolerance, Tolerance)))
            {
                values.Add(value);
            }
        }
    }
}
