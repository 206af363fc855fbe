namespace Quarovan.MacroStability.Calculation
{
    using System;
    using System.Collections.Generic;
    using Quarovan.Geo.Common.Standard;
    using Quarovan.MacroStability.Data;
    using Quarovan.SoilStress.Calculation;
    using Quarovan.SoilStress.Data;
    using Geo.Common.Geometry;
    using SoilStress;

    /// <summary>
    /// Base for the slip-surface methods: FillSlices fills each slice with stresses, pore pressures
    /// and strength, and subclasses supply slicing and the safety factor.
    /// </summary>
    public class SlidingCurveCalculation
    {
        private StressModel stressModel;

        #region properties

        public StressCalculation StressCalculation { get; set; }

        /// <summary>
        /// The stress models to take into account
        /// </summary>
        public List<StressModel> StressModels { get; } = new List<StressModel>();

        public StressMomentsCalculation MomentsCalculation { get; set; }

        /// <summary>
        /// Gets or sets the start value of the safety factor; it should be greater than 0.
        /// </summary>
        public double StartValueSafetyFactor { get; set; } = 1.0;

        /// <summary>
        /// The default stress model that will be used for
        /// noncircular slips
        /// </summary>
        public StressModel StressModel
        {
            get
            {
                // Lazily falls back to the last entry of StressModels; an empty list throws here,
                // so StressModels must be filled before first access.
                if (stressModel == null)   // StressModel is not set yet
                {
                    // Pick the last stress model
                    // So properties of the weakest lens are taken into account
                    stressModel = StressModels[StressModels.Count - 1];
                }
                return stressModel;
            }
        }

        public List<LogMessage> LogMessages { get; } = new List<LogMessage>();

        #endregion

        /// <summary>
        /// Creates slices in the provided sliding curve
        /// </summary>
        /// <param name="slidingCurve">The sliding curve in which to create the slices</param>
        public virtual void CreateSlices(SlidingCurve slidingCurve)
        {
            // Subclasses that override this should still number the slices, since later steps may
            // rely on the indices.
            slidingCurve.SetSliceIndices();
        }

        /// <summary>
        /// Fills the slices with the necessary geomechanical data
        /// </summary>
        /// <param name="slidingCurve">The sliding curve to fill the slices in</param>
        public virtual void FillSlices(SlidingCurve slidingCurve)
        {
            foreach (Slice slice in slidingCurve.Slices)
            {
                FillSlice(slice);
            }
        }

        /// <summary>
        /// Fills the properties of the slice
        /// </summary>
        /// <param name="slice">The slice to fill</param>
        public void FillSlice(Slice slice)
        {
            // All stresses are sampled at the centre of the slice bottom, the point on the slip
            // surface.
            double x = slice.XCenter;
            double z = slice.ZCenterBottom;

            slice.SoilStress = StressCalculation.GetSoilWeight(x, z); // vertical stress, totstress
            slice.PoreOnSurface = StressCalculation.GetFreeWaterPressure(x, z); // grondwaterspanning, watertable pressure
            slice.TotalPorePressure = StressCalculation.GetCalcTotalPorePressure(x, z);
            slice.EffectiveStress = StressCalculation.GetEffectiveStress(x, z);
            slice.LoadStress = StressCalculation.GetLoadsPressure(x, z);
            // Stays NaN unless the cohesion output turns out to be NaN further down.
            slice.SuOutput = double.NaN;

            slice.UpliftFactor = StressCalculation.GetUpliftFactor(x, z);           // reduction factor groundwater phreatic line
            slice.UpliftReductionFactor = StressCalculation.GetUpliftReductionFactor(x, z);

            // soils on either side near the center of the slice bottom
            Geo.Common.Geometry.SoilProperties soilRight = StressCalculation.GetSoil(x, z + 0.0005);
            // The two soils are probed 0.0005 above and below the bottom centre to detect a layer
            // boundary lying on the slip surface.
            Geo.Common.Geometry.SoilProperties soilLeft = StressCalculation.GetSoil(x, z - 0.0005);

            ////   soilRight                 soilRight
            ////   oooooo ____________ oooooooo     
            //// ooooo l slice  r l  slice l r ooooooooo
            ////   oooooooo           ooooooo
            ////   soilLeft                    soilLeft

            double zp = z; // initially the z'-point is at the average bottom height

            // Averaged strength is used when the bottom is inclined (0.001 rad or more), when no
            // boundary is crossed, or when the slice is thinner than 0.001 at its centre.
            if (Math.Abs(slice.BottomAngle) >= 0.001 || soilRight == soilLeft || (z + 0.001 >= slice.ZCenterTop))
            {
                // Non horizontal bottom (very steep) or same soil above and below
                // Just take the value
                slice.CohesionCalculated = StressCalculation.GetCalcCohesion(x, z, slice.UpliftReductionFactor, out double cohesionOutput, LimitType.None); // C, S
                slice.CohesionOutput = cohesionOutput;
                slice.PhiCalculated = StressCalculation.GetCalcFriction(x, z, slice.UpliftReductionFactor, LimitType.None); // tanfi,  sf
                slice.PhiOutput = slice.PhiCalculated;
            }
            else
            {
                // Normal bottom

                // first get the properties of the one side
                double cohesionLower = StressCalculation.GetCalcCohesion(x, z, slice.UpliftReductionFactor, out double cohesionOutputLower, LimitType.Below); // C, S
                double phiLower = StressCalculation.GetCalcFriction(x, z, slice.UpliftReductionFactor, LimitType.Below); // tanfi,  sf
                // Each side's strength is compared at the same effective stress, so only cohesion
                // and friction differ.
                double lowerStrength = StressCalculation.GetShearStrength(cohesionLower, phiLower, slice.EffectiveStress);

                // then get the properties of the other side
                double cohesionUpper = StressCalculation.GetCalcCohesion(x, z, slice.UpliftReductionFactor, out double cohesionOutputUpper, LimitType.Above); // C, S
                double phiUpper = StressCalculation.GetCalcFriction(x, z, slice.UpliftReductionFactor, LimitType.Above); // tanfi,  sf
                double upperStrength = StressCalculation.GetShearStrength(cohesionUpper, phiUpper, slice.EffectiveStress);

                // select lowest value
                if (upperStrength < lowerStrength)
                {
                    // The weaker side wins; zp moves 0.001 into that side so that dilatancy, soil
                    // model and SHANSEP values are read from the same soil as the strength.
                    zp = z - 0.001;
                    slice.CohesionCalculated = cohesionUpper;
                    slice.CohesionOutput = cohesionOutputUpper;
                    slice.PhiCalculated = phiUpper;
                    slice.PhiOutput = phiUpper;
                }
                else
                {
                    zp = z + 0.001;
                    slice.CohesionCalculated = cohesionLower;
                    slice.CohesionOutput = cohesionOutputLower;
                    slice.PhiCalculated = phiLower;
                    slice.PhiOutput = phiLower;
                }
            }

            Geo.Common.Geometry.SoilProperties soil = StressCalculation.GetSoil(x, zp); // to determine soil parameters

            // this might happen for very thin slices
            if (soil == null)
            {
                // Retries 0.001 below the bottom before giving up.
                soil = StressCalculation.GetSoil(x, z - 0.001);
                zp = z - 0.001;
            }

            if (soil != null)
            {
                slice.ShearStrengthModel = soil.ShearStrengthModel;
            }
            else
            {
                // No soil at either point means the slice bottom lies outside the geometry.
                throw new Exception(string.Format(
                    TranslateHelper.Translate(this, "SliceBeyondGeometryError"), x, z));
            }

            // attempt to just set all properties
            // Setting unused properties in a slice is harmless
            slice.DilatancyInput = double.NaN;
            // Reset to NaN so values left from an earlier fill of this slice cannot leak into a
            // model that does not use them.
            slice.POP = double.NaN;
            slice.OCR = double.NaN;
            slice.PGrens = double.NaN;
            slice.RatioCuPc = double.NaN;
            slice.StrengthIncreaseExponent = double.NaN;

            // SHANSEP needs the preconsolidation state read at zp, the point that decides the
            // soil.
            if (slice.ShearStrengthModel == ShearStrengthModel.Shansep)
            {
                slice.POP = StressCalculation.GetPOP(x, zp);
                slice.OCR = StressCalculation.GetOCR(x, zp);
                slice.PGrens = StressCalculation.GetYieldStress(x, zp);
            }

            if (soil != null && soil.ShearStrengthModel == ShearStrengthModel.MohrCoulomb)
            {
                slice.DilatancyInput = soil.Dilatancy;
            }
            else if (soil != null && soil.ShearStrengthModel == ShearStrengthModel.Shansep)
            {
                slice.RatioCuPc = soil.RatioCuPc;
                slice.StrengthIncreaseExponent = soil.StrengthIncreaseExponent;
            }

            // The cohesion output holds the undrained strength (Su) of undrained models and is NaN
            // otherwise; undrained strength is reported as Su.
            if (!double.IsNaN(slice.CohesionOutput))
            {
                slice.SuInput = slice.CohesionOutput;
                slice.SuOutput = slice.CohesionCalculated;
            }
            slice.CohesionOutput = slice.CohesionCalculated;
            if (slice.ShearStrengthModel == ShearStrengthModel.SigmaTauTable)
            {
                slice.ShearStressInput = StressCalculation.GetShearStrengthFromSigmaTauTable(x, zp, out SigmaTauTable sigmaTauTable, out double tauMultiplier);
                slice.SigmaTauTable = sigmaTauTable;
                slice.TauMultiplier = tauMultiplier;
            }

            // ------- Convert unit loads to slice loads

            double sliceload = slice.PoreOnSurface * slice.Width / Math.Cos(slice.TopAngle); // surcharge load
            // Surface water pressure acts normal to the sloped top, so the load over the inclined
            // top length Width / cos(TopAngle) is split into components; e.g. pressure 10, width
            // 2, flat top gives H = 0 and V = -20.
            slice.HPoreOnSurface = sliceload * Math.Sin(slice.TopAngle);
            slice.VPoreOnSurface = -sliceload * Math.Cos(slice.TopAngle);

            // Stresses are per unit width, so multiplying by Width gives forces per unit length of
            // embankment.
            slice.Weight = slice.Width * slice.SoilStress;
            slice.ExternalLoad = slice.Width * slice.LoadStress;

            slice.HorizontalSoilQuakeStress = StressCalculation.GetHorizontalEarthquakeSoilStress(x, z);
            slice.VerticalSoilQuakeStress = StressCalculation.GetVerticalEarthquakeSoilStress(x, z);
            slice.WaterQuakeStress = StressCalculation.GetUnconsolidatedPorePressureFromEarthquake(x, z);

            // The centre of gravity is only needed when there is a horizontal earthquake stress;
            // otherwise it is left unset.
            if (Math.Abs(slice.HorizontalSoilQuakeStress) > 1e-9)
            {
                slice.CenterOfGravity = StressCalculation.GetCenterOfGravity(x, z);
            }

            // ------- report Fill slice
            slice.HydrostaticPorePressure = StressCalculation.GetSubSoilHydrostaticPorePressure(x, z) + slice.PoreOnSurface;
            slice.PiezometricPorePressure = StressCalculation.GetHydraulicPorePressure(x, z);
            slice.ExcessPorePressure = StressCalculation.GetExcessPorePressure(x, z);
            slice.TotalStress = StressCalculation.GetTotalStress(x, z);

            slice.DegreeofConsolidationPorePressure = StressCalculation.GetUnconsolidatedPorePressure(x, z);
            slice.PorePressureDueToDegreeOfConsolidationLoad = StressCalculation.GetUnconsolidatedPorePressureFromLoads(x, z);
        }

        /// <summary>
        /// Returns the safety factor of the calculation
        /// </summary>
        /// <returns>The safety factor</returns>
        public virtual double GetSafetyFactor(SlidingCurve slidingCurve)
        {
            // Placeholder for subclasses that compute the real factor.
            return 0.0;
        }
    }
}
