using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geotechnics.SurfaceLines;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// Places a non water retaining object (its cross-section: down H1 at 1 : N1, a bottom B long,
    /// up H2 at 1 : N2, Btotal wide) in a surface line, beside the dike at the side of the grid
    /// (Right: polder, Left: river). Positions are the X where the object begins; it reaches
    /// Btotal further along the surface, turned so that its far end lies on the surface. The
    /// search starts as far from the dike as allowed and steps towards it.
    /// </summary>
    public class NonWaterRetainingObjectInSurfaceLine
    {
        /// <summary>
        /// The distance kept from the ends of the surface line.
        /// </summary>
        private const double DistanceFromLineEnds = 1.0;

        /// <summary>
        /// The distance kept from a ditch that the object steps over.
        /// </summary>
        private const double DistanceFromDitch = 0.1;

        public NonWaterRetainingObject NonWaterRetainingObject { get; set; }
        public MStabGridPosition GridPosition { get; set; }
        public SurfaceLine2 SurfaceLine { get; set; }
        public double StepSizeX { get; set; }

        /// <summary>
        /// The first position to try: the object ends at MaxDistanceFromToe from the dike toe at
        /// its side, or DistanceFromLineEnds from the end of the line when that is nearer.
        /// </summary>
        public double DetermineStartLocationForNonWaterRetainingObject(bool skipDitch)
        {
            var points = SurfaceLine.Geometry.Points;
            var width = NonWaterRetainingObject.Btotal();
            double x;
            if (GridPosition == MStabGridPosition.Right)
            {
                var toe = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder);
                x = Math.Min(points.Max(p => p.X) - DistanceFromLineEnds, toe.X + NonWaterRetainingObject.MaxDistanceFromToe) - width;
            }
            else
            {
                var toe = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtRiver);
                x = Math.Max(points.Min(p => p.X) + DistanceFromLineEnds, toe.X - NonWaterRetainingObject.MaxDistanceFromToe);
            }
            return skipDitch ? SkipDitch(x) : x;
        }

        /// <summary>
        /// The next position: one step towards the dike (and beyond the ditch if the object would
        /// touch it).
        /// </summary>
        public double DetermineNewFitPostionX(double x, bool skipDitch)
        {
            x = GridPosition == MStabGridPosition.Right ? x - StepSizeX : x + StepSizeX;
            return skipDitch ? SkipDitch(x) : x;
        }

        /// <summary>
        /// A new surface line with the object beginning at x, its points annotated as
        /// NonWaterRetainingObjectPoint1..4; null when it does not fit: at the polder side it
        /// may not begin inside the dike toe, at the river side not end beyond it, and it must
        /// end on the surface line.
        /// </summary>
        public SurfaceLine2 FitNonWaterRetainingObjectInSurfaceLine(double x)
        {
            var nwo = NonWaterRetainingObject;
            var points = SurfaceLinePoints.From(SurfaceLine);
            var begin = new SurfaceLineEditPoint(x, SurfaceLinePoints.ZAt(points, x), CharacteristicPointType.NonWaterRetainingObjectPoint1);
            var end = FindEnd(points, begin, nwo.Btotal());
            if (end == null)
            {
                return null;
            }
            if (GridPosition == MStabGridPosition.Right)
            {
                if (x < SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder).X)
                {
                    return null;
                }
            }
            else if (end.X > SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtRiver).X)
            {
                return null;
            }

            // The cross-section along a level surface, turned about its begin onto the line to its end.
            var angle = Math.Atan2(end.Z - begin.Z, end.X - begin.X);
            var bottomStart = nwo.H1 * nwo.N1;
            var bottomEnd = bottomStart + Math.Sqrt(nwo.B * nwo.B - Math.Pow(nwo.H2 - nwo.H1, 2));
            Func<double, double, CharacteristicPointType, SurfaceLineEditPoint> turned = (u, w, type) =>
                new SurfaceLineEditPoint(begin.X + u * Math.Cos(angle) - w * Math.Sin(angle), begin.Z + u * Math.Sin(angle) + w * Math.Cos(angle), type);
            var newPoints = new List<SurfaceLineEditPoint>
            {
                begin,
                turned(bottomStart, -nwo.H1, CharacteristicPointType.NonWaterRetainingObjectPoint2),
                turned(bottomEnd, -nwo.H2, CharacteristicPointType.NonWaterRetainingObjectPoint3),
                new SurfaceLineEditPoint(end.X, end.Z, CharacteristicPointType.NonWaterRetainingObjectPoint4)
            };
            SurfaceLinePoints.Replace(points, newPoints);
            return SurfaceLinePoints.ToSurfaceLine(points, SurfaceLine);
        }

        /// <summary>
        /// The first point along the line beyond begin at the given distance from it: on the first
        /// segment that ends that far away, where the circle about begin cuts it.
        /// </summary>
        private static SurfaceLineEditPoint FindEnd(List<SurfaceLineEditPoint> points, SurfaceLineEditPoint begin, double distance)
        {
            for (var i = 1; i < points.Count; i++)
            {
                var a = points[i - 1];
                var b = points[i];
                if (b.X <= begin.X || Math.Pow(b.X - begin.X, 2) + Math.Pow(b.Z - begin.Z, 2) < distance * distance)
                {
                    continue;
                }
                // |a + t (b - a) - begin| = distance, the larger root.
                double dx = b.X - a.X, dz = b.Z - a.Z, ex = a.X - begin.X, ez = a.Z - begin.Z;
                var qa = dx * dx + dz * dz;
                var qb = 2 * (ex * dx + ez * dz);
                var qc = ex * ex + ez * ez - distance * distance;
                var t = (-qb + Math.Sqrt(Math.Max(0, qb * qb - 4 * qa * qc))) / (2 * qa);
                return new SurfaceLineEditPoint(a.X + t * dx, a.Z + t * dz);
            }
            return null;
        }

        /// <summary>
        /// If the object beginning at x touches the ditch at the polder side, the position beside
        /// the ditch at the dike's side of it.
        /// </summary>
        private double SkipDitch(double x)
        {
            var ditchDikeSide = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DitchDikeSide);
            var ditchPolderSide = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DitchPolderSide);
            var width = NonWaterRetainingObject.Btotal();
            if (ditchDikeSide == null || ditchPolderSide == null || x > ditchPolderSide.X || x + width < ditchDikeSide.X)
            {
                return x;
            }
            return GridPosition == MStabGridPosition.Right ? ditchDikeSide.X - width - DistanceFromDitch : ditchPolderSide.X + DistanceFromDitch;
        }
    }
}
