using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Quarovan.Mathematics;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Geometry
{
    /// <summary>
    /// An ordered string of geometry points (a polyline), read in the X/Z plane.
    /// Base of loops, surface lines, phreatic and head lines.
    /// </summary>
    [Serializable]
    [XmlObjectType("GeometryPointString")]
    public partial class GeometryPointString : GeometryObject
    {
        private readonly List<GeometryPoint> points = new List<GeometryPoint>();

        /// <summary>
        /// The points, in the order of the string.
        /// </summary>
        [Browsable(false)]
        public virtual IList<GeometryPoint> Points
        {
            get { return points; }
        }

        /// <summary>
        /// Inserts (aToAdd) the point at aIndex, or removes it.
        /// </summary>
        public virtual void AddOrRemoveListObject(object aPoint, bool aToAdd, int aIndex)
        {
            var point = (GeometryPoint)aPoint;
            DataEventPublisher.BeforeChange(this, "Points");
            if (aToAdd)
            {
                Points.Insert(Math.Max(0, Math.Min(aIndex, Points.Count)), point);
            }
            else
            {
                Points.Remove(point);
            }
            DataEventPublisher.AfterChange(this, "Points");
        }

        public double GetMinX()
        {
            return Points.Count == 0 ? double.NaN : Points.Min(p => p.X);
        }

        public double GetMaxX()
        {
            return Points.Count == 0 ? double.NaN : Points.Max(p => p.X);
        }

        public double GetMinZ()
        {
            return Points.Count == 0 ? double.NaN : Points.Min(p => p.Z);
        }

        public double GetMaxZ()
        {
            return Points.Count == 0 ? double.NaN : Points.Max(p => p.Z);
        }

        /// <summary>
        /// All points whose X lies within <see cref="GeometryPoint.Precision"/> of x.
        /// </summary>
        public List<GeometryPoint> GetPointsAtX(double x)
        {
            return Points.Where(p => Math.Abs(p.X - x) < GeometryPoint.Precision).ToList();
        }

        /// <summary>
        /// The first point at (x, z) within <see cref="GeometryPoint.Precision"/>, Y ignored; null if none.
        /// </summary>
        public GeometryPoint GetPointAt(double x, double z)
        {
            return Points.FirstOrDefault(p => Math.Abs(p.X - x) < GeometryPoint.Precision &&
                                              Math.Abs(p.Z - z) < GeometryPoint.Precision);
        }

        /// <summary>
        /// The first point at (x, y, z) within <see cref="GeometryPoint.Precision"/>; null if none.
        /// </summary>
        public GeometryPoint GetPointAt(double x, double y, double z)
        {
            var other = new GeometryPoint(x, y, z);
            return Points.FirstOrDefault(p => p.LocationEquals(other));
        }

        /// <summary>
        /// Index of the last point at or before x (Before), or of the first point at or after x (After);
        /// -1 if there is none. Assumes the points ascend in X.
        /// </summary>
        public virtual int GetIndex(double x, IndexSearchType indexSearchType)
        {
            if (indexSearchType == IndexSearchType.Before)
            {
                for (var i = Points.Count - 1; i >= 0; i--)
                {
                    if (Points[i].X <= x + GeometryPoint.Precision)
                    {
                        return i;
                    }
                }
                return -1;
            }
            for (var i = 0; i < Points.Count; i++)
            {
                if (Points[i].X >= x - GeometryPoint.Precision)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Z on the string at x, for points ascending in X: the first segment that spans x is
        /// interpolated. NaN outside the X range of the string or when it is empty.
        /// </summary>
        public double GetZAtX(double x)
        {
            if (Points.Count == 0 || x < Points[0].X - GeometryPoint.Precision ||
                x > Points[Points.Count - 1].X + GeometryPoint.Precision)
            {
                return double.NaN;
            }
            return GetZAtUnsortedX(x);
        }

        /// <summary>
        /// Z at x on the first segment, in string order, that spans x; NaN when none does.
        /// </summary>
        public double GetZAtUnsortedX(double x)
        {
            if (Points.Count == 1)
            {
                return Math.Abs(Points[0].X - x) < GeometryPoint.Precision ? Points[0].Z : double.NaN;
            }
            for (var i = 0; i < Points.Count - 1; i++)
            {
                var z = GetZOnSegment(Points[i], Points[i + 1], x);
                if (!double.IsNaN(z))
                {
                    return z;
                }
            }
            return double.NaN;
        }

        /// <summary>
        /// Z of every segment that spans x (a line may pass x more than once).
        /// </summary>
        public List<double> GetAllZatXForLine(double x)
        {
            var result = new List<double>();
            for (var i = 0; i < Points.Count - 1; i++)
            {
                var z = GetZOnSegment(Points[i], Points[i + 1], x);
                if (!double.IsNaN(z) && !result.Any(r => Math.Abs(r - z) < GeometryPoint.Precision))
                {
                    result.Add(z);
                }
            }
            return result;
        }

        /// <summary>
        /// X of the first crossing of level z at or right of startX; NaN when there is none.
        /// </summary>
        public double GetXAtZ(double z, double startX)
        {
            return GetXatZStartingAt(0, z, startX);
        }

        /// <summary>
        /// As <see cref="GetXAtZ"/>, searching the segments from point index startIndex on.
        /// </summary>
        public double GetXatZStartingAt(int startIndex, double z, double startX)
        {
            for (var i = Math.Max(0, startIndex); i < Points.Count - 1; i++)
            {
                var p1 = Points[i];
                var p2 = Points[i + 1];
                if (z < Math.Min(p1.Z, p2.Z) || z > Math.Max(p1.Z, p2.Z))
                {
                    continue;
                }
                // A horizontal segment at level z is met at its first point.
                var x = Math.Abs(p2.Z - p1.Z) < double.Epsilon ? p1.X : p1.X + (z - p1.Z) * (p2.X - p1.X) / (p2.Z - p1.Z);
                if (x >= startX)
                {
                    return x;
                }
            }
            return double.NaN;
        }

        /// <summary>
        /// Sorts the points by ascending X; points with equal X keep their order.
        /// </summary>
        public virtual void SortPointsByXAscending()
        {
            var sorted = Points.OrderBy(p => p.X).ToList();
            Points.Clear();
            foreach (var point in sorted)
            {
                Points.Add(point);
            }
        }

        /// <summary>
        /// Removes every point whose X is not greater than that of the point kept before it.
        /// </summary>
        public void RemoveNonAscendingPointsOnSurfaceLine()
        {
            for (var i = Points.Count - 1; i > 0; i--)
            {
                if (Points.Take(i).Any(p => p.X >= Points[i].X))
                {
                    Points.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Rounds all coordinates to the nearest 0.001.
        /// </summary>
        public void RoundPointsCoordinates()
        {
            foreach (var point in Points)
            {
                point.SetXYZ(RoundValue(point.X), RoundValue(point.Y), RoundValue(point.Z));
            }
        }

        /// <summary>
        /// Crossings, in the X/Z plane, of this string with the closed polygon through the given points.
        /// </summary>
        public List<GeometryPoint> IntersectionXzPointsWithGeometryPointList(IList<GeometryPoint> list)
        {
            var result = new List<GeometryPoint>();
            for (var i = 0; i < list.Count && list.Count > 1; i++)
            {
                var q1 = list[i];
                var q2 = list[(i + 1) % list.Count];
                if (i == list.Count - 1 && (list.Count == 2 || q1.LocationEquals(q2)))
                {
                    break;
                }
                for (var j = 0; j < Points.Count - 1; j++)
                {
                    var point = IntersectSegmentsXz(Points[j], Points[j + 1], q1, q2);
                    if (point != null && !result.Any(r => r.LocationEquals(point)))
                    {
                        result.Add(point);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Same points at the same locations, and the same name.
        /// </summary>
        public virtual bool Equals(GeometryPointString other)
        {
            return other != null && Name == other.Name && IsIdentical(other);
        }

        /// <summary>
        /// Same number of points, each at the location of its counterpart.
        /// </summary>
        public virtual bool IsIdentical(GeometryPointString other)
        {
            if (other == null || other.Points.Count != Points.Count)
            {
                return false;
            }
            for (var i = 0; i < Points.Count; i++)
            {
                if (!Points[i].LocationEquals(other.Points[i]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Where a loop lies against this string: above or below when all its points are on that
        /// side (or on the string), on the line when it crosses, beyond when it is outside the X range.
        /// </summary>
        public RelativeXzPosition GetPosition(GeometryLoop loop)
        {
            bool above = false, below = false;
            foreach (var point in loop.Points)
            {
                var z = GetZAtX(point.X);
                if (double.IsNaN(z))
                {
                    return RelativeXzPosition.BeyondGeometricLine;
                }
                above |= point.Z > z + GeometryPoint.Precision;
                below |= point.Z < z - GeometryPoint.Precision;
            }
            if (above && !below)
            {
                return RelativeXzPosition.AboveGeometricLine;
            }
            return below && !above ? RelativeXzPosition.BelowGeometricLine : RelativeXzPosition.OnGeometricLine;
        }

        public override GeometryBounds GetGeometryBounds()
        {
            if (Points.Count == 0)
            {
                return null;
            }
            return new GeometryBounds(GetMinX(), GetMaxX(), GetMinZ(), GetMaxZ());
        }

        /// <summary>
        /// Whether the point (X/Z plane, Y ignored) lies within tolerance of one of the segments,
        /// or of the only point.
        /// </summary>
        public override bool ContainsPoint(Point3D point, double tolerance)
        {
            if (Points.Count == 1)
            {
                return Routines2D.DetermineIfPointsCoincide(Points[0].GetPointXz(), point.GetPointXZ(), tolerance);
            }
            for (var i = 1; i < Points.Count; i++)
            {
                if (Routines2D.DoesPointExistInLine(Points[i - 1].GetPointXz(), Points[i].GetPointXz(), point.GetPointXZ(), tolerance))
                {
                    return true;
                }
            }
            return false;
        }

        private static double GetZOnSegment(GeometryPoint p1, GeometryPoint p2, double x)
        {
            if (x < Math.Min(p1.X, p2.X) - GeometryPoint.Precision || x > Math.Max(p1.X, p2.X) + GeometryPoint.Precision)
            {
                return double.NaN;
            }
            if (Math.Abs(p2.X - p1.X) < GeometryPoint.Precision)
            {
                // Vertical segment: the higher end, as GeometryCurve.GetZ does.
                return Math.Max(p1.Z, p2.Z);
            }
            return p1.Z + (x - p1.X) * (p2.Z - p1.Z) / (p2.X - p1.X);
        }

        private static GeometryPoint IntersectSegmentsXz(GeometryPoint p1, GeometryPoint p2, GeometryPoint q1, GeometryPoint q2)
        {
            double rx = p2.X - p1.X, rz = p2.Z - p1.Z, sx = q2.X - q1.X, sz = q2.Z - q1.Z;
            var denominator = rx * sz - rz * sx;
            if (Math.Abs(denominator) < 1e-12)
            {
                return null; // parallel or degenerate
            }
            var t = ((q1.X - p1.X) * sz - (q1.Z - p1.Z) * sx) / denominator;
            var u = ((q1.X - p1.X) * rz - (q1.Z - p1.Z) * rx) / denominator;
            const double eps = 1e-9;
            if (t < -eps || t > 1 + eps || u < -eps || u > 1 + eps)
            {
                return null;
            }
            return new GeometryPoint(p1.X + t * rx, 0, p1.Z + t * rz);
        }
    }
}
