using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.DamEngine.Data.General;
using Quarovan.DamEngine.Data.General.PlLines;
using Quarovan.DamEngine.Data.Geotechnics;

namespace Quarovan.DamEngine.Calculators.Uplift
{
    /// <summary>
    /// The cover layer above the aquifer at a point behind the dike, with the heads there.
    /// </summary>
    public class UpliftLocationAndResult
    {
        public double X { get; set; }

        public double SurfaceLevel { get; set; }

        public double AquiferTopLevel { get; set; }

        /// <summary>Phreatic level (PL1) at X.</summary>
        public double PhreaticLevel { get; set; }

        /// <summary>Head in the aquifer (PL3) at X.</summary>
        public double HeadInAquifer { get; set; }

        /// <summary>Total vertical stress at the top of the aquifer (kPa), water above the surface included.</summary>
        public double CoverLayerWeight { get; set; }

        public double UpliftFactor { get; set; }

        public double CoverLayerThickness
        {
            get { return SurfaceLevel - AquiferTopLevel; }
        }

        /// <summary>
        /// Effective stress at the top of the aquifer for a hydrostatic water pressure below the
        /// phreatic level (kPa).
        /// </summary>
        public double EffectiveStress
        {
            get { return CoverLayerWeight - UpliftLocationDeterminator.UnitWeightWater * (PhreaticLevel - AquiferTopLevel); }
        }
    }

    /// <summary>
    /// Finds the point of lowest uplift factor between the inner dike toe and the end of the
    /// surface line. The uplift factor is the weight of the cover layer (above the phreatic line
    /// with the dry, below it with the wet unit weight, plus any water above the surface) divided
    /// by the water pressure at the top of the aquifer, UnitWeightWater * (PL3 - aquifer top).
    /// Points without a cover layer or without an upward pressure are skipped.
    /// </summary>
    public class UpliftLocationDeterminator
    {
        public const double UnitWeightWater = 9.81;
        private const double Step = 0.5;

        public static UpliftLocationAndResult GetLocationAtX(double x, SurfaceLine2 surfaceLine, SoilProfile1D profile, PlLines plLines)
        {
            var aquifer = profile.GetUpperAquiferLayers();
            if (aquifer.Count == 0)
            {
                return null;
            }
            var surfaceLevel = surfaceLine.GetZatX(x);
            var aquiferTop = Math.Min(aquifer[0].TopLevel, surfaceLevel);
            var phreaticLevel = plLines.Lines[PlLineType.Pl1].ZFromX(x);
            var weight = UnitWeightWater * Math.Max(0, phreaticLevel - surfaceLevel);
            foreach (var layer in profile.Layers.TakeWhile(l => l != aquifer[0]))
            {
                var top = Math.Min(layer.TopLevel, surfaceLevel);
                var bottom = Math.Max(profile.GetLayerBottomLevel(layer), aquiferTop);
                if (top <= bottom)
                {
                    continue;
                }
                var wetTop = Math.Min(top, Math.Max(phreaticLevel, bottom));
                weight += (top - wetTop) * layer.Soil.AbovePhreaticLevel + (wetTop - bottom) * layer.Soil.BelowPhreaticLevel;
            }
            var head = plLines.Lines[PlLineType.Pl3].ZFromX(x);
            var pressure = UnitWeightWater * (head - aquiferTop);
            return new UpliftLocationAndResult
            {
                X = x,
                SurfaceLevel = surfaceLevel,
                AquiferTopLevel = aquiferTop,
                PhreaticLevel = phreaticLevel,
                HeadInAquifer = head,
                CoverLayerWeight = weight,
                UpliftFactor = pressure > 0 ? weight / pressure : double.PositiveInfinity
            };
        }

        /// <summary>
        /// The point of lowest uplift factor behind the dike, or null when there is none (no
        /// aquifer, no cover layer or no upward pressure anywhere).
        /// </summary>
        public static UpliftLocationAndResult GetLocationWithLowestUpliftFactor(SurfaceLine2 surfaceLine, SoilProfile1D profile, PlLines plLines)
        {
            var xStart = surfaceLine.CharacteristicPoints.GetPoint2D(CharacteristicPointType.DikeToeAtPolder).X;
            var xEnd = surfaceLine.Points.Last().X;
            var xs = new List<double>();
            for (var x = xStart; x < xEnd; x += Step)
            {
                xs.Add(x);
            }
            xs.Add(xEnd);
            xs.AddRange(surfaceLine.Points.Select(p => p.X).Where(x => x > xStart && x < xEnd));

            UpliftLocationAndResult lowest = null;
            foreach (var x in xs.Distinct().OrderBy(x => x))
            {
                var location = GetLocationAtX(x, surfaceLine, profile, plLines);
                if (location == null || location.CoverLayerThickness <= 0 || double.IsInfinity(location.UpliftFactor))
                {
                    continue;
                }
                if (lowest == null || location.UpliftFactor < lowest.UpliftFactor - 1e-9)
                {
                    lowest = location;
                }
            }
            return lowest;
        }

        /// <summary>
        /// The uplift situation for an uplift criterion: uplift occurs where the lowest factor is
        /// below the criterion. PL4 (an in-between aquifer) is not schematised: its fields are NaN.
        /// </summary>
        public static UpliftSituation DetermineUpliftSituation(UpliftLocationAndResult lowest, double upliftCriterion)
        {
            return new UpliftSituation
            {
                IsUplift = lowest != null && lowest.UpliftFactor < upliftCriterion,
                Pl3MinUplift = lowest?.UpliftFactor ?? double.NaN,
                Pl3HeadAdjusted = lowest?.HeadInAquifer ?? double.NaN,
                Pl3LocationXMinUplift = lowest?.X ?? double.NaN,
                Pl4MinUplift = double.NaN,
                Pl4HeadAdjusted = double.NaN,
                Pl4LocationXMinUplift = double.NaN
            };
        }
    }
}
