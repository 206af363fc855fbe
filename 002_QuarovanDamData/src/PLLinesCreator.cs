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
    /// PL1 (phreatic line): at the river level up to where that level meets the outer slope, then
    /// the river level less the offset below the crest at the river side and at the polder side
    /// (and below the crest middle when asked), the surface less its offset at the shoulder base
    /// and at the dike toe at the polder side, from there descending with the given gradient to
    /// the polder level. It never rises polderwards, never lies below the polder level and, on
    /// the polder side of the crest, never above the surface.
    /// PL2: the given head over the penetration zone, when a penetration length and head are given.
    /// PL3 and PL4 (heads in the aquifers): the river level up to the dike toe at the river side,
    /// then linearly to the head at the dike toe at the polder side, level from there. That head
    /// is the given one, else the river level damped towards the polder level by the damping
    /// factor (0: not damped, 1: polder level).
    /// </summary>
    public class PLLinesCreator
    {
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
        /// All four PL-lines for the location's dam type (PL1 slopes down 1:50 beyond the toe).
        /// </summary>
        public PLLines CreateAllPLLines(Location location)
        {
            var plLines = new PLLines();
            foreach (PLLineType type in Enum.GetValues(typeof(PLLineType)))
            {
                var line = CreatePLLineByExpertKnowledge(type, location?.DamType ?? DamType.Primary, 0.02);
                line.Name = type.ToString();
                plLines.Lines[type] = line;
            }
            return plLines;
        }

        public PLLine CreatePLLineByExpertKnowledge(PLLineType type, DamType damType, double slopeGradient)
        {
            if (SurfaceLine == null || SurfaceLine.Geometry.Points.Count < 2)
            {
                throw new PLLinesCreatorException("A surface line is needed to create PL-lines.");
            }
            switch (type)
            {
                case PLLineType.PL1:
                    return CreatePhreaticLine(slopeGradient);
                case PLLineType.PL2:
                    return CreatePl2();
                case PLLineType.PL3:
                    return CreateAquiferLine(HeadInPLLine3, ModelParametersForPLLines.DampingFactorPL3, true);
                default:
                    return CreateAquiferLine(HeadInPLLine4, ModelParametersForPLLines.DampingFactorPL4, false);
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

        private PLLine CreatePhreaticLine(double slopeGradient)
        {
            var points = SurfaceLine.Geometry.Points;
            var startX = points[0].X;
            var endX = points[points.Count - 1].X;
            var level = RiverLevel;
            var topAtRiver = GetRequiredPoint(CharacteristicPointType.DikeTopAtRiver);
            var topAtPolder = GetRequiredPoint(CharacteristicPointType.DikeTopAtPolder);
            var toeAtPolder = GetRequiredPoint(CharacteristicPointType.DikeToeAtPolder);

            // X, Z and whether the point may not lie above the surface.
            var line = new List<Tuple<double, double, bool>>();
            line.Add(Tuple.Create(startX, level, false));
            line.Add(Tuple.Create(GetEntryX(level, topAtRiver.X), level, false));
            line.Add(Tuple.Create(topAtRiver.X, level - PlLineOffsetBelowDikeTopAtRiver, false));
            if (UsePlLineOffsetBelowDikeCrestMiddle == true && PlLineOffsetBelowDikeCrestMiddle.HasValue)
            {
                line.Add(Tuple.Create((topAtRiver.X + topAtPolder.X) / 2, level - PlLineOffsetBelowDikeCrestMiddle.Value, false));
            }
            line.Add(Tuple.Create(topAtPolder.X, level - PlLineOffsetBelowDikeTopAtPolder, false));
            var shoulderBase = GetPoint(CharacteristicPointType.ShoulderBaseInside);
            if (shoulderBase != null && shoulderBase.X > topAtPolder.X && shoulderBase.X < toeAtPolder.X)
            {
                line.Add(Tuple.Create(shoulderBase.X, shoulderBase.Z - PlLineOffsetBelowShoulderBaseInside, true));
            }
            line.Add(Tuple.Create(toeAtPolder.X, toeAtPolder.Z - PlLineOffsetBelowDikeToeAtPolder, true));

            var result = new PLLine { Name = PLLineType.PL1.ToString() };
            double previousZ = double.MaxValue;
            foreach (var point in line)
            {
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
                previousZ = z;
            }

            // Beyond the toe: down with the gradient to the polder level, then level to the end.
            var toe = result.Points.Last();
            if (slopeGradient > 0 && toe.Z > WaterLevelPolder)
            {
                var x = toe.X + (toe.Z - WaterLevelPolder) / slopeGradient;
                if (x < endX - PLLine.PointTolerance)
                {
                    result.Points.Add(new PLLinePoint(x, WaterLevelPolder));
                    result.Points.Add(new PLLinePoint(endX, WaterLevelPolder));
                }
                else if (endX > toe.X + PLLine.PointTolerance)
                {
                    result.Points.Add(new PLLinePoint(endX, toe.Z - (endX - toe.X) * slopeGradient));
                }
            }
            else if (endX > toe.X + PLLine.PointTolerance)
            {
                result.Points.Add(new PLLinePoint(endX, toe.Z));
            }
            return result;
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
            if (ModelParametersForPLLines.PenetrationLength > 0 && HeadInPLLine2.HasValue)
            {
                var points = SurfaceLine.Geometry.Points;
                result.Points.Add(new PLLinePoint(points[0].X, HeadInPLLine2.Value));
                result.Points.Add(new PLLinePoint(points[points.Count - 1].X, HeadInPLLine2.Value));
            }
            return result;
        }

        private PLLine CreateAquiferLine(double? head, double dampingFactor, bool isPl3)
        {
            var points = SurfaceLine.Geometry.Points;
            var level = RiverLevel;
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
