using System;
using System.Linq;
using Quarovan.DamEngine.Data.Geometry;
using Quarovan.DamEngine.Data.Geotechnics;

namespace Quarovan.DamEngine.Calculators.DikesDesign
{
    /// <summary>
    /// An adaption that does not fit in the surface line.
    /// </summary>
    public class SurfaceLineAdapterException : Exception
    {
        public SurfaceLineAdapterException(string message) : base(message) { }
    }

    /// <summary>
    /// What a design evaluation advises to do with the geometry.
    /// </summary>
    public enum DesignAdvise
    {
        None,
        ShoulderInwards,
        SlopeInwards
    }

    /// <summary>
    /// How a design adapts the geometry, or that it cannot.
    /// </summary>
    public enum DesignStrategy
    {
        NoDesignPossible,
        OptimizedSlopeAndShoulderAdaption,
        SlopeAdaptionBeforeShoulderAdaption
    }

    /// <summary>
    /// A shoulder designed at a point (no wrapper calculates one yet).
    /// </summary>
    public class ShoulderDesign
    {
    }

    /// <summary>
    /// Adapts the inner side of a dike: a flatter inner slope, or a shoulder (berm) against it. The
    /// new part runs from the inner crest point down until it meets the old surface; the points it
    /// covers are left out. The surface line given is not changed. A new part that does not meet
    /// the old surface before the end of the line is refused (SurfaceLineAdapterException).
    /// </summary>
    public static class SurfaceLineAdapter
    {
        /// <summary>
        /// The inner slope from the inner crest point at 1 : slopeTangent (horizontal over vertical).
        /// </summary>
        public static SurfaceLine2 ConstructNewSurfaceLineBySlope(SurfaceLine2 surfaceLine, double slopeTangent)
        {
            var crest = surfaceLine.CharacteristicPoints.GetPoint2D(CharacteristicPointType.DikeTopAtPolder);
            var result = CopyUpTo(surfaceLine, crest.X);
            AddSlopeDown(result, surfaceLine, crest, slopeTangent);
            return result;
        }

        /// <summary>
        /// A shoulder of the given height above the inner dike toe and width on top, against the
        /// inner slope; its outer side has the gradient of the inner slope.
        /// </summary>
        public static SurfaceLine2 ConstructNewSurfaceLineByShoulder(SurfaceLine2 surfaceLine, double height, double width)
        {
            var points = surfaceLine.CharacteristicPoints;
            var crest = points.GetPoint2D(CharacteristicPointType.DikeTopAtPolder);
            var toe = points.GetPoint2D(CharacteristicPointType.DikeToeAtPolder);
            var slopeTangent = (toe.X - crest.X) / (crest.Z - toe.Z);
            var level = toe.Z + height;
            var xBase = crest.X + (crest.Z - level) * slopeTangent;
            var result = CopyUpTo(surfaceLine, xBase);
            var shoulderBase = new Point2D(xBase, level);
            var shoulderTop = new Point2D(xBase + width, level);
            Add(result, shoulderBase, CharacteristicPointType.ShoulderBaseInside);
            Add(result, shoulderTop, CharacteristicPointType.ShoulderTopInside);
            AddSlopeDown(result, surfaceLine, shoulderTop, slopeTangent);
            return result;
        }

        private static SurfaceLine2 CopyUpTo(SurfaceLine2 surfaceLine, double x)
        {
            var result = new SurfaceLine2 { Name = surfaceLine.Name };
            foreach (var point in surfaceLine.CharacteristicPoints.Where(p => p.Point.X <= x + 1e-9 &&
                                                                             p.CharacteristicPointType != CharacteristicPointType.DikeToeAtPolder &&
                                                                             p.CharacteristicPointType != CharacteristicPointType.ShoulderBaseInside &&
                                                                             p.CharacteristicPointType != CharacteristicPointType.ShoulderTopInside))
            {
                Add(result, point.Point, point.CharacteristicPointType);
            }
            return result;
        }

        /// <summary>
        /// From start down at 1 : slopeTangent to where the line meets the old surface (the new
        /// inner toe), then the old surface.
        /// </summary>
        private static void AddSlopeDown(SurfaceLine2 result, SurfaceLine2 old, Point2D start, double slopeTangent)
        {
            var oldPoints = old.Points;
            Func<double, double> line = x => start.Z - (x - start.X) / slopeTangent;
            double? xToe = null;
            for (var i = 1; i < oldPoints.Count; i++)
            {
                var p1 = oldPoints[i - 1];
                var p2 = oldPoints[i];
                if (p2.X <= start.X || line(p2.X) > p2.Z)
                {
                    continue;
                }
                // The difference line - surface goes from positive (at p1 or start) to <= 0 at p2.
                var x1 = Math.Max(p1.X, start.X);
                var d1 = line(x1) - old.GetZatX(x1);
                var d2 = line(p2.X) - p2.Z;
                xToe = d1 - d2 > 1e-12 ? x1 + (p2.X - x1) * d1 / (d1 - d2) : p2.X;
                break;
            }
            if (xToe == null)
            {
                throw new SurfaceLineAdapterException($"The adapted inner side of surface line '{old.Name}' would pass the end of the line.");
            }
            Add(result, new Point2D(xToe.Value, old.GetZatX(xToe.Value)), CharacteristicPointType.DikeToeAtPolder);
            foreach (var point in old.CharacteristicPoints.Where(p => p.Point.X > xToe + 1e-9 && p.CharacteristicPointType != CharacteristicPointType.DikeToeAtPolder))
            {
                Add(result, point.Point, point.CharacteristicPointType);
            }
        }

        private static void Add(SurfaceLine2 surfaceLine, Point2D point, CharacteristicPointType type)
        {
            var shared = surfaceLine.CharacteristicPoints.Select(p => p.Point).FirstOrDefault(p => Math.Abs(p.X - point.X) < 1e-9 && Math.Abs(p.Z - point.Z) < 1e-9);
            surfaceLine.CharacteristicPoints.Add(new CharacteristicPoint { Point = shared ?? new Point2D(point.X, point.Z), CharacteristicPointType = type });
        }
    }
}
