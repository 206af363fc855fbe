using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geometry;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// Makes the PL-lines of a cross-section by expert knowledge, in the local XZ coordinates of
    /// the surface line.
    /// PL1 (phreatic line): at the river level (the low one when asked; not below the start of the
    /// surface, and refused above the dike top at the river) up to where that level meets the
    /// outer slope (under the dike toe at the river when it lies below that toe), then the high
    /// river level less the offset below the crest at the river side and at the polder side (and
    /// below the crest middle when asked), the surface less its offset at the shoulder base and at
    /// the dike toe at the polder side; between crest and toe it stays the toe offset below the
    /// surface's points. Beyond the toe it follows the surface less the toe offset down to the
    /// polder level; where the surface goes down to the polder level (a ditch, an object) it runs
    /// from the toe straight to there and at that level on over the ditch. From the crest on it
    /// never rises polderwards; it never lies below the polder level and, on the polder side of
    /// the crest, never above the surface. At a non-water-retaining object it is adapted as
    /// NWOPhreaticAdaption asks.
    /// PL2: the given head over the penetration zone, when a penetration length and head are given
    /// and it reaches from the bottom aquifer into the layers below the in-between aquifer; with
    /// all lines made, a zone that reaches the in-between aquifer gets its head (PL4).
    /// PL3 and PL4 (heads in the aquifers; PL3 refused without an aquifer, PL4 empty without an
    /// in-between aquifer): the river level (for PL4 with DamType.Eind the polder level) up to the
    /// dike toe at the river side, then linearly to the head at the dike toe at the polder side,
    /// level from there. That head is the given one, else the river level damped towards the
    /// polder level by the damping factor (0: not damped, 1: polder level).
    /// </summary>
    public class PLLinesCreator
    {
        /// <summary>
        /// How far the line is kept below the surface of a non-water-retaining object.
        /// </summary>
        private const double NWOOffset = 0.01;

        public SurfaceLine2 SurfaceLine { get; set; }
        public SoilProfile1D SoilProfile { get; set; }
        public string SoilGeometry2DName { get; set; }
        public SoilGeometryType SoilGeometryType { get; set; } = SoilGeometryType.SoilGeometry1D;
        public double WaterLevelRiverHigh { get; set; }
        public double? WaterLevelRiverLow { get; set; }
        public bool IsUseLowWaterLevel { get; set; }
        public double WaterLevelPolder { get; set; }
        public double? HeadInPLLine2 { get; set; }
        public double? HeadInPLLine3 { get; set; }
        public double? HeadInPLLine4 { get; set; }
        public ModelParametersForPLLines ModelParametersForPLLines { get; set; } = new ModelParametersForPLLines();
        public double PlLineOffsetBelowDikeTopAtRiver { get; set; } = 0.5;
        public double PlLineOffsetBelowDikeTopAtPolder { get; set; } = 1.5;
        public double PlLineOffsetBelowShoulderBaseInside { get; set; } = 0.1;
        public double PlLineOffsetBelowDikeToeAtPolder { get; set; } = 0.1;
        public double? PlLineOffsetBelowDikeCrestMiddle { get; set; }
        public double? PlLineOffsetFactorBelowShoulderCrest { get; set; }
        public bool? UsePlLineOffsetBelowDikeCrestMiddle { get; set; }
        public bool? UsePlLineOffsetFactorBelowShoulderCrest { get; set; }
        public double XSoilGeometry2DOrigin { get; set; }
        public Soil DikeEmbankmentMaterial { get; set; }
        public SoilList SoilList { get; set; }
        public PhreaticAdaptionType? NWOPhreaticAdaption { get; set; }
        public bool IsAdjustPL3AndPL4SoNoUpliftWillOccurEnabled { get; set; }
        /// <summary>Whether uplift above the phreatic level weighs with the dry unit weight (for the PL3/PL4 adjustment).</summary>
        public bool IsUseOvenDryUnitWeight { get; set; }
        /// <summary>The gauges and the lines made from them (for the gauge creation methods).</summary>
        public IList<GaugePLLine> GaugePLLines { get; set; }
        public IList<Gauge> Gauges { get; set; }
        public double GaugeMissVal { get; set; }
        public Quarovan.Soilbase.SoilbaseDB SoilBaseDB { get; set; }
        /// <summary>Whether the cover layer is cut through (a hydraulic shortcut) at the location.</summary>
        public bool IsHydraulicShortcut { get; set; }

        /// <summary>
        /// The heads of PL3 and PL4 at the dike toe at the polder side, where they are taken, of
        /// the last lines made.
        /// </summary>
        public double Pl3HeadAdjusted { get; private set; }
        public double Pl3LocationXMinUplift { get; private set; }
        public double Pl3MinUplift { get; private set; }
        public double Pl4HeadAdjusted { get; private set; }
        public double Pl4LocationXMinUplift { get; private set; }
        public double Pl4MinUplift { get; private set; }

        /// <summary>
        /// The river level the lines are made for: the low one when asked and given.
        /// </summary>
        private double RiverLevel => IsUseLowWaterLevel && WaterLevelRiverLow.HasValue ? WaterLevelRiverLow.Value : WaterLevelRiverHigh;

        /// <summary>
        /// All four PL-lines for the location's dam type.
        /// </summary>
        public PLLines CreateAllPLLines(Location location)
        {
            var plLines = new PLLines();
            foreach (PLLineType type in Enum.GetValues(typeof(PLLineType)))
            {
                if (type == PLLineType.Validation)
                {
                    continue;
                }
                var line = CreatePLLineByExpertKnowledge(type, location?.DamType ?? DamType.Primary, 0.02);
                line.Name = type.ToString();
                plLines.Lines[type] = line;
            }
            // A penetration zone that reaches the in-between aquifer has its head (PL4).
            if (ModelParametersForPLLines.PenetrationLength > 0 && !plLines.Lines[PLLineType.PL2].Exists() && plLines.Lines[PLLineType.PL4].Exists())
            {
                var pl2 = plLines.Lines[PLLineType.PL4].Clone();
                pl2.Name = PLLineType.PL2.ToString();
                plLines.Lines[PLLineType.PL2] = pl2;
            }
            return plLines;
        }

        public PLLine CreatePLLineByExpertKnowledge(PLLineType type, DamType damType, double slopeGradient)
        {
            if (type == PLLineType.PL2 && ModelParametersForPLLines.PenetrationLength < 0)
            {
                throw new PLLinesCreatorException("The penetration length may not be negative.");
            }
            if (SurfaceLine == null || SurfaceLine.Geometry.Points.Count < 2)
            {
                throw new PLLinesCreatorException("A surface line is needed to create PL-lines.");
            }
            switch (type)
            {
                case PLLineType.PL1:
                    return CreatePhreaticLine();
                case PLLineType.PL2:
                    return CreatePl2();
                case PLLineType.PL3:
                    return CreateAquiferLine(HeadInPLLine3, ModelParametersForPLLines.DampingFactorPL3, true, damType);
                case PLLineType.PL4:
                    return CreateAquiferLine(HeadInPLLine4, ModelParametersForPLLines.DampingFactorPL4, false, damType);
                default:
                    throw new NotSupportedException("Expert knowledge gives no " + type);
            }
        }

        private GeometryPoint GetPoint(CharacteristicPointType type)
        {
            return SurfaceLine.CharacteristicPoints.GetGeometryPoint(type);
        }

        private GeometryPoint GetRequiredPoint(CharacteristicPointType type)
        {
            var point = GetPoint(type);
            if (point == null)
            {
                throw new PLLinesCreatorException(string.Format("The surface line '{0}' has no {1}.", SurfaceLine.Name, type));
            }
            return point;
        }

        private PLLine CreatePhreaticLine()
        {
            var points = SurfaceLine.Geometry.Points;
            var startX = points[0].X;
            var endX = points[points.Count - 1].X;
            // A river level below the start of the surface starts at the surface.
            var level = Math.Max(RiverLevel, points[0].Z);
            var topAtRiver = GetRequiredPoint(CharacteristicPointType.DikeTopAtRiver);
            var topAtPolder = GetRequiredPoint(CharacteristicPointType.DikeTopAtPolder);
            var toeAtPolder = GetRequiredPoint(CharacteristicPointType.DikeToeAtPolder);
            var toeAtRiver = GetPoint(CharacteristicPointType.DikeToeAtRiver);
            if (level > topAtRiver.Z)
            {
                throw new SurfaceLineException(string.Format("The river level {0} lies above the dike top at the river ({1}) of surface line '{2}'.",
                    level, topAtRiver.Z, SurfaceLine.Name));
            }

            // X, Z and whether the point may not lie above the surface. The dike body keeps the
            // high river level, also when the line starts at the low one. Below the dike toe at
            // the river, the line enters the dike under that toe (less the toe offset).
            var line = new List<Tuple<double, double, bool>>();
            line.Add(Tuple.Create(startX, level, false));
            line.Add(Tuple.Create(GetEntryX(level, topAtRiver.X), level, false));
            if (toeAtRiver != null && level < toeAtRiver.Z && toeAtRiver.X < topAtRiver.X)
            {
                line.Add(Tuple.Create(toeAtRiver.X, toeAtRiver.Z - PlLineOffsetBelowDikeToeAtPolder, false));
            }
            var firstInDike = line.Count;
            line.Add(Tuple.Create(topAtRiver.X, WaterLevelRiverHigh - PlLineOffsetBelowDikeTopAtRiver, false));
            if (UsePlLineOffsetBelowDikeCrestMiddle == true && PlLineOffsetBelowDikeCrestMiddle.HasValue)
            {
                line.Add(Tuple.Create((topAtRiver.X + topAtPolder.X) / 2, WaterLevelRiverHigh - PlLineOffsetBelowDikeCrestMiddle.Value, false));
            }
            line.Add(Tuple.Create(topAtPolder.X, WaterLevelRiverHigh - PlLineOffsetBelowDikeTopAtPolder, false));
            var shoulderBase = GetPoint(CharacteristicPointType.ShoulderBaseInside);
            if (shoulderBase != null && shoulderBase.X > topAtPolder.X && shoulderBase.X < toeAtPolder.X)
            {
                line.Add(Tuple.Create(shoulderBase.X, shoulderBase.Z - PlLineOffsetBelowShoulderBaseInside, true));
            }
            line.Add(Tuple.Create(toeAtPolder.X, toeAtPolder.Z - PlLineOffsetBelowDikeToeAtPolder, true));

            var result = new PLLine { Name = PLLineType.PL1.ToString() };
            double previousZ = double.MaxValue;
            for (int i = 0; i < line.Count; i++)
            {
                var point = line[i];
                var z = Math.Min(point.Item2, previousZ);
                if (point.Item3)
                {
                    z = Math.Min(z, SurfaceLine.Geometry.GetZAtX(point.Item1));
                }
                z = Math.Max(z, WaterLevelPolder);
                if (result.Points.Count == 0 || point.Item1 > result.Points.Last().X + PLLine.PointTolerance)
                {
                    result.Points.Add(new PLLinePoint(point.Item1, z));
                }
                // From the crest at the river side on, the line never rises polderwards.
                previousZ = i >= firstInDike ? z : previousZ;
            }

            KeepBelowInnerSlope(result, topAtPolder.X);

            var toe = result.Points.Last();
            var hasDitch = HasDitch();
            if (hasDitch && GetPoint(CharacteristicPointType.DitchDikeSide).X <= toe.X + PLLine.PointTolerance)
            {
                // A ditch from the toe on drains it: the line is at the polder level there.
                toe.Z = WaterLevelPolder;
            }
            var reachX = GetPolderLevelCrossing(toe.X, endX);
            if (!reachX.HasValue && hasDitch && WaterLevelPolder < GetPoint(CharacteristicPointType.BottomDitchDikeSide).Z)
            {
                reachX = GetPoint(CharacteristicPointType.BottomDitchDikeSide).X;
            }
            if (reachX.HasValue)
            {
                // Where the surface goes down to the polder level (a ditch, an object; with a
                // ditch, also at its bottom when the level lies below it): straight from the toe
                // to there, and at that level over the ditch to its polder side and on.
                result.Points.Add(new PLLinePoint(reachX.Value, WaterLevelPolder));
                var ditchPolderSide = GetPoint(CharacteristicPointType.DitchPolderSide);
                if (hasDitch && ditchPolderSide.X > reachX.Value + PLLine.PointTolerance)
                {
                    result.Points.Add(new PLLinePoint(ditchPolderSide.X, WaterLevelPolder));
                }
            }
            else
            {
                // Beyond the toe the line follows the surface less the toe offset, until that
                // drops below the polder level: there it ends on the polder level.
                foreach (var surfacePoint in points.Where(p => p.X > toe.X + PLLine.PointTolerance))
                {
                    var last = result.Points.Last();
                    var z = Math.Min(surfacePoint.Z - PlLineOffsetBelowDikeToeAtPolder, last.Z);
                    if (z < WaterLevelPolder)
                    {
                        var x = last.Z > WaterLevelPolder ? last.X + (last.Z - WaterLevelPolder) / (last.Z - z) * (surfacePoint.X - last.X) : last.X;
                        if (x > last.X + PLLine.PointTolerance)
                        {
                            result.Points.Add(new PLLinePoint(x, WaterLevelPolder));
                        }
                        break;
                    }
                    result.Points.Add(new PLLinePoint(surfacePoint.X, z));
                }
            }
            if (endX > result.Points.Last().X + PLLine.PointTolerance)
            {
                result.Points.Add(new PLLinePoint(endX, result.Points.Last().Z));
            }
            AdaptAtNonWaterRetainingObject(result, toe.X);
            return result;
        }

        /// <summary>
        /// Between the crest at the polder side and the toe, the line stays at least the toe
        /// offset below the points of the surface (a point is added under each one it would pass
        /// closer to; its own points, such as the shoulder base, keep their offsets).
        /// </summary>
        private void KeepBelowInnerSlope(PLLine line, double fromX)
        {
            var toeX = line.Points.Last().X;
            foreach (var surfacePoint in SurfaceLine.Geometry.Points.Where(p => p.X > fromX + PLLine.PointTolerance && p.X < toeX - PLLine.PointTolerance).ToList())
            {
                var z = surfacePoint.Z - PlLineOffsetBelowDikeToeAtPolder;
                if (z < line.ZFromX(surfacePoint.X) - PLLine.PointTolerance && z >= WaterLevelPolder &&
                    !line.Points.Any(p => Math.Abs(p.X - surfacePoint.X) < PLLine.PointTolerance))
                {
                    line.Points.Add(new PLLinePoint(surfacePoint.X, z));
                    line.Points.Sort((a, b) => a.X.CompareTo(b.X));
                }
            }
        }

        /// <summary>
        /// Whether the surface line has a ditch (its four points).
        /// </summary>
        private bool HasDitch()
        {
            return GetPoint(CharacteristicPointType.DitchDikeSide) != null && GetPoint(CharacteristicPointType.BottomDitchDikeSide) != null &&
                   GetPoint(CharacteristicPointType.BottomDitchPolderSide) != null && GetPoint(CharacteristicPointType.DitchPolderSide) != null;
        }

        /// <summary>
        /// The first X between fromX and toX where the surface goes down to the polder level;
        /// null when it does not.
        /// </summary>
        private double? GetPolderLevelCrossing(double fromX, double toX)
        {
            var points = SurfaceLine.Geometry.Points;
            var level = WaterLevelPolder;
            for (int i = 1; i < points.Count; i++)
            {
                var a = points[i - 1];
                var b = points[i];
                if (a.X < fromX - PLLine.PointTolerance || b.X > toX + PLLine.PointTolerance)
                {
                    continue;
                }
                if (a.Z > level && b.Z <= level)
                {
                    return a.X + (level - a.Z) / (b.Z - a.Z) * (b.X - a.X);
                }
            }
            return null;
        }

        /// <summary>
        /// Adapts the line at a non-water-retaining object (its four points) as
        /// NWOPhreaticAdaption asks. XPointMovement (and ShortestUberlinePlusDrainageOnPhreatic),
        /// for an object beyond the dike toe: the line
        /// leaves the polder level 0.01 before the object, runs 0.01 below its surface where that
        /// lies below the line, and is back at the polder level 0.01 after it.
        /// RaiseIfNWOIsOutsideDike, for an object before the dike toe at the river: where the line
        /// runs through the object, the water in it stands at the level where the line meets its
        /// slopes (the lower of the two), and the line runs at that level across it.
        /// MakeEmpty: an object that the line enters through its first slope and leaves through its
        /// last is kept empty (see EmptyObject).
        /// </summary>
        private void AdaptAtNonWaterRetainingObject(PLLine line, double toeX)
        {
            var first = GetPoint(CharacteristicPointType.NonWaterRetainingObjectPoint1);
            var last = GetPoint(CharacteristicPointType.NonWaterRetainingObjectPoint4);
            if (first == null || last == null)
            {
                return;
            }
            List<PLLinePoint> adapted = null;
            if ((NWOPhreaticAdaption == PhreaticAdaptionType.XPointMovement || NWOPhreaticAdaption == PhreaticAdaptionType.ShortestUberlinePlusDrainageOnPhreatic) &&
                first.X >= toeX)
            {
                adapted = new List<PLLinePoint> { new PLLinePoint(first.X - NWOOffset, WaterLevelPolder) };
                foreach (var surfacePoint in SurfaceLine.Geometry.Points.Where(p => p.X >= first.X && p.X <= last.X))
                {
                    if (surfacePoint.Z - NWOOffset < line.ZFromX(surfacePoint.X) - PLLine.PointTolerance)
                    {
                        adapted.Add(new PLLinePoint(surfacePoint.X, surfacePoint.Z - NWOOffset));
                    }
                }
                adapted.Add(new PLLinePoint(last.X + NWOOffset, WaterLevelPolder));
            }
            var toeAtRiver = GetPoint(CharacteristicPointType.DikeToeAtRiver);
            if (NWOPhreaticAdaption == PhreaticAdaptionType.RaiseIfNWOIsOutsideDike && toeAtRiver != null && last.X <= toeAtRiver.X)
            {
                adapted = RaiseInObject(line, first.X, GetRequiredPoint(CharacteristicPointType.NonWaterRetainingObjectPoint2).X,
                    GetRequiredPoint(CharacteristicPointType.NonWaterRetainingObjectPoint3).X, last.X);
            }
            if (NWOPhreaticAdaption == PhreaticAdaptionType.MakeEmpty)
            {
                adapted = EmptyObject(line, first.X, GetRequiredPoint(CharacteristicPointType.NonWaterRetainingObjectPoint2).X,
                    GetRequiredPoint(CharacteristicPointType.NonWaterRetainingObjectPoint3).X, last.X);
            }
            if (adapted != null)
            {
                line.Points.RemoveAll(p => p.X >= adapted[0].X - PLLine.PointTolerance && p.X <= adapted[adapted.Count - 1].X + PLLine.PointTolerance);
                line.Points.AddRange(adapted);
                line.Points.Sort((a, b) => a.X.CompareTo(b.X));
            }
        }

        /// <summary>
        /// An emptied object (slopes from x1 to x2 and from x3 to x4) that the line enters through
        /// its first slope and leaves through its last: the line runs 0.01 below the surface of the
        /// object from 0.01 before where it enters to 0.01 after where it leaves. Null when the
        /// line does not cross both slopes (it lies above the object, or does not reach into it
        /// from the river side).
        /// </summary>
        private List<PLLinePoint> EmptyObject(PLLine line, double x1, double x2, double x3, double x4)
        {
            var entry = GetCrossing(line, x1, x2);
            var exit = GetCrossing(line, x3, x4);
            if (entry == null || exit == null)
            {
                return null;
            }
            var xs = new[] { entry.X - NWOOffset }.Concat(SurfaceLine.Geometry.Points.Select(p => p.X).Where(x => x > entry.X && x < exit.X))
                                                   .Concat(new[] { exit.X + NWOOffset });
            return xs.Select(x => new PLLinePoint(x, SurfaceLine.Geometry.GetZAtX(x) - NWOOffset)).ToList();
        }

        /// <summary>
        /// The level across an object outside the dike (slopes from x1 to x2 and from x3 to x4):
        /// from where the line meets the river-side slope (else 0.01 inside that slope) to 0.01
        /// inside the polder-side slope and on to where the line leaves the object (searched in
        /// steps of 0.001 m), or to where the line meets the polder-side slope. Null when the line
        /// does not meet the slopes.
        /// </summary>
        private List<PLLinePoint> RaiseInObject(PLLine line, double x1, double x2, double x3, double x4)
        {
            const double step = 0.001;
            var entry = GetCrossing(line, x1, x2);
            var exit = GetCrossing(line, x3, x4);
            if (entry == null && exit == null)
            {
                return null;
            }
            var level = (entry ?? exit).Z;
            if (entry == null)
            {
                return new List<PLLinePoint> { new PLLinePoint(GetSurfaceX(x1, x2, level + NWOOffset), level), exit };
            }
            var result = new List<PLLinePoint> { entry, new PLLinePoint(GetSurfaceX(x3, x4, level + NWOOffset), level) };
            var exitX = result[1].X;
            for (var k = (long)Math.Ceiling(exitX / step); k * step <= x4; k++)
            {
                if (line.ZFromX(k * step) <= SurfaceLine.Geometry.GetZAtX(k * step) - NWOOffset)
                {
                    break;
                }
                exitX = k * step;
            }
            if (exitX > result[1].X + PLLine.PointTolerance)
            {
                result.Add(new PLLinePoint(exitX, level));
            }
            return result;
        }

        /// <summary>
        /// The first point between fromX and toX where the line crosses the surface; null when
        /// it does not.
        /// </summary>
        private PLLinePoint GetCrossing(PLLine line, double fromX, double toX)
        {
            var xs = line.Points.Select(p => p.X).Concat(SurfaceLine.Geometry.Points.Select(p => p.X))
                         .Where(x => x > fromX && x < toX).Concat(new[] { fromX, toX }).OrderBy(x => x).ToList();
            Func<double, double> above = x => line.ZFromX(x) - SurfaceLine.Geometry.GetZAtX(x);
            for (int i = 1; i < xs.Count; i++)
            {
                double a = above(xs[i - 1]), b = above(xs[i]);
                if ((a < 0) != (b < 0) && a != b)
                {
                    var x = xs[i - 1] + a / (a - b) * (xs[i] - xs[i - 1]);
                    return new PLLinePoint(x, line.ZFromX(x));
                }
            }
            return null;
        }

        /// <summary>
        /// The first X between fromX and toX where the surface is at z (fromX when it is not).
        /// </summary>
        private double GetSurfaceX(double fromX, double toX, double z)
        {
            var points = SurfaceLine.Geometry.Points;
            for (int i = 1; i < points.Count; i++)
            {
                var a = points[i - 1];
                var b = points[i];
                if (a.X >= fromX - PLLine.PointTolerance && b.X <= toX + PLLine.PointTolerance && (a.Z - z) * (b.Z - z) <= 0 && a.Z != b.Z)
                {
                    return a.X + (z - a.Z) / (b.Z - a.Z) * (b.X - a.X);
                }
            }
            return fromX;
        }

        /// <summary>
        /// Where the level meets the outer slope (the first crossing from the river side, before
        /// the crest); the crest at the river side when the level does not cross it before.
        /// </summary>
        private double GetEntryX(double level, double crestX)
        {
            var points = SurfaceLine.Geometry.Points;
            for (int i = 1; i < points.Count && points[i - 1].X < crestX; i++)
            {
                var a = points[i - 1];
                var b = points[i];
                if (a.Z <= level && b.Z >= level && b.Z > a.Z)
                {
                    return a.X + (level - a.Z) / (b.Z - a.Z) * (b.X - a.X);
                }
            }
            return crestX;
        }

        private PLLine CreatePl2()
        {
            var result = new PLLine { Name = PLLineType.PL2.ToString() };
            if (ModelParametersForPLLines.PenetrationLength > 0 && HeadInPLLine2.HasValue && HasInfiltrationLayer())
            {
                var points = SurfaceLine.Geometry.Points;
                result.Points.Add(new PLLinePoint(points[0].X, HeadInPLLine2.Value));
                result.Points.Add(new PLLinePoint(points[points.Count - 1].X, HeadInPLLine2.Value));
            }
            return result;
        }

        /// <summary>
        /// Whether the penetration length reaches from the bottom aquifer into the layers below
        /// the in-between aquifer (SoilProfile1D.DetermineInfiltrationLayer), without reaching that
        /// aquifer; a layer cut by the penetration level is split there, so that the infiltration
        /// layer starts at it. Without a soil profile the penetration length alone counts.
        /// </summary>
        private bool HasInfiltrationLayer()
        {
            if (SoilProfile == null)
            {
                return true;
            }
            var penetrationLength = ModelParametersForPLLines.PenetrationLength;
            SoilProfile.DetermineInfiltrationLayer(penetrationLength);
            var layer = SoilProfile.InfiltrationLayer;
            if (layer == null)
            {
                return false;
            }
            var level = SoilProfile.BottomAquiferLayer.TopLevel + penetrationLength;
            if (layer.TopLevel > level + PLLine.PointTolerance && layer.BottomLevel < level - PLLine.PointTolerance)
            {
                SoilProfile.Layers.Insert(SoilProfile.Layers.IndexOf(layer) + 1, new SoilLayer1D(layer.Soil, level) { IsAquifer = layer.IsAquifer });
                SoilProfile.DetermineInfiltrationLayer(penetrationLength);
            }
            return true;
        }

        private PLLine CreateAquiferLine(double? head, double dampingFactor, bool isPl3, DamType damType)
        {
            // PL3 needs an aquifer in the soil profile; PL4 the in-between aquifer, else it is empty.
            if (SoilProfile != null && isPl3 && SoilProfile.GetAquiferLayers().Count == 0)
            {
                throw new PLLinesCreatorException(string.Format("The soil profile '{0}' has no aquifer layers.", SoilProfile.Name));
            }
            if (SoilProfile != null && !isPl3 && SoilProfile.InBetweenAquiferLayer == null)
            {
                return new PLLine { Name = PLLineType.PL4.ToString() };
            }

            var points = SurfaceLine.Geometry.Points;
            // For DamType.Eind the in-between aquifer (PL4) starts at the polder level.
            var level = !isPl3 && damType == DamType.Eind ? WaterLevelPolder : RiverLevel;
            var toeAtRiver = GetRequiredPoint(CharacteristicPointType.DikeToeAtRiver);
            var toeAtPolder = GetRequiredPoint(CharacteristicPointType.DikeToeAtPolder);
            var headAtToe = head ?? level - dampingFactor * (level - WaterLevelPolder);

            var result = new PLLine { Name = (isPl3 ? PLLineType.PL3 : PLLineType.PL4).ToString() };
            result.Points.Add(new PLLinePoint(points[0].X, level));
            if (toeAtRiver.X > points[0].X + PLLine.PointTolerance)
            {
                result.Points.Add(new PLLinePoint(toeAtRiver.X, level));
            }
            result.Points.Add(new PLLinePoint(toeAtPolder.X, headAtToe));
            if (points[points.Count - 1].X > toeAtPolder.X + PLLine.PointTolerance)
            {
                result.Points.Add(new PLLinePoint(points[points.Count - 1].X, headAtToe));
            }

            if (isPl3)
            {
                Pl3HeadAdjusted = headAtToe;
                Pl3LocationXMinUplift = toeAtPolder.X;
            }
            else
            {
                Pl4HeadAdjusted = headAtToe;
                Pl4LocationXMinUplift = toeAtPolder.X;
            }
            return result;
        }
    }
}
