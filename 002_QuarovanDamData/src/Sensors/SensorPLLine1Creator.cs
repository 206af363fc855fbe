using System.Collections.Generic;
using System.Linq;
using Quarovan.Geotechnics.SurfaceLines;

namespace Quarovan.Dam.Data.Sensors
{
    /// <summary>
    /// The phreatic line (PL1) of a sensor location: at river level from the start of the surface
    /// line, through the readings of the PL1 sensors and the points below the dike at the offsets
    /// the location gives, to the polder level at the end. Where the river level meets the outer
    /// slope the line leaves it, unless the next point landward lies higher. A ditch that the
    /// polder level reaches holds water at that level, which the line keeps to the end; else
    /// the end lies the toe's offset below the surface, but not below the polder level.
    /// </summary>
    public class SensorPLLine1Creator : SensorPLLineCreator
    {
        public SensorPLLine1Creator(SensorLocation sensorLocation, IDictionary<Sensor, double> sensorValues)
            : base(sensorLocation, sensorValues)
        {
        }

        public PLLine CreatePLLine()
        {
            var surface = SurfacePoints;
            var riverLevel = RiverLevel;
            var polderLevel = PolderLevel;
            var points = GetSensorPoints(PLLineType.PL1).ToList();
            points.AddRange(GetOffsetPoints());

            var entryX = GetEntryX(riverLevel);
            var next = points.Where(p => p.X > entryX).OrderBy(p => p.X).FirstOrDefault();
            if (entryX > surface[0].X && entryX < surface.Last().X && (next == null || next.Z <= riverLevel))
            {
                points.Add(new PLLinePoint(entryX, riverLevel));
            }

            var dikeSide = GetDitchWaterLevelIntersectionAtXDikeSide(polderLevel);
            var polderSide = GetDitchWaterLevelIntersectionAtXPolderSide(polderLevel);
            var endLevel = polderLevel;
            if (dikeSide.HasValue && polderSide.HasValue)
            {
                points.Add(new PLLinePoint(dikeSide.Value, polderLevel));
                points.Add(new PLLinePoint(polderSide.Value, polderLevel));
            }
            else
            {
                var toeOffset = SensorLocation.GetValue(s => s.PL1PLLineOffsetBelowDikeToeAtPolder, SensorValues, null);
                if (toeOffset.HasValue)
                {
                    endLevel = System.Math.Max(polderLevel, surface.Last().Z - toeOffset.Value);
                }
            }
            points.Add(new PLLinePoint(surface[0].X, riverLevel));
            points.Add(new PLLinePoint(surface.Last().X, endLevel));
            return CreateLine(PLLineType.PL1, points);
        }

        /// <summary>
        /// The X where the ditch's slope at the dike side meets the level; null without a ditch or
        /// when the level lies outside the slope.
        /// </summary>
        public double? GetDitchWaterLevelIntersectionAtXDikeSide(double level)
        {
            return GetIntersectionX(CharacteristicPointType.DitchDikeSide, CharacteristicPointType.BottomDitchDikeSide, level);
        }

        public double? GetDitchWaterLevelIntersectionAtXPolderSide(double level)
        {
            return GetIntersectionX(CharacteristicPointType.BottomDitchPolderSide, CharacteristicPointType.DitchPolderSide, level);
        }

        private double? GetIntersectionX(CharacteristicPointType first, CharacteristicPointType second, double level)
        {
            var points = SensorLocation.SurfaceLine?.CharacteristicPoints;
            var a = points?.GetGeometryPoint(first);
            var b = points?.GetGeometryPoint(second);
            if (a == null || b == null || level < System.Math.Min(a.Z, b.Z) || level > System.Math.Max(a.Z, b.Z) || a.Z == b.Z)
            {
                return null;
            }
            return a.X + (level - a.Z) / (b.Z - a.Z) * (b.X - a.X);
        }

        /// <summary>
        /// The points at the offsets the location gives below the outer and inner dike top, the
        /// inner shoulder's base and the inner dike toe.
        /// </summary>
        private IEnumerable<PLLinePoint> GetOffsetPoints()
        {
            const CharacteristicPointType topRiver = CharacteristicPointType.DikeTopAtRiver, topPolder = CharacteristicPointType.DikeTopAtPolder;
            const CharacteristicPointType toeRiver = CharacteristicPointType.DikeToeAtRiver, toePolder = CharacteristicPointType.DikeToeAtPolder;
            var offsets = new[]
            {
                new { X = GetDikePointX(topRiver, topPolder, true), Offset = SensorLocation.GetValue(s => s.PL1PLLineOffsetBelowDikeTopAtRiver, SensorValues, null) },
                new { X = GetDikePointX(topRiver, topPolder, false), Offset = SensorLocation.GetValue(s => s.PL1PLLineOffsetBelowDikeTopAtPolder, SensorValues, null) },
                new { X = SensorLocation.SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.ShoulderBaseInside)?.X, Offset = SensorLocation.GetValue(s => s.PL1PLLineOffsetBelowShoulderBaseInside, SensorValues, null) },
                new { X = GetDikePointX(toeRiver, toePolder, false), Offset = SensorLocation.GetValue(s => s.PL1PLLineOffsetBelowDikeToeAtPolder, SensorValues, null) }
            };
            return offsets.Where(o => o.X.HasValue && o.Offset.HasValue)
                          .Select(o => new PLLinePoint(o.X.Value, SurfaceLevelAt(o.X.Value) - o.Offset.Value));
        }

        /// <summary>
        /// The first X from the start where the surface reaches the river level.
        /// </summary>
        private double GetEntryX(double riverLevel)
        {
            var surface = SurfacePoints;
            for (int i = 1; i < surface.Count; i++)
            {
                var left = surface[i - 1];
                var right = surface[i];
                if (left.Z < riverLevel && right.Z >= riverLevel)
                {
                    return left.X + (riverLevel - left.Z) / (right.Z - left.Z) * (right.X - left.X);
                }
            }
            return surface[0].Z >= riverLevel ? surface[0].X : surface.Last().X;
        }
    }
}
