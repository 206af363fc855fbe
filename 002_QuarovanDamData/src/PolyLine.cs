using System.Collections.Generic;
using System.Linq;
using Quarovan.Geometry;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// A line through points, in their order (as a head line along a dike).
    /// </summary>
    public class PolyLine<T> where T : GeometryPoint
    {
        public List<T> Points { get; } = new List<T>();

        /// <summary>
        /// A line exists when it has at least two points at different locations.
        /// </summary>
        public bool Exists()
        {
            return Points.Count > 1 && Points.Any(p => !p.LocationEquals(Points[0]));
        }

        /// <summary>
        /// True when no X is smaller than the one before it (equal X, a vertical step, is allowed).
        /// </summary>
        public bool IsXAscending()
        {
            return Enumerable.Range(1, System.Math.Max(0, Points.Count - 1)).All(i => Points[i].X >= Points[i - 1].X);
        }

        /// <summary>
        /// True when every X is greater than the one before it.
        /// </summary>
        public bool IsXStrictAscending()
        {
            return Enumerable.Range(1, System.Math.Max(0, Points.Count - 1)).All(i => Points[i].X > Points[i - 1].X);
        }

        /// <summary>
        /// Y at x, interpolated linearly in the XY plane; outside the line the nearest end's Y; at a
        /// vertical step the Y of its first point. X must not go back.
        /// </summary>
        public double YFromX(double x)
        {
            if (!IsXAscending())
            {
                throw new PolyLineException("Interpolation of Y from X needs X values that do not go back");
            }
            if (Points.Count == 0)
            {
                throw new PolyLineException("Interpolation of Y from X needs points");
            }
            if (x <= Points[0].X)
            {
                return Points[0].Y;
            }
            for (int i = 1; i < Points.Count; i++)
            {
                if (x <= Points[i].X)
                {
                    var left = Points[i - 1];
                    var right = Points[i];
                    return left.Y + (x - left.X) / (right.X - left.X) * (right.Y - left.Y);
                }
            }
            return Points[Points.Count - 1].Y;
        }

        /// <summary>
        /// Removes each point that lies at the location of an earlier point.
        /// </summary>
        public void DeleteCoinsidingPoints()
        {
            for (int i = Points.Count - 1; i > 0; i--)
            {
                if (Points.Take(i).Any(p => p.LocationEquals(Points[i])))
                {
                    Points.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// The points where the line crosses the given line in the XZ plane, in the order of this
        /// line's segments (a crossing at a shared vertex once).
        /// </summary>
        public IList<GeometryPoint> IntersectionPointsXzWithLineXz(Line line)
        {
            var result = new List<GeometryPoint>();
            for (int i = 1; i < Points.Count; i++)
            {
                var point = new Line(Points[i - 1], Points[i]).GetIntersectPointXZ(line);
                if (point != null && !result.Any(p => p.LocationEquals(point)))
                {
                    result.Add(point);
                }
            }
            return result;
        }

        /// <summary>
        /// Lines are equal when they have the same number of points at the same locations.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as PolyLine<T>;
            return other != null && other.Points.Count == Points.Count &&
                   Points.Zip(other.Points, (p, q) => p.LocationEquals(q)).All(equal => equal);
        }

        public override int GetHashCode()
        {
            return Points.Count;
        }
    }
}
