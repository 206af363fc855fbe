/*
 * Collects the inputs for building a waternet (soils, a 2D soil profile, a surface line, water
 * levels, piezometric heads, leakage lengths, offsets and drainage settings) and checks them,
 * returning localized error and warning results. The polder level, both PL2 heads and the four
 * leakage lengths are not held in fields of their own but are stored in a private PiezometricHeads
 * object. The scenario setter and the drainage-flag setter together keep the drainage flag false
 * for clay dikes. Validate stops at once unless a surface line with at least two points exists,
 * then runs a fixed chain of checks that all append to one shared list, with the soil-profile
 * checks only when SoilProfile2D is set. ValidateWaterPressureInterpolationModel changes the
 * profile's aquifer layers to hydrostatic before it checks layer adjacency, so validating can
 * change the model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.WaternetCreator.Creator
{
    public class WaternetModelInput
    {
        /// <summary>
        /// Backing store for WaterLevelPolder (as HeadPl1), HeadInPlLine2Outwards (as HeadPl2),
        /// HeadInPlLine2Inwards and the four PL3/PL4 leakage lengths; those properties only forward
        /// to it, so their values live here and not in fields of this class.
        /// </summary>
        private readonly PiezometricHeads piezometricHeads = new PiezometricHeads();
        /// <summary>
        /// Read directly by the drainage setter and by the clay aquifer checks, so it must hold the
        /// current scenario before DrainageConstructionPresent is assigned.
        /// </summary>
        private DikeSoilScenario dikeSoilScenario;
        /// <summary>
        /// Written only by the DrainageConstructionPresent setter, so it stays false for as long as
        /// the scenario is ClayDikeOnClay or ClayDikeOnSand.
        /// </summary>
        private bool drainageConstructionPresent;

        /// <summary>
        /// The list instance is fixed for the object's life; callers add soils to it instead of
        /// replacing it.
        /// </summary>
        public IList<Soil> Soils { get; } = new List<Soil>();

        public VersionInfo ModelVersionInfo { get; } = new VersionInfo();

        /// <summary>
        /// Gets or sets the soil profile 2D for the waternet. May be <c>null</c>.
        /// </summary>
        [Validate]
        public virtual SoilProfile2D SoilProfile2D { get; set; }

        /// <summary>
        /// Gets or sets the surface line for the waternet. May be <c>null</c>.
        /// </summary>
        [Validate]
        public virtual SurfaceLine2 Surfaceline { get; set; }

        /// <summary>
        /// Changing to a clay dike scenario also clears the drainage flag, so a drainage
        /// construction never survives a switch to clay.
        /// </summary>
        public DikeSoilScenario DikeSoilScenario
        {
            get
            {
                return dikeSoilScenario;
            }
            set
            {
                // Stored before the check below, so the DrainageConstructionPresent setter already
                // sees the new scenario.
                dikeSoilScenario = value;
                if (dikeSoilScenario == DikeSoilScenario.ClayDikeOnClay ||
                    dikeSoilScenario == DikeSoilScenario.ClayDikeOnSand)
                {
                    // Switching back to a sand scenario later does not restore the flag; a caller
                    // has to set DrainageConstructionPresent again.
                    DrainageConstructionPresent = false;
                }
            }
        }

        /// <summary>
        /// Decides which river level is required: WbiLowWater needs WaterLevelRiverLow and
        /// WbiHighWater needs WaterLevelRiver (see ValidateWaterLevelsForNan and
        /// ValidateWaterLevelsRiver).
        /// </summary>
        public WaternetScenario WaternetScenario { get; set; }

        /// <summary>
        /// Gets or sets the water level in the polder.
        /// </summary>
        public double WaterLevelPolder
        {
            get
            {
                // The polder level is the PL1 head of the shared PiezometricHeads object.
                return piezometricHeads.HeadPl1;
            }
            set
            {
                piezometricHeads.HeadPl1 = value;
            }
        }

        /// <summary>
        /// NaN means not given; the corrected PL2 heads use this level as their cap only when
        /// WaterLevelRiverAverage is NaN.
        /// </summary>
        public double WaterLevelRiver { get; set; } = double.NaN;

        /// <summary>
        /// When set, this average level takes priority over WaterLevelRiver as the upper cap for
        /// both corrected PL2 heads and for the matching warnings.
        /// </summary>
        public double WaterLevelRiverAverage { get; set; } = double.NaN;

        public double WaterLevelRiverLow { get; set; } = double.NaN;

        /// <summary>
        /// Needed only when a drainage construction is present in a sand dike scenario; NaN there
        /// gives an error.
        /// </summary>
        public double XCoordMiddleDrainageConstruction { get; set; } = double.NaN;

        public double ZCoordMiddleDrainageConstruction { get; set; } = double.NaN;

        /// <summary>
        /// NaN is reported as an error by ValidatePhreaticLevels in every scenario.
        /// </summary>
        public double MinimumLevelPhreaticLineAtDikeTopRiver { get; set; } = double.NaN;

        public double MinimumLevelPhreaticLineAtDikeTopPolder { get; set; } = double.NaN;

        /// <summary>
        /// While true, ValidateOffsets skips all four offset properties below, whatever values they
        /// hold.
        /// </summary>
        public bool UseDefaultOffsets { get; set; } = true;

        /// <summary>
        /// Checked only when UseDefaultOffsets is false: it must then be a number and not negative.
        /// </summary>
        public double PlLineOffsetBelowPointBRingtoetsWti2017 { get; set; } = 0.50;

        /// <summary>
        /// Checked only when UseDefaultOffsets is false: it must then be a number and not negative.
        /// </summary>
        public double PlLineOffsetBelowDikeTopAtPolder { get; set; } = 1.5;

        /// <summary>
        /// Checked only when UseDefaultOffsets is false, and then only for NaN; a negative value is
        /// not reported.
        /// </summary>
        public double PlLineOffsetBelowShoulderBaseInside { get; set; } = 0.1;

        /// <summary>
        /// Checked only when UseDefaultOffsets is false, and then only for NaN; a negative value is
        /// not reported.
        /// </summary>
        public double PlLineOffsetBelowDikeToeAtPolder { get; set; } = 0.1;

        /// <summary>
        /// Reads back false after being set to true whenever the current scenario is a clay dike.
        /// </summary>
        public bool DrainageConstructionPresent
        {
            get
            {
                return drainageConstructionPresent;
            }
            set
            {
                // Example: with ClayDikeOnSand, assigning true stores false; with SandDikeOnClay,
                // assigning true stores true.
                drainageConstructionPresent = (dikeSoilScenario != DikeSoilScenario.ClayDikeOnClay &&
                                               dikeSoilScenario != DikeSoilScenario.ClayDikeOnSand) && value;
            }
        }

        /// <summary>
        /// Gets or sets the leakage length outwards.
        /// </summary>
        public double LeakageLengthOutwardsPl3
        {
            get
            {
                // Validated (not NaN and at least 1) only when the scenario is not SandDikeOnSand.
                return piezometricHeads.LeakageLengthOutwardsPl3;
            }
            set
            {
                piezometricHeads.LeakageLengthOutwardsPl3 = value;
            }
        }

        /// <summary>
        /// Gets or sets the leakage length inwards.
        /// </summary>
        public double LeakageLengthInwardsPl3
        {
            get
            {
                // Validated (not NaN and at least 1) only when the scenario is not SandDikeOnSand.
                return piezometricHeads.LeakageLengthInwardsPl3;
            }
            set
            {
                piezometricHeads.LeakageLengthInwardsPl3 = value;
            }
        }

        /// <summary>
        /// Gets or sets the leakage length outwards.
        /// </summary>
        public double LeakageLengthOutwardsPl4
        {
            get
            {
                // Validated (not NaN and at least 1) only when the scenario is not SandDikeOnSand.
                return piezometricHeads.LeakageLengthOutwardsPl4;
            }
            set
            {
                piezometricHeads.LeakageLengthOutwardsPl4 = value;
            }
        }

        /// <summary>
        /// Gets or sets the leakage length inwards.
        /// </summary>
        public double LeakageLengthInwardsPl4
        {
            get
            {
                // Validated (not NaN and at least 1) only when the scenario is not SandDikeOnSand.
                return piezometricHeads.LeakageLengthInwardsPl4;
            }
            set
            {
                piezometricHeads.LeakageLengthInwardsPl4 = value;
            }
        }

        public double HeadInPlLine2Outwards
        {
            get
            {
                // Stored as HeadPl2 in the shared PiezometricHeads object; read raw here, while
                // CorrectedHeadInPlLine2Outwards gives the capped value.
                return piezometricHeads.HeadPl2;
            }
            set
            {
                piezometricHeads.HeadPl2 = value;
            }
        }

        /// <summary>
        /// Read-only view of the outward PL2 head, capped by the river level; ValidateHeadPlLine2
        /// warns in exactly the cases where this cap lowers the head.
        /// </summary>
        public double CorrectedHeadInPlLine2Outwards
        {
            get
            {
                // The average high level wins when known. Example: average 3.8, river 4.5, head
                // 4.2 gives 3.8; average NaN, river 4.0, head 4.2 gives 4.0.
                if (!double.IsNaN(WaterLevelRiverAverage))
                {
                    // Math.Min returns NaN if either argument is NaN, so a NaN head stays NaN
                    // here.
                    return Math.Min(WaterLevelRiverAverage, HeadInPlLine2Outwards);
                }

                if (!double.IsNaN(WaterLevelRiver))
                {
                    return Math.Min(WaterLevelRiver, HeadInPlLine2Outwards);
                }

                // With both river levels NaN the raw head is returned unchanged.
                return HeadInPlLine2Outwards;
            }
        }

        /// <summary>
        /// Shares the same PiezometricHeads object as the outward head; the two heads together set
        /// the PL2 slope checked in Validate.
        /// </summary>
        public double HeadInPlLine2Inwards
        {
            get
            {
                return piezometricHeads.HeadInPlLine2Inwards;
            }
            set
            {
                piezometricHeads.HeadInPlLine2Inwards = value;
            }
        }

        /// <summary>
        /// Same capping rule as the outward head: the average level first, then the river level,
        /// else the raw inward head.
        /// </summary>
        public double CorrectedHeadInPlLine2Inwards
        {
            get
            {
                if (!double.IsNaN(WaterLevelRiverAverage))
                {
                    return Math.Min(WaterLevelRiverAverage, HeadInPlLine2Inwards);
                }

                if (!double.IsNaN(WaterLevelRiver))
                {
                    return Math.Min(WaterLevelRiver, HeadInPlLine2Inwards);
                }

                return HeadInPlLine2Inwards;
            }
        }

        public double HeadInPlLine3 { get; set; } = double.NaN;

        public double HeadInPlLine4 { get; set; } = double.NaN;

        public bool AdjustPl3And4ForUplift { get; set; } = true;

        public double X { get; set; }

        public double Y { get; set; }

        public Waternet Waternet { get; set; }

        public double PenetrationLength { get; set; } = double.NaN;

        /// <summary>
        /// Accepted range is 8.0 to 15.0 inclusive; values outside it give an error in
        /// ValidateUnitWeightWaterOnLimits.
        /// </summary>
        public double UnitWeightWater { get; set; } = 9.81;

        [Validate]
        public IValidationResult[] Validate()
        {
            // One list is shared by all checks below, so one call reports every problem it finds
            // instead of stopping at the first.
            var results = new List<ValidationResult>();
            // Every later check reads Surfaceline and its points, so without a surface line of at
            // least two points the run ends with this single error.
            if (Surfaceline == null || Surfaceline.Geometry.Points.Count < 2)
            {
                results.Add(BuildErrorValidationResultForThis("SurfaceLineNotPresent", true));
                return results.ToArray();
            }
            // Errors from these checks do not stop the run; each check still runs even when an
            // earlier one found problems.
            ValidateSurfaceLine(results);
            ValidateLeakageLengths(results);
            ValidatePenetrationLength(results);
            ValidateHead2(results);
            ValidateOffsets(results);
            ValidateWaterLevels(results);
            ValidateUnitWeightWaterOnLimits(results);
            ValidatePhreaticLevels(results);
            ValidateDrainageConstruction(results);

            // The first and last points with a numeric X give the horizontal extent; First and
            // Last throw InvalidOperationException if no point has one.
            double xBegin = Surfaceline.Geometry.Points.First(p => !double.IsNaN(p.X)).X;
            double xEnd = Surfaceline.Geometry.Points.Last(p => !double.IsNaN(p.X)).X;

            // Width divided by PL2 head difference must be at least 100. Example: xBegin 0, xEnd
            // 50, inwards 3.0, outwards 2.0 gives 50 / 1 = 50, an error. Equal heads divide by
            // zero and give infinity, and a NaN head gives NaN; neither is below 100, so no error
            // is added.
            if (Math.Abs((xBegin - xEnd) / (HeadInPlLine2Inwards - HeadInPlLine2Outwards)) < 100)
            {
                results.Add(BuildErrorValidationResultForThis("SlopeOfHead2TooSteep", true));
            }

            // Only warnings come from here; they tell which PL2 heads the Corrected properties
            // will cap.
            ValidateHeadPlLine2(results);
            // ValidateAquifers and ValidateWaterPressureInterpolationModel read SoilProfile2D
            // without a null check, so they run only when a soil profile is present.
            if (SoilProfile2D != null)
            {
                results.AddRange(ValidateAquifers());
                results.AddRange(ValidateWaterPressureInterpolationModel());
            }

            return results.ToArray();
        }

        /// <summary>
        /// Runs the required-point, ditch and water-level-against-surface checks in that order, all
        /// on the same list.
        /// </summary>
        private void ValidateSurfaceLine(List<ValidationResult> results)
        {
            ValidateSurfaceLineForRequiredCharacteristicPoints(results);
            ValidateSurfaceLineDitch(results);
            ValidateSurfaceLineForSpecifiedWaterLevels(results);
        }
        private void ValidateSurfaceLineForSpecifiedWaterLevels(List<ValidationResult> results)
        {
            // A NaN water level never compares greater, so an unset level is not reported here;
            // ValidateWaterLevelsForNan reports it instead.
            if (Surfaceline.IsDefined(CharacteristicPointType.DikeTopAtPolder) && WaterLevelPolder > Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtPolder).Z)
            {
                results.Add(BuildErrorValidationResultForThis("WaterLevelPolderGreaterThanDikeTopAtPolder", true));
            }

            if (Surfaceline.IsDefined(CharacteristicPointType.SurfaceLevelInside) && WaterLevelPolder > Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.SurfaceLevelInside).Z)
            {
                results.Add(BuildErrorValidationResultForThis("WaterLevelPolderGreaterThanSurfaceLevelInside", true));
            }

            if (Surfaceline.IsDefined(CharacteristicPointType.DikeTopAtRiver) && WaterLevelRiver > Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtRiver).Z)
            {
                results.Add(BuildErrorValidationResultForThis("WaterLevelRiverGreaterThanDikeTopAtRiver", true));
            }
        }

        /// <summary>
        /// Each of the six required characteristic points that is missing adds its own error, so a
        /// bare line can give six errors.
        /// </summary>
        private void ValidateSurfaceLineForRequiredCharacteristicPoints(List<ValidationResult> results)
        {
            if (!Surfaceline.IsDefined(CharacteristicPointType.SurfaceLevelOutside))
            {
                results.Add(BuildErrorValidationResultForThis("SurfaceLevelOutsideNotPresent", true));
            }
            if (!Surfaceline.IsDefined(CharacteristicPointType.SurfaceLevelInside))
            {
                results.Add(BuildErrorValidationResultForThis("SurfaceLevelInsideNotPresent", true));
            }
            if (!Surfaceline.IsDefined(CharacteristicPointType.DikeToeAtPolder))
            {
                results.Add(BuildErrorValidationResultForThis("DikeToeAtPolderNotPresent", true));
            }
            if (!Surfaceline.IsDefined(CharacteristicPointType.DikeToeAtRiver))
            {
                results.Add(BuildErrorValidationResultForThis("DikeToeAtRiverNotPresent", true));
            }
            if (!Surfaceline.IsDefined(CharacteristicPointType.DikeTopAtPolder))
            {
                results.Add(BuildErrorValidationResultForThis("DikeTopAtPolderNotPresent", true));
            }
            if (!Surfaceline.IsDefined(CharacteristicPointType.DikeTopAtRiver))
            {
                results.Add(BuildErrorValidationResultForThis("DikeTopAtRiverNotPresent", true));
            }
        }

        private void ValidateSurfaceLineDitch(List<ValidationResult> results)
        {
            // The four ditch points must be all present or all absent. Example: only DitchPolder
            // defined makes this true and the next false, so one error is added.
            bool atLeastOneDitchPointDefined = Surfaceline.IsDefined(CharacteristicPointType.DitchPolder) ||
                                               Surfaceline.IsDefined(CharacteristicPointType.BottomDitchPolder) ||
                                               Surfaceline.IsDefined(CharacteristicPointType.DitchDikeSide) ||
                                               Surfaceline.IsDefined(CharacteristicPointType.BottomDitchDikeSide);

            bool allDitchPointsDefined = Surfaceline.IsDefined(CharacteristicPointType.DitchPolder) &&
                                         Surfaceline.IsDefined(CharacteristicPointType.BottomDitchPolder) &&
                                         Surfaceline.IsDefined(CharacteristicPointType.DitchDikeSide) &&
                                         Surfaceline.IsDefined(CharacteristicPointType.BottomDitchDikeSide);

            if (atLeastOneDitchPointDefined && !allDitchPointsDefined)
            {
                results.Add(BuildErrorValidationResultForThis("DitchPointsNotComplete", true));
            }
        }

        /// <summary>
        /// Follows the same priority as the Corrected properties: WaterLevelRiverAverage when
        /// known, otherwise WaterLevelRiver; with both NaN nothing is added.
        /// </summary>
        private void ValidateHeadPlLine2(List<ValidationResult> results)
        {
            if (!double.IsNaN(WaterLevelRiverAverage))
            {
                if (WaterLevelRiverAverage < HeadInPlLine2Outwards)
                {
                    // Example: average 3.8 and outward head 4.2 gives this warning, because the
                    // corrected head becomes 3.8.
                    results.Add(BuildWarningValidationResultForThis("Head2OutwardsCorrectedWithGHW"));
                }

                if (WaterLevelRiverAverage < HeadInPlLine2Inwards)
                {
                    results.Add(BuildWarningValidationResultForThis("Head2InwardsCorrectedWithGHW"));
                }
            }
            else if (!double.IsNaN(WaterLevelRiver))
            {
                if (WaterLevelRiver < HeadInPlLine2Outwards)
                {
                    results.Add(BuildWarningValidationResultForThis("Head2OutwardsCorrectedWithMHW"));
                }

                if (WaterLevelRiver < HeadInPlLine2Inwards)
                {
                    results.Add(BuildWarningValidationResultForThis("Head2InwardsCorrectedWithMHW"));
                }
            }
        }

        /// <summary>
        /// Both minimum phreatic levels must be numbers; each NaN adds an error built from the
        /// translated property name plus the translated NaN text.
        /// </summary>
        private void ValidatePhreaticLevels(List<ValidationResult> results)
        {
            var waternetModelInputType = typeof(WaternetModelInput);
            string nanWarning = LocalizationManager.GetTranslatedText(waternetModelInputType, "NaNWarning");
            if (double.IsNaN(MinimumLevelPhreaticLineAtDikeTopPolder))
            {
                string message = LocalizationManager.GetTranslatedText(waternetModelInputType, "MinimumLevelPhreaticLineAtDikeTopPolder") + nanWarning;
                // translate is false because the message is already made of translated parts and
                // is not a resource key.
                results.Add(BuildErrorValidationResultForThis(message, false));
            }
            if (double.IsNaN(MinimumLevelPhreaticLineAtDikeTopRiver))
            {
                string message = LocalizationManager.GetTranslatedText(waternetModelInputType, "MinimumLevelPhreaticLineAtDikeTopRiver") + nanWarning;
                results.Add(BuildErrorValidationResultForThis(message, false));
            }
        }

        /// <summary>
        /// The PL2 heads are required only outside the SandDikeOnSand scenario; in that scenario
        /// NaN heads pass.
        /// </summary>
        private void ValidateHead2(List<ValidationResult> results)
        {
            Type waternetModelInputType = typeof(WaternetModelInput);
            string nanWarning = LocalizationManager.GetTranslatedText(waternetModelInputType, "NaNWarning");

            if (this.DikeSoilScenario != DikeSoilScenario.SandDikeOnSand)
            {
                if (double.IsNaN(HeadInPlLine2Outwards))
                {
                    string message = LocalizationManager.GetTranslatedText(waternetModelInputType, "HeadInPLLine2Outwards") + nanWarning;
                    results.Add(BuildErrorValidationResultForThis(message, false));
                }

                if (double.IsNaN(HeadInPlLine2Inwards))
                {
                    string message = LocalizationManager.GetTranslatedText(waternetModelInputType, "HeadInPLLine2Inwards") + nanWarning;
                    results.Add(BuildErrorValidationResultForThis(message, false));
                }
            }
        }

        /// <summary>
        /// NaN checks run first, then the checks against the bottom of the soil geometry; all
        /// results go to the same list.
        /// </summary>
        private void ValidateWaterLevels(List<ValidationResult> results)
        {
            var waternetModelInputType = typeof(WaternetModelInput);

            ValidateWaterLevelsForNan(results);
            ValidateWaterLevelPolder(results, waternetModelInputType);
            ValidateWaterLevelsRiver(results);
        }

        private void ValidateWaterLevelPolder(List<ValidationResult> results, Type waternetModelInputType)
        {
            // Only a known polder level with a present soil profile is compared; a level under
            // SoilProfile2D.Geometry.Bottom lies below the model and is an error.
            if (!double.IsNaN(WaterLevelPolder) && SoilProfile2D != null && !double.IsNaN(WaterLevelPolder) && WaterLevelPolder < SoilProfile2D.Geometry.Bottom)
            {
                string invalidWarning = LocalizationManager.GetTranslatedText(waternetModelInputType, "WaterLevelPolderBelowGeometry");
                results.Add(BuildErrorValidationResultForThis(invalidWarning, false));
            }
        }

        private void ValidateWaterLevelsRiver(List<ValidationResult> results)
        {
            // The low river level is compared with the geometry bottom only in the WbiLowWater
            // scenario.
            if (!double.IsNaN(WaterLevelRiverLow) && SoilProfile2D != null && !double.IsNaN(WaterLevelRiverLow) && WaternetScenario == WaternetScenario.WbiLowWater &&
                WaterLevelRiverLow < SoilProfile2D.Geometry.Bottom)
            {
                results.Add(BuildErrorValidationResultForThis("WaterLevelRiverLowBelowGeometry", true));
            }

            // If either level is NaN the comparison is false, so this error needs both levels set
            // with the average above the river level.
            if (WaterLevelRiverAverage > WaterLevelRiver)
            {
                results.Add(BuildErrorValidationResultForThis("AverageHighWaterLevelMoreThanWaterLevelRiver", true));
            }

            // This check runs in every scenario, unlike the low and high river level checks around
            // it.
            if (!double.IsNaN(WaterLevelRiverAverage) && SoilProfile2D != null && !double.IsNaN(WaterLevelRiverAverage) && WaterLevelRiverAverage < SoilProfile2D.Geometry.Bottom)
            {
                results.Add(BuildErrorValidationResultForThis("AverageHighWaterLevelBelowGeometry", true));
            }

            // The river level is compared with the geometry bottom only in the WbiHighWater
            // scenario.
            if (!double.IsNaN(WaterLevelRiver) && SoilProfile2D != null && WaternetScenario == WaternetScenario.WbiHighWater && WaterLevelRiver < SoilProfile2D.Geometry.Bottom)
            {
                results.Add(BuildErrorValidationResultForThis("WaterLevelRiverBelowGeometry", true));
            }
        }

        /// <summary>
        /// The polder level is always required; which river level is required depends on
        /// WaternetScenario, and no other scenario requires one.
        /// </summary>
        public void ValidateWaterLevelsForNan(List<ValidationResult> results)
        {
            if (double.IsNaN(WaterLevelPolder))
            {
                results.Add(BuildErrorValidationResultForThis("WaterLevelPolderNotPresent", true));
            }

            if (WaternetScenario == WaternetScenario.WbiLowWater && double.IsNaN(WaterLevelRiverLow))
            {
                results.Add(BuildErrorValidationResultForThis("WaterLevelRiverLowNotPresent", true));
            }

            if (WaternetScenario == WaternetScenario.WbiHighWater && double.IsNaN(WaterLevelRiver))
            {
                results.Add(BuildErrorValidationResultForThis("WaterLevelRiverNotPresent", true));
            }
        }

        /// <summary>
        /// Penetration length must be a non-negative number except in the SandDikeOnSand scenario,
        /// where it is not checked.
        /// </summary>
        private void ValidatePenetrationLength(List<ValidationResult> results)
        {
            var waternetModelInputType = typeof(WaternetModelInput);
            var invalidWarning = LocalizationManager.GetTranslatedText(waternetModelInputType, "InvalidWarning");
            var nanWarning = LocalizationManager.GetTranslatedText(waternetModelInputType, "NaNWarning");

            if (this.DikeSoilScenario != DikeSoilScenario.SandDikeOnSand)
            {
                if (double.IsNaN(PenetrationLength))
                {
                    string message = LocalizationManager.GetTranslatedText(waternetModelInputType, "PenetrationLength") + nanWarning;
                    results.Add(BuildErrorValidationResultForThis(message, false));
                }

                // A NaN length fails this comparison, so NaN is reported only by the check above
                // and never twice.
                if (PenetrationLength < 0)
                {
                    // The format placeholder is filled with the limit. Example: the limit 0 gives
                    // a message ending in " (<0)".
                    string message = LocalizationManager.GetTranslatedText(waternetModelInputType, "PenetrationLength") + invalidWarning + " (<{0})";
                    message = string.Format(message, 0);
                    results.Add(BuildErrorValidationResultForThis(message, false));
                }
            }
        }

        /// <summary>
        /// Applies only to sand dike scenarios with drainage present; for clay scenarios the flag
        /// is false anyway because of the setters above.
        /// </summary>
        private void ValidateDrainageConstruction(List<ValidationResult> results)
        {
            // The surface height at the drainage X is computed before the scenario test below; it
            // is used only inside that test.
            double dikeLineZCoord = Surfaceline.Geometry.GetZatX(this.XCoordMiddleDrainageConstruction);

            if ((this.DikeSoilScenario == DikeSoilScenario.SandDikeOnClay || this.DikeSoilScenario == DikeSoilScenario.SandDikeOnSand) &&
                DrainageConstructionPresent)
            {
                // Missing coordinates add an error, but the position checks below still run with
                // the NaN values; NaN comparisons are false and add nothing more.
                if (double.IsNaN(XCoordMiddleDrainageConstruction) || double.IsNaN(ZCoordMiddleDrainageConstruction))
                {
                    results.Add(BuildErrorValidationResultForThis("CoordinatesDrainageConstructionNotPresent", true));
                }

                ValidateDrainageConstructionXPosition(results);

                // A point above the surface line at its own X lies outside the dike body.
                if (ZCoordMiddleDrainageConstruction > dikeLineZCoord)
                {
                    results.Add(BuildErrorValidationResultForThis("DrainageConstructionOutsideTheDike", true));
                }

                // The drainage must not lie below the polder water level; a NaN polder level never
                // triggers this.
                if (ZCoordMiddleDrainageConstruction < WaterLevelPolder)
                {
                    results.Add(BuildErrorValidationResultForThis("DrainageConstructionBelowWaterLevelPolder", true));
                }
            }
        }

        /// <summary>
        /// X must lie in the range from the polder-side dike top to the polder-side dike toe.
        /// Example: top at 10 and toe at 25 accept 18 and reject 30 and 5. The check is skipped if
        /// either point is undefined.
        /// </summary>
        private void ValidateDrainageConstructionXPosition(List<ValidationResult> results)
        {
            if (Surfaceline.IsDefined(CharacteristicPointType.DikeTopAtPolder) && Surfaceline.IsDefined(CharacteristicPointType.DikeToeAtPolder))
            {
                double dikeToeAtPolderX = Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder).X;
                double dikeTopAtPolderX = Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtPolder).X;

                if (XCoordMiddleDrainageConstruction > dikeToeAtPolderX || XCoordMiddleDrainageConstruction < dikeTopAtPolderX)
                {
                    results.Add(BuildErrorValidationResultForThis("DrainageConstructionMustBeSituatedBetweenDikeTopAndDikeToe", true));
                }
            }
        }

        private void ValidateUnitWeightWaterOnLimits(List<ValidationResult> results)
        {
            // This method looks up text by the instance, while the others pass
            // typeof(WaternetModelInput).
            string invalidWarning = LocalizationManager.GetTranslatedText(this, "InvalidWarning");
            // Example: 7.5 adds an error ending in " (<8)" and 16 adds one ending in " (>15)"; a
            // NaN value passes both comparisons and adds nothing.
            if (UnitWeightWater < 8.0)
            {
                string message = LocalizationManager.GetTranslatedText(this, "UnitWeightWater") + invalidWarning + " (<{0})";
                message = string.Format(message, 8.0);
                results.Add(BuildErrorValidationResultForThis(message, false));
            }

            if (UnitWeightWater > 15.0)
            {
                string message = LocalizationManager.GetTranslatedText(this, "UnitWeightWater") + invalidWarning + " (>{0})";
                message = string.Format(message, 15.0);
                results.Add(BuildErrorValidationResultForThis(message, false));
            }
        }

        /// <summary>
        /// Offsets are checked only when the user replaces the defaults; with UseDefaultOffsets
        /// true this method adds nothing.
        /// </summary>
        private void ValidateOffsets(List<ValidationResult> results)
        {
            Type waternetModelInputType = typeof(WaternetModelInput);
            string invalidWarning = LocalizationManager.GetTranslatedText(waternetModelInputType, "InvalidWarning");
            string nanWarning = LocalizationManager.GetTranslatedText(waternetModelInputType, "NaNWarning");

            if (!UseDefaultOffsets)
            {
                if (double.IsNaN(PlLineOffsetBelowPointBRingtoetsWti2017))
                {
                    string message = LocalizationManager.GetTranslatedText(waternetModelInputType, "PlLineOffsetBelowPointBRingtoetsWti2017") + nanWarning;
                    results.Add(BuildErrorValidationResultForThis(message, false));
                }

                if (PlLineOffsetBelowPointBRingtoetsWti2017 < 0)
                {
                    string message = LocalizationManager.GetTranslatedText(waternetModelInputType, "PlLineOffsetBelowPointBRingtoetsWti2017") + invalidWarning + " (<{0})";
                    message = string.Format(message, 0);
                    results.Add(BuildErrorValidationResultForThis(message, false));
                }

                if (double.IsNaN(PlLineOffsetBelowDikeTopAtPolder))
                {
                    string message = LocalizationManager.GetTranslatedText(waternetModelInputType, "PlLineOffsetBelowDikeTopAtPolder") + nanWarning;
                    results.Add(BuildErrorValidationResultForThis(message, false));
                }

                if (PlLineOffsetBelowDikeTopAtPolder < 0)
                {
                    string message = LocalizationManager.GetTranslatedText(waternetModelInputType, "PlLineOffsetBelowDikeTopAtPolder") + invalidWarning + " (<{0})";
                    message = string.Format(message, 0);
                    results.Add(BuildErrorValidationResultForThis(message, false));
                }

                if (double.IsNaN(PlLineOffsetBelowShoulderBaseInside))
                {
                    string message = LocalizationManager.GetTranslatedText(waternetModelInputType, "PlLineOffsetBelowShoulderBaseInside") + nanWarning;
                    results.Add(BuildErrorValidationResultForThis(message, false));
                }

                if (double.IsNaN(PlLineOffsetBelowDikeToeAtPolder))
                {
                    string message = LocalizationManager.GetTranslatedText(waternetModelInputType, "PlLineOffsetBelowDikeToeAtPolder") + nanWarning;
                    results.Add(BuildErrorValidationResultForThis(message, false));
                }
            }
        }

        /// <summary>
        /// Leakage lengths matter only outside SandDikeOnSand; both the NaN check and the minimum
        /// check share one type for text lookup.
        /// </summary>
        private void ValidateLeakageLengths(List<ValidationResult> results)
        {
            var waternetModelInputType = typeof(WaternetModelInput);

            if (this.DikeSoilScenario != DikeSoilScenario.SandDikeOnSand)
            {
                ValidateLeakageLengthsForNan(results, waternetModelInputType);
                ValidateLeakageLenghtsForMinimum(results, waternetModelInputType);
            }
        }

        /// <summary>
        /// Each leakage length must be at least 1. A NaN length fails every comparison here, which
        /// is why the NaN check runs separately.
        /// </summary>
        private void ValidateLeakageLenghtsForMinimum(List<ValidationResult> results, Type waternetModelInputType)
        {
            string invalidWarning = LocalizationManager.GetTranslatedText(waternetModelInputType, "InvalidWarning");

            if (LeakageLengthInwardsPl3 < 1)
            {
                string message = LocalizationManager.GetTranslatedText(waternetModelInputType, "LeakageLengthInwardsPl3") + invalidWarning + " (<{0})";
                message = string.Format(message, 1);
                results.Add(BuildErrorValidationResultForThis(message, false));
            }

            if (LeakageLengthOutwardsPl3 < 1)
            {
                string message = LocalizationManager.GetTranslatedText(waternetModelInputType, "LeakageLengthOutwardsPl3") + invalidWarning + " (<{0})";
                message = string.Format(message, 1);
                results.Add(BuildErrorValidationResultForThis(message, false));
            }

            if (LeakageLengthInwardsPl4 < 1)
            {
                string message = LocalizationManager.GetTranslatedText(waternetModelInputType, "LeakageLengthInwardsPl4") + invalidWarning + " (<{0})";
                message = string.Format(message, 1);
                results.Add(BuildErrorValidationResultForThis(message, false));
            }

            if (LeakageLengthOutwardsPl4 < 1)
            {
                string message = LocalizationManager.GetTranslatedText(waternetModelInputType, "LeakageLengthOutwardsPl4") + invalidWarning + " (<{0})";
                message = string.Format(message, 1);
                results.Add(BuildErrorValidationResultForThis(message, false));
            }
        }

        /// <summary>
        /// Each NaN leakage length adds its own error, so up to four errors come from here.
        /// </summary>
        private void ValidateLeakageLengthsForNan(List<ValidationResult> results, Type waternetModelInputType)
        {
            string nanWarning = LocalizationManager.GetTranslatedText(waternetModelInputType, "NaNWarning");

            if (double.IsNaN(LeakageLengthInwardsPl3))
            {
                string message = LocalizationManager.GetTranslatedText(waternetModelInputType, "LeakageLengthInwardsPl3") + nanWarning;
                results.Add(BuildErrorValidationResultForThis(message, false));
            }

            if (double.IsNaN(LeakageLengthOutwardsPl3))
            {
                string message = LocalizationManager.GetTranslatedText(waternetModelInputType, "LeakageLengthOutwardsPl3") + nanWarning;
                results.Add(BuildErrorValidationResultForThis(message, false));
            }

            if (double.IsNaN(LeakageLengthInwardsPl4))
            {
                string message = LocalizationManager.GetTranslatedText(waternetModelInputType, "LeakageLengthInwardsPl4") + nanWarning;
                results.Add(BuildErrorValidationResultForThis(message, false));
            }

            if (double.IsNaN(LeakageLengthOutwardsPl4))
            {
                string message = LocalizationManager.GetTranslatedText(waternetModelInputType, "LeakageLengthOutwardsPl4") + nanWarning;
                results.Add(BuildErrorValidationResultForThis(message, false));
            }
        }

        /// <summary>
        /// Reads SoilProfile2D and Surfaceline without null checks; Validate calls it only after
        /// both are known to exist.
        /// </summary>
        public ValidationResult[] ValidateAquifers()
        {
            var results = new List<ValidationResult>();

            ValidateAquifersAreDefinedOverCompleteWidth(results);
            ValidateAquifersForClayDikeOnClay(results);
            ValidateAquifersForClayDikeOnSand(results);

            return results.ToArray();
        }

        /// <summary>
        /// For a clay dike on clay, the lowest-index layer of the 1D profile taken just beyond the
        /// polder toe must not be an aquifer.
        /// </summary>
        private void ValidateAquifersForClayDikeOnClay(List<ValidationResult> results)
        {
            if (dikeSoilScenario == DikeSoilScenario.ClayDikeOnClay)
            {
                double locationToValidate;
                // Unlike the rest of the file, this uses GetGeometryPoint returning null instead
                // of IsDefined; without the toe the largest surface-line X is used.
                if (Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder) != null)
                {
                    // The extra 0.001 moves the sample location just past the toe in the direction
                    // of increasing X, so the profile is not taken exactly on the toe.
                    locationToValidate = Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder).X + 0.001;
                }
                else
                {
                    locationToValidate = Surfaceline.Geometry.GetMaxX();
                }

                SoilProfile1D soilProfile1DBelowDike = SoilProfile2D.GetSoilProfile1D(locationToValidate, false);
                // The check reads index 0 after sorting, so the result depends on the order
                // SoilLayer1D's comparison gives.
                soilProfile1DBelowDike.Layers.Sort();
                if (soilProfile1DBelowDike.Layers[0].IsAquifer)
                {
                    results.Add(new ValidationResult(ValidationResultType.Error, LocalizationManager.GetTranslatedText(typeof(WaternetModelInput), "FirstLayerBelowDikeIsAquifer"), SoilProfile2D));
                }
            }
        }

        /// <summary>
        /// Same test as the clay-on-clay case, but sampled at the polder-side dike top, and it
        /// reports the dike itself as an aquifer.
        /// </summary>
        private void ValidateAquifersForClayDikeOnSand(List<ValidationResult> results)
        {
            if (dikeSoilScenario == DikeSoilScenario.ClayDikeOnSand)
            {
                double locationToValidate;

                if (Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtPolder) != null)
                {
                    locationToValidate = Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtPolder).X;
                }
                else
                {
                    locationToValidate = Surfaceline.Geometry.GetMaxX();
                }

                SoilProfile1D soilProfile1DBelowDike = SoilProfile2D.GetSoilProfile1D(locationToValidate, false);
                soilProfile1DBelowDike.Layers.Sort();
                if (soilProfile1DBelowDike.Layers[0].IsAquifer)
                {
                    results.Add(new ValidationResult(ValidationResultType.Error, LocalizationManager.GetTranslatedText(typeof(WaternetModelInput), "DikeIsAquifer"), SoilProfile2D));
                }
            }
        }

        /// <summary>
        /// Every aquifer layer must reach both sides of the geometry within 1e-4; a profile with no
        /// aquifer at all gets one NoAquifer error. Example: left 0, right 100, aquifer from 0 to
        /// 99.9 gives NoAquiferCompleteWidth for that layer.
        /// </summary>
        private void ValidateAquifersAreDefinedOverCompleteWidth(List<ValidationResult> results)
        {
            bool aquiferDetected = false;

            foreach (SoilLayer2D soilLayer2D in SoilProfile2D.Surfaces)
            {
                if (soilLayer2D.IsAquifer)
                {
                    aquiferDetected = true;

                    double xBegin = soilLayer2D.GeometrySurface.OuterLoop.GetMinX();
                    double xEnd = soilLayer2D.GeometrySurface.OuterLoop.GetMaxX();
                    if (xBegin > SoilProfile2D.Geometry.Left + 1e-4 || xEnd < SoilProfile2D.Geometry.Right - 1e-4)
                    {
                        results.Add(new ValidationResult(ValidationResultType.Error, LocalizationManager.GetTranslatedText(typeof(WaternetModelInput), "NoAquiferCompleteWidth"), soilLayer2D));
                    }
                }
            }
            if (!aquiferDetected)
            {
                results.Add(new ValidationResult(ValidationResultType.Error, LocalizationManager.GetTranslatedText(typeof(WaternetModelInput), "NoAquifer"), SoilProfile2D));
            }
        }

        /// <summary>
        /// Both checks use the same list of layers from LineHelper for the Hydrostatic property;
        /// the first gives an error, the second a warning.
        /// </summary>
        public ValidationResult[] ValidateHydrostaticLayers()
        {
            var results = new List<ValidationResult>();

            List<SoilLayer2D> soilLayer2DList = LineHelper.CollectOuterloopCurvesOfAdjacentLayersWithCoincidingLayerProperty(SoilProfile2D, true, "Hydrostatic");

            ValidateHydroStaticLayersAreNotAdjacentToTopAquifer(soilLayer2DList, results);
            ValidateHydrostaticLayerAdjacentToBottomAutomaticLayer(soilLayer2DList, results);
            return results.ToArray();
        }

        private void ValidateHydrostaticLayerAdjacentToBottomAutomaticLayer(List<SoilLayer2D> soilLayer2DList, List<ValidationResult> results)
        {
            bool isHydrostaticLayerAdjacentToBottomAutomaticLayer = false;

            // The loop ends once the flag is set, since one hit is enough for the single warning.
            for (int i = 0; i < SoilProfile2D.Surfaces.Count && !isHydrostaticLayerAdjacentToBottomAutomaticLayer; i++)
            {
                if (SoilProfile2D.Surfaces[i].WaterpressureInterpolationModel == WaterpressureInterpolationModel.Hydrostatic && !SoilProfile2D.Surfaces[i].IsAquifer)
                {
                    // Only non-aquifer layers with the Hydrostatic model are tested; their bottom
                    // boundary is compared with the top boundaries of the collected layers.
                    GeometryPointString botAutomaticLayer = SoilProfile2D.Surfaces[i].GeometrySurface.DetermineBottomGeometrySurface();
                    DetermineIsHydrostaticLayerAdjacentToBottomAutomaticLayer(soilLayer2DList, botAutomaticLayer, ref isHydrostaticLayerAdjacentToBottomAutomaticLayer);
                }
            }

            if (isHydrostaticLayerAdjacentToBottomAutomaticLayer)
            {
                results.Add(new ValidationResult(ValidationResultType.Warning, LocalizationManager.GetTranslatedText(typeof(WaternetModelInput), "HydrostaticLayerUnderAutomaticLayer"), SoilProfile2D));
            }
        }

        /// <summary>
        /// The flag is passed by ref so every level of the nested loops, and the caller's loop,
        /// stops on the first shared point.
        /// </summary>
        private static void DetermineIsHydrostaticLayerAdjacentToBottomAutomaticLayer(List<SoilLayer2D> soilLayer2DList, GeometryPointString botAutomaticLayer, ref bool isHydrostaticLayerAdjacentToBottomAutomaticLayer)
        {
            for (int j = 0; j < botAutomaticLayer.CalcPoints.Count && !isHydrostaticLayerAdjacentToBottomAutomaticLayer; j++)
            {
                for (int k = 0; k < soilLayer2DList.Count && !isHydrostaticLayerAdjacentToBottomAutomaticLayer; k++)
                {
                    GeometryPointString topHydrostatic = soilLayer2DList[k].GeometrySurface.DetermineTopGeometrySurface();
                    for (int l = 0; l < topHydrostatic.CalcPoints.Count && !isHydrostaticLayerAdjacentToBottomAutomaticLayer; l++)
                    {
                        // One coinciding point between a bottom boundary and a collected top
                        // boundary counts as adjacency.
                        if (topHydrostatic.CalcPoints[l].LocationEquals(botAutomaticLayer.CalcPoints[j]))
                        {
                            isHydrostaticLayerAdjacentToBottomAutomaticLayer = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Any collected hydrostatic layer touching the top of an aquifer makes one error for the
        /// whole profile.
        /// </summary>
        private void ValidateHydroStaticLayersAreNotAdjacentToTopAquifer(List<SoilLayer2D> soilLayer2DList, List<ValidationResult> results)
        {
            bool isHydrostaticLayerAdjacentToTopAquifer = false;

            for (int i = 0; i < SoilProfile2D.Surfaces.Count && !isHydrostaticLayerAdjacentToTopAquifer; i++)
            {
                if (SoilProfile2D.Surfaces[i].IsAquifer)
                {
                    GeometryPointString topAquifer = SoilProfile2D.Surfaces[i].GeometrySurface.DetermineTopGeometrySurface();
                    DetermineIsHydrostaticLayerAdjacentToTopAquifer(soilLayer2DList, topAquifer, ref isHydrostaticLayerAdjacentToTopAquifer, SoilProfile2D.Geometry.Left, SoilProfile2D.Geometry.Right);
                }
            }
            if (isHydrostaticLayerAdjacentToTopAquifer)
            {
                results.Add(new ValidationResult(ValidationResultType.Error, LocalizationManager.GetTranslatedText(typeof(WaternetModelInput), "BottomHydrostaticLayerAdjacentToAquifer"), SoilProfile2D));
            }
        }

        /// <summary>
        /// True when the two X values touch both outer boundaries within 0.001, in either order.
        /// Example: left 0, right 100, x1 100.0005, x2 0 gives true.
        /// </summary>
        private static bool DoesLineRunFromBoundaryLeftToBoundaryRight(double left, double right, double x1, double x2)
        {
            return (Math.Abs(x1 - right) < 0.001 && Math.Abs(x2 - left) < 0.001)
                   || (Math.Abs(x2 - right) < 0.001 && Math.Abs(x1 - left) < 0.001);
        }

        private static void DetermineIsHydrostaticLayerAdjacentToTopAquifer(List<SoilLayer2D> soilLayer2DList, GeometryPointString topAquifer, ref bool isHydrostaticLayerAdjacentToTopAquifer, double left, double right)
        {
            if (DoesLineRunFromBoundaryLeftToBoundaryRight(left, right, topAquifer.GetMinX(), topAquifer.GetMaxX()))
            {
                // topAquifer runs from the left boundary to the right one.
                // This means the aquifer has an infinite width, and therefore cannot be adjacent to a hydrostatic layer.
                // Done here, also to prevent unnecessary loop checking
                // (which is possible, since the hydrostatic/aquifer boundaries always have their end points at the outer boundaries).
                isHydrostaticLayerAdjacentToTopAquifer = false;
                return;
            }
            // Every point of the aquifer top is tested against every outer-loop curve of every
            // collected layer, stopping at the first adjacent curve.
            for (int j = 0; j < topAquifer.CalcPoints.Count && !isHydrostaticLayerAdjacentToTopAquifer; j++)
            {
                for (int k = 0; k < soilLayer2DList.Count && !isHydrostaticLayerAdjacentToTopAquifer; k++)
                {
                    for (int l = 0; l < soilLayer2DList[k].GeometrySurface.OuterLoop.CurveList.Count && !isHydrostaticLayerAdjacentToTopAquifer; l++)
                    {
                        // Plain assignment is enough because the loops stop as soon as it becomes
                        // true.
                        isHydrostaticLayerAdjacentToTopAquifer = DetermineWhetherCurvesAreAdjacent(soilLayer2DList, topAquifer, left, right, k, l, j);
                    }
                }
            }
        }

        /// <summary>
        /// A curve is adjacent when its head or end point coincides with the given aquifer-top
        /// point, unless that curve itself spans the full width.
        /// </summary>
        private static bool DetermineWhetherCurvesAreAdjacent(List<SoilLayer2D> soilLayer2DList, GeometryPointString topAquifer, double left, double right, int k, int l, int j)
        {
            bool isAdjacent = false;
            if (soilLayer2DList[k].GeometrySurface.OuterLoop.CurveList[l].EndPoint.LocationEquals(topAquifer.CalcPoints[j]) ||
                soilLayer2DList[k].GeometrySurface.OuterLoop.CurveList[l].HeadPoint.LocationEquals(topAquifer.CalcPoints[j]))
            {
                isAdjacent = !DoesLineRunFromBoundaryLeftToBoundaryRight(left, right, soilLayer2DList[k].GeometrySurface.OuterLoop.CurveList[l].HeadPoint.X, soilLayer2DList[k].GeometrySurface.OuterLoop.CurveList[l].EndPoint.X);
            }

            return isAdjacent;
        }

        /// <summary>
        /// Changes the model: every aquifer layer is set to the Hydrostatic model before the
        /// hydrostatic checks run, and this stays after validation.
        /// </summary>
        public ValidationResult[] ValidateWaterPressureInterpolationModel()
        {
            var results = new List<ValidationResult>();

            foreach (SoilLayer2D soilLayer2D in SoilProfile2D.Surfaces)
            {
                if (soilLayer2D.IsAquifer)
                {
                    soilLayer2D.WaterpressureInterpolationModel = WaterpressureInterpolationModel.Hydrostatic;
                }
            }
            results.AddRange(ValidateHydrostaticLayers());

            return results.ToArray();
        }

        [Validate]
        public ValidationResult[] ValidateSurfaceLineGeometry()
        {
            var results = new List<ValidationResult>();
            if (Surfaceline != null && SoilProfile2D != null)
            {
                GeometryBounds surfaceLineBounds = Surfaceline.GetGeometryBounds();
                if (Math.Abs(surfaceLineBounds.Left - SoilProfile2D.Geometry.Left) > 1e-3 ||
                    Math.Abs(surfaceLineBounds.Right - SoilProfile2D.Geometry.Right) > 1e-3)
                {
                    results.Add(BuildErrorValidationResultForThis("SurfaceLineSoilProfileGeometryMismatch", true));
                }
            }

            return results.ToArray();
        }

        [Validate]
        public ValidationResult[] ValidateSoilProfile()
        {
            var results = new List<ValidationResult>();

            if (Surfaceline != null)
            {
                var soilProfile = DetermineSoilProfile1DAtDikeToe();

                if (soilProfile == null)
                {
                    return results.ToArray();
                }
                SoilLayer1D toppestLayerOfDeepestClusterOfAquifers = soilProfile.BottomAquiferLayer;

                if (toppestLayerOfDeepestClusterOfAquifers == null)
                {
                    return results.ToArray();
                }

                int numberOfInBetweenClustersOfAquifers = DetermineInBetweenClustersOfAquifersCount(soilProfile, toppestLayerOfDeepestClusterOfAquifers);

                if (numberOfInBetweenClustersOfAquifers > 1)
                {
                    results.Add(BuildWarningValidationResultForThis("MoreThanOneInBetweenAquiferPresent"));
                }
            }

            return results.ToArray();
        }

        /// <summary>
        /// Returns null when there is no soil profile or the river-side dike toe is undefined;
        /// ValidateSoilProfile treats null as nothing to check.
        /// </summary>
        private SoilProfile1D DetermineSoilProfile1DAtDikeToe()
        {
            SoilProfile1D sp1D = null;
            if (SoilProfile2D != null && Surfaceline.IsDefined(CharacteristicPointType.DikeToeAtRiver))
            {
                double dikeLocation = Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtRiver).X;
                sp1D = SoilProfile2D.GetSoilProfile1D(dikeLocation, false);
            }

            return sp1D;
        }

        private static int DetermineInBetweenClustersOfAquifersCount(SoilProfile1D sp1D, SoilLayer1D toppestLayerOfDeepestClusterOfAquifers)
        {
            // OrderBy sorts ascending, so index 0 holds the layer with the lowest top level and
            // each next layer lies higher.
            IList<SoilLayer1D> soilLayers1DSortedByDescendingTopLevel = sp1D.Layers.OrderBy(l => l.TopLevel).ToList();

            int numberOfInBetweenClustersOfAquifers = 0;

            for (int i = 1; i < soilLayers1DSortedByDescendingTopLevel.Count; i++)
            {
                // Counts each aquifer above the reference layer whose lower neighbour is not an
                // aquifer, i.e. the bottom of each higher cluster. Example, tops ascending:
                // aquifer -10 (reference), clay -5, aquifer -3, clay 0, aquifer 2 gives a count of
                // 2.
                if (soilLayers1DSortedByDescendingTopLevel[i].TopLevel > toppestLayerOfDeepestClusterOfAquifers.TopLevel &&
                    soilLayers1DSortedByDescendingTopLevel[i].IsAquifer &&
                    soilLayers1DSortedByDescendingTopLevel[i].IsAquifer && !soilLayers1DSortedByDescendingTopLevel[i - 1].IsAquifer)
                {
                    numberOfInBetweenClustersOfAquifers++;
                }
            }

            return numberOfInBetweenClustersOfAquifers;
        }

        /// <summary>
        /// Warnings always look up the message as a resource key; the result refers to this input
        /// object.
        /// </summary>
        private ValidationResult BuildWarningValidationResultForThis(string message)
        {
            string localizedMessage = LocalizationManager.GetTranslatedText(typeof(WaternetModelInput), message);
            return new ValidationResult(ValidationResultType.Warning, localizedMessage, this);
        }

        /// <summary>
        /// Pass translate true for resource keys and false for messages already put together from
        /// translated text.
        /// </summary>
        private ValidationResult BuildErrorValidationResultForThis(string message, bool translate)
        {
            string localizedMessage = message;

            if (translate)
            {
                localizedMessage = LocalizationManager.GetTranslatedText(typeof(WaternetModelInput), message);
            }

            return new ValidationResult(ValidationResultType.Error, localizedMessage, this);
        }
    }
}
