using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geotechnics.SurfaceLines;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// Builds a new inner shoulder (berm) against the inner slope of a dike: level at a height above
    /// the inner dike toe, of a given width, its outer side going down at 1 : SlopeOfNewShoulder
    /// (horizontal per vertical) until it meets the old surface, which is the new dike toe. A ditch
    /// at the polder side is filled in and dug again further out when the shoulder reaches it, or
    /// when it would lie closer to the new toe than the location's minimum distance.
    /// </summary>
    public class SurfaceLineShoulderAdapter : SurfaceLineAdapter
    {
        /// <summary>
        /// The distance from the new dike toe to a ditch that the shoulder reaches, when the
        /// location gives no minimum distance.
        /// </summary>
        public const double DefaultDistanceDikeToeStartDitch = 5.0;

        public SurfaceLineShoulderAdapter(SurfaceLine2 surfaceLine, Location location) : base(surfaceLine, location)
        {
            // The location gives slopes as tangents (vertical per horizontal).
            var tangent = location == null ? Location.DefaultStabilityShoulderGrowSlope :
                          location.UseNewShoulderBaseSlope ? location.NewShoulderBaseSlope : location.StabilityShoulderGrowSlope;
            SlopeOfNewShoulder = 1.0 / tangent;
            var points = surfaceLine.CharacteristicPoints;
            var top = points.GetGeometryPoint(CharacteristicPointType.DikeTopAtPolder);
            var toe = points.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder);
            MaxShoulderLevel = location != null && location.UseNewMaxHeightShoulderAsFraction
                ? toe.Z + location.NewMaxHeightShoulderAsFraction * (top.Z - toe.Z)
                : top.Z;
        }

        /// <summary>
        /// The outer side of the new shoulder: horizontal metres per metre down.
        /// </summary>
        public double SlopeOfNewShoulder { get; set; }

        /// <summary>
        /// The highest level the new shoulder may have.
        /// </summary>
        public double MaxShoulderLevel { get; set; }

        /// <summary>
        /// A new surface line with a shoulder shoulderWidth wide on top, at shoulderHeight above the
        /// inner dike toe (at most MaxShoulderLevel). The top slopes down outwards at the
        /// location's new shoulder top slope when useShoulderTopSlope and the location asks for it.
        /// </summary>
        public SurfaceLine2 ConstructNewSurfaceLine(double shoulderWidth, double shoulderHeight, bool useShoulderTopSlope = true)
        {
            var original = SurfaceLinePoints.From(SurfaceLine);
            var toeAtPolder = SurfaceLinePoints.Find(original, CharacteristicPointType.DikeToeAtPolder);
            var topAtPolder = SurfaceLinePoints.Find(original, CharacteristicPointType.DikeTopAtPolder);
            var level = Math.Min(toeAtPolder.Z + shoulderHeight, MaxShoulderLevel);
            if (level >= topAtPolder.Z - Tolerance)
            {
                throw new SurfaceLineAdapterException($"A shoulder at level {level:F2} m reaches the dike top of surface line '{SurfaceLine.Name}'.");
            }
            var topSlope = useShoulderTopSlope && Location != null && Location.UseNewShoulderTopSlope ? Location.NewShoulderTopSlope : 0.0;

            var ditch = GetDitch(original);
            var filled = ditch == null ? original : FillDitch(original, ditch);
            var shoulderBase = new SurfaceLineEditPoint(FindBaseX(filled, topAtPolder.X, level), level, CharacteristicPointType.ShoulderBaseInside);
            var shoulderTop = new SurfaceLineEditPoint(shoulderBase.X + shoulderWidth, level - shoulderWidth * topSlope, CharacteristicPointType.ShoulderTopInside);
            var toeX = FindToeX(filled, shoulderTop);

            var minDistance = Location != null && Location.UseNewMinDistanceDikeToeStartDitch ? Location.NewMinDistanceDikeToeStartDitch : (double?) null;
            var moveDitch = ditch != null && (toeX > ditch[0].X - Tolerance || (minDistance.HasValue && ditch[0].X < toeX + minDistance.Value - Tolerance));
            var points = moveDitch ? filled : original.Select(Copy).ToList();

            // The new part from the shoulder base to the new toe; annotations there (other than
            // those of the shoulder and the toe, which move) go onto the new line at their X.
            Func<double, double> newZ = x => x <= shoulderTop.X ? level - (x - shoulderBase.X) * topSlope : shoulderTop.Z - (x - shoulderTop.X) / SlopeOfNewShoulder;
            var moved = new[] { CharacteristicPointType.ShoulderBaseInside, CharacteristicPointType.ShoulderTopInside, CharacteristicPointType.DikeToeAtPolder };
            foreach (var point in points)
            {
                point.Types.RemoveAll(moved.Contains);
            }
            var newPart = new List<SurfaceLineEditPoint> { shoulderBase, shoulderTop, new SurfaceLineEditPoint(toeX, SurfaceLinePoints.ZAt(filled, toeX), CharacteristicPointType.DikeToeAtPolder) };
            newPart.AddRange(points.Where(p => p.Types.Count > 0 && p.X > shoulderBase.X + Tolerance && p.X < toeX - Tolerance)
                                   .Select(p => new SurfaceLineEditPoint(p.X, newZ(p.X), p.Types.ToArray())));
            SurfaceLinePoints.Replace(points, newPart.OrderBy(p => p.X).ToList());

            if (moveDitch)
            {
                var shift = toeX + (minDistance ?? DefaultDistanceDikeToeStartDitch) - ditch[0].X;
                if (ditch[3].X + shift > points[points.Count - 1].X)
                {
                    throw new SurfaceLineAdapterException($"The ditch of surface line '{SurfaceLine.Name}' can not be moved beyond the new dike toe within the line.");
                }
                // The ditch is dug again with a horizontal bottom at the level of its dike side.
                SurfaceLinePoints.Replace(points, new List<SurfaceLineEditPoint>
                {
                    new SurfaceLineEditPoint(ditch[0].X + shift, ditch[0].Z, CharacteristicPointType.DitchDikeSide),
                    new SurfaceLineEditPoint(ditch[1].X + shift, ditch[1].Z, CharacteristicPointType.BottomDitchDikeSide),
                    new SurfaceLineEditPoint(ditch[2].X + shift, ditch[1].Z, CharacteristicPointType.BottomDitchPolderSide),
                    new SurfaceLineEditPoint(ditch[3].X + shift, ditch[3].Z, CharacteristicPointType.DitchPolderSide)
                });
            }
            return SurfaceLinePoints.ToSurfaceLine(points, SurfaceLine);
        }

        private static SurfaceLineEditPoint Copy(SurfaceLineEditPoint point)
        {
            return new SurfaceLineEditPoint(point.X, point.Z, point.Types.ToArray());
        }

        /// <summary>
        /// The four points of the ditch at the polder side (dike side, its bottom, the bottom at
        /// the polder side, polder side), or null when the line has no complete ditch.
        /// </summary>
        private static SurfaceLineEditPoint[] GetDitch(List<SurfaceLineEditPoint> points)
        {
            var ditch = new[] { CharacteristicPointType.DitchDikeSide, CharacteristicPointType.BottomDitchDikeSide, CharacteristicPointType.BottomDitchPolderSide, CharacteristicPointType.DitchPolderSide }
                .Select(t => SurfaceLinePoints.Find(points, t)).ToArray();
            return ditch.All(p => p != null) && ditch[0].X < ditch[3].X ? ditch : null;
        }

        /// <summary>
        /// A copy of the points with the ditch filled in: straight from its dike side to its polder
        /// side, which stay as plain points.
        /// </summary>
        private static List<SurfaceLineEditPoint> FillDitch(List<SurfaceLineEditPoint> points, SurfaceLineEditPoint[] ditch)
        {
            var ditchTypes = new[] { CharacteristicPointType.DitchDikeSide, CharacteristicPointType.BottomDitchDikeSide, CharacteristicPointType.BottomDitchPolderSide, CharacteristicPointType.DitchPolderSide };
            var filled = points.Where(p => p.X <= ditch[0].X + Tolerance || p.X >= ditch[3].X - Tolerance).Select(Copy).ToList();
            foreach (var point in filled)
            {
                point.Types.RemoveAll(ditchTypes.Contains);
            }
            return filled;
        }

        /// <summary>
        /// Where the line, going inwards from the dike top at polder, first comes down to the level.
        /// </summary>
        private double FindBaseX(List<SurfaceLineEditPoint> points, double xTop, double level)
        {
            for (var i = 1; i < points.Count; i++)
            {
                var p1 = points[i - 1];
                var p2 = points[i];
                if (p1.X >= xTop - Tolerance && p1.Z >= level - Tolerance && p2.Z <= level + Tolerance)
                {
                    return Math.Abs(p1.Z - p2.Z) < Tolerance ? p1.X : p1.X + (p2.X - p1.X) * (p1.Z - level) / (p1.Z - p2.Z);
                }
            }
            throw new SurfaceLineAdapterException($"The inner side of surface line '{SurfaceLine.Name}' does not come down to the shoulder level {level:F2} m.");
        }

        /// <summary>
        /// Where the outer side of the shoulder, from its top down, goes under the old surface (the
        /// last point where it still touches it).
        /// </summary>
        private double FindToeX(List<SurfaceLineEditPoint> points, SurfaceLineEditPoint top)
        {
            Func<double, double> distance = x => top.Z - (x - top.X) / SlopeOfNewShoulder - SurfaceLinePoints.ZAt(points, x);
            if (distance(top.X) < -Tolerance)
            {
                throw new SurfaceLineAdapterException($"The top of the new shoulder lies below surface line '{SurfaceLine.Name}'.");
            }
            var xs = new[] { top.X }.Concat(points.Where(p => p.X > top.X + Tolerance).Select(p => p.X)).ToList();
            for (var i = 1; i < xs.Count; i++)
            {
                var d1 = distance(xs[i - 1]);
                var d2 = distance(xs[i]);
                if (d2 < -Tolerance)
                {
                    return d1 <= Tolerance ? xs[i - 1] : xs[i - 1] + (xs[i] - xs[i - 1]) * d1 / (d1 - d2);
                }
            }
            throw new SurfaceLineAdapterException($"The new shoulder of surface line '{SurfaceLine.Name}' does not reach the surface within the line (slope 1 : {SlopeOfNewShoulder:F3}).");
        }
    }
}
