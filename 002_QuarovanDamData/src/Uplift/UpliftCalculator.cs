using System;
using Quarovan.Geotechnics.Soils;
using Quarovan.Standard;

namespace Quarovan.Uplift
{
    /// <summary>
    /// Uplift of the cover layer on top of an aquifer at one point: the total stress on the top of
    /// the evaluated layer (the soil between SurfaceLevel and TopOfLayerToBeEvaluated, above the
    /// phreatic level with its unit weight above it, or its dry unit weight when
    /// IsUseOvenDryUnitWeight, below it with its unit weight below it, plus water standing above
    /// the surface) against the water pressure of a head in the layer,
    /// VolumicWeightOfWater * (head - TopOfLayerToBeEvaluated).
    /// A surface above the profile's top is taken as filled with UnitWeightSoilEmbankment's soil
    /// (the top layer's soil when none is given).
    /// </summary>
    public class UpliftCalculator
    {
        public UpliftCalculator()
        {
            VolumicWeightOfWater = Physics.UnitWeightOfwater;
        }

        public double VolumicWeightOfWater { get; set; }
        public SoilProfile1D SoilProfile { get; set; }
        public double SurfaceLevel { get; set; }
        public double PhreaticLevel { get; set; }
        public double TopOfLayerToBeEvaluated { get; set; }
        public Soil UnitWeightSoilEmbankment { get; set; }
        public bool IsUseOvenDryUnitWeight { get; set; }

        /// <summary>
        /// Total stress on the top of the evaluated layer [kN/m2]. For example, 3 m of soil of 17
        /// below a phreatic level 1.5 above the surface: 3 * 17 + 1.5 * 9.81 = 65.715.
        /// </summary>
        public double CalculateTotalStress()
        {
            double stress = VolumicWeightOfWater * Math.Max(0, PhreaticLevel - SurfaceLevel);
            double profileTop = SoilProfile.Layers.Count > 0 ? SoilProfile.Layers[0].TopLevel : SurfaceLevel;
            if (SurfaceLevel > profileTop)
            {
                Soil fill = UnitWeightSoilEmbankment ?? SoilProfile.Layers[0].Soil;
                stress += GetWeight(fill, SurfaceLevel, Math.Max(profileTop, TopOfLayerToBeEvaluated));
            }
            foreach (var layer in SoilProfile.Layers)
            {
                stress += GetWeight(layer.Soil, Math.Min(layer.TopLevel, SurfaceLevel), Math.Max(layer.BottomLevel, TopOfLayerToBeEvaluated));
            }
            return stress;
        }

        /// <summary>
        /// Total stress divided by the water pressure of the head at the top of the evaluated
        /// layer; null when the head gives no upward pressure there.
        /// </summary>
        public double? CalculateUpliftFactor(double headOfPlLine)
        {
            double pressure = VolumicWeightOfWater * (headOfPlLine - TopOfLayerToBeEvaluated);
            if (pressure <= 0)
            {
                return null;
            }
            return CalculateTotalStress() / pressure;
        }

        /// <summary>
        /// The height of soil to add on the surface (weighing with its unit weight above the
        /// phreatic level) for the uplift factor of the head to reach the criterion; 0 when it
        /// does. For example, a stress of 50 against 9.81 * 7 = 68.67 with criterion 1 and soil of
        /// 15 needs (68.67 - 50) / 15 = 1.245.
        /// </summary>
        public double CalculateExtraHeight(double headOfPlLine, double upliftCriterion)
        {
            double requiredStress = upliftCriterion * VolumicWeightOfWater * (headOfPlLine - TopOfLayerToBeEvaluated);
            Soil fill = UnitWeightSoilEmbankment ?? SoilProfile.Layers[0].Soil;
            return Math.Max(0, (requiredStress - CalculateTotalStress()) / fill.AbovePhreaticLevel);
        }

        private double GetWeight(Soil soil, double top, double bottom)
        {
            if (top <= bottom)
            {
                return 0;
            }
            double wetTop = Math.Min(top, Math.Max(PhreaticLevel, bottom));
            double dryWeight = IsUseOvenDryUnitWeight ? soil.DryUnitWeight : soil.AbovePhreaticLevel;
            return (top - wetTop) * dryWeight + (wetTop - bottom) * soil.BelowPhreaticLevel;
        }
    }
}
