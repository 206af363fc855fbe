using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geotechnics.SurfaceLines;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// A point of a surface line with its annotations, as the adapters edit them.
    /// </summary>
    internal class SurfaceLineEditPoint
    {
        public SurfaceLineEditPoint(double x, double z, params CharacteristicPointType[] types)
        {
            X = x;
            Z = z;
            Types = new List<CharacteristicPointType>(types);
        }

        public double X { get; set; }
        public double Z { get; set; }
        public List<CharacteristicPointType> Types { get; }

        public bool Is(CharacteristicPointType type) => Types.Contains(type);
    }

    /// <summary>
    /// Takes a surface line apart into points ordered by X and puts a new one together, so the
    /// adapters can edit a copy and leave the given line as it is.
    /// </summary>
    internal static class SurfaceLinePoints
    {
        public const double Tolerance = 1e-6;

        public static List<SurfaceLineEditPoint> From(SurfaceLine2 line)
        {
            return line.Geometry.Points.OrderBy(p => p.X)
                       .Select(p => new SurfaceLineEditPoint(p.X, p.Z, line.GetCharacteristicPoints(p).Where(t => t != CharacteristicPointType.None).Distinct().ToArray()))
                       .ToList();
        }

        public static SurfaceLine2 ToSurfaceLine(IEnumerable<SurfaceLineEditPoint> points, SurfaceLine2 original)
        {
            var line = new SurfaceLine2
            {
                Name = original.Name,
                LandwardDirection = original.LandwardDirection,
                CharacteristicPoints = { GeometryMustContainPoint = true }
            };
            foreach (var point in points.OrderBy(p => p.X))
            {
                if (point.Types.Count == 0)
                {
                    line.EnsurePoint(point.X, point.Z);
                }
                foreach (var type in point.Types)
                {
                    line.EnsurePointOfType(point.X, point.Z, type);
                }
            }
            line.SortPoints();
            return line;
        }

        public static SurfaceLineEditPoint Find(List<SurfaceLineEditPoint> points, CharacteristicPointType type)
        {
            return points.FirstOrDefault(p => p.Is(type));
        }

        /// <summary>
        /// The height of the line at x, linear between its points (the end heights beyond the ends).
        /// </summary>
        public static double ZAt(List<SurfaceLineEditPoint> points, double x)
        {
            if (x <= points[0].X)
            {
                return points[0].Z;
            }
            for (var i = 1; i < points.Count; i++)
            {
                if (x <= points[i].X)
                {
                    var p1 = points[i - 1];
                    var p2 = points[i];
                    return p2.X - p1.X < Tolerance ? p2.Z : p1.Z + (p2.Z - p1.Z) * (x - p1.X) / (p2.X - p1.X);
                }
            }
            return points[points.Count - 1].Z;
        }

        /// <summary>
        /// Replaces the points strictly between the first and the last new point by the new ones;
        /// a new point on the place of an old one takes over its annotations.
        /// </summary>
        public static void Replace(List<SurfaceLineEditPoint> points, IList<SurfaceLineEditPoint> newPoints)
        {
            var start = newPoints[0].X;
            var end = newPoints[newPoints.Count - 1].X;
            foreach (var newPoint in newPoints)
            {
                var old = points.FirstOrDefault(p => Math.Abs(p.X - newPoint.X) < Tolerance && Math.Abs(p.Z - newPoint.Z) < Tolerance);
                if (old != null)
                {
                    newPoint.Types.InsertRange(0, old.Types.Where(t => !newPoint.Types.Contains(t)));
                }
            }
            points.RemoveAll(p => p.X > start - Tolerance && p.X < end + Tolerance);
            var sorted = points.Concat(newPoints).OrderBy(p => p.X).ToList();
            points.Clear();
            points.AddRange(sorted);
        }
    }
}
