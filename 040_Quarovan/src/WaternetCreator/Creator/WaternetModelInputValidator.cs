/*
 * Checks a WaternetModelInput before a waternet is built and returns the findings as an array of
 * ValidationResult errors and warnings. Validate first requires a surface line with at least two
 * points and otherwise stops with a single error. After that it runs a fixed sequence of checks on
 * the surface line, leakage and penetration lengths, heads, offsets, water levels, unit weight of
 * water, phreatic levels, drainage, aquifers, interpolation models and geometry bounds, each
 * appending to one shared list, so the output order follows the call order. Message text comes
 * from LocalizationManager, either looked up by key or built from translated parts with a limit
 * appended. The checks are not read-only: the interpolation-model step sets every aquifer layer of
 * the 2D soil profile to Automatic before the hydrostatic-layer checks, which rely on that
 * setting.
 */
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quarovan.WaternetCreator.Creator
{
    /// <summary>
    /// Wraps one input; each Validate call builds a new result list, so results from earlier calls
    /// are not carried over.
    /// </summary>
    public class WaternetModelInputValidator
    {
        /// <summary>
        /// The input under validation. Validate reads it and, through
        /// ValidateWaterPressureInterpolationModel, also writes to the interpolation model of its
        /// 2D soil layers.
        /// </summary>
        private readonly WaternetModelInput waternetModelInput;

        /// <summary>
        /// Stores the input without checking it; Validate dereferences it and its Surfaceline
        /// directly, so a null input fails at the first Validate call rather than here.
        /// </summary>
        public WaternetModelInputValidator(WaternetModelInput waternetModelInput)
        {
            this.waternetModelInput = waternetModelInput;
        }

        /// <summary>
        /// Returns the findings as an array, empty when every check passes. Past the surface-line
        /// guard, ValidateAquifers, ValidateWaterPressureInterpolationModel and the hydrostatic
        /// checks iterate SoilProfile2D.Surfaces without a null test, so a 2D soil profile is
        /// expected.
        /// </summary>
        public ValidationResult[] Validate()
        {
            List<ValidationResult> results = new List<ValidationResult>();
            // Without a surface line of at least two points, the later checks have no
            // characteristic points or X extent to work with, so one error is returned and nothing
            // else runs.
            if (waternetModelInput.Surfaceline == null || waternetModelInput.Surfaceline.Geometry.Points.Count < 2)
            {
                results.Add(BuildErrorValidationResultForThis("SurfaceLineNotPresent", true));
                return results.ToArray();
            }
            // From here every check appends to the same list and none returns early, so one input
            // can yield many results.
            ValidateSurfaceLine(results);
            ValidateLeakageLengths(results);
            ValidatePenetrationLength(results);
            ValidateHead2(results);
            ValidateOffsets(results);
            ValidateWaterLevels(results);
            ValidateUnitWeightWaterOnLimits(results);
            ValidatePhreaticLevels(results);
            ValidateDrainageConstruction(results);
            // The X of the first and last surface-line points whose X is not NaN gives the
            // horizontal extent of the surface line for the slope check below.
            double closedWaterRetained = waternetModelInput.Surfaceline.Geometry.Points.First(p => !double.IsNaN(p.X)).X;
            double sr = waternetModelInput.Surfaceline.Geometry.Points.Last(p => !double.IsNaN(p.X)).X;
            // Error when the horizontal extent divided by the head difference is below 100 in
            // absolute value. Example: extent 60 with heads 5.0 inwards and 4.5 outwards gives
            // 60/0.5 = 120, so no error; heads 5.0 and 4.0 give 60, an error. Equal heads divide
            // by zero and give infinity, and a NaN head gives NaN; both compare false, so no error
            // is added.
            if (Math.Abs((closedWaterRetained - sr) / (waternetModelInput.HeadInPlLine2Inwards - waternetModelInput.HeadInPlLine2Outwards)) < 100.0)
            {
                results.Add(BuildErrorValidationResultForThis("SlopeOfHead2TooSteep", true));
            }
            ValidateHeadPlLine2(results);
            ValidateAquifers(results);
            // Changes the input: aquifer layers are set to Automatic here, and the hydrostatic
            // checks inside depend on that having happened first.
            ValidateWaterPressureInterpolationModel(results);
            ValidateSurfaceLineGeometry(results);
            return results.ToArray();
        }

        /// <summary>
        /// Water levels are required by scenario: the polder level is always required, the low
        /// river level only for WbiLowWater, and the river level only for WbiHighWater. Each
        /// missing level adds its own error.
        /// </summary>
        internal void ValidateWaterLevelsForNan(List<ValidationResult> results)
        {
            if (double.IsNaN(waternetModelInput.WaterLevelPolder))
            {
                results.Add(BuildErrorValidationResultForThis("WaterLevelPolderNotPresent", true));
            }
            if (waternetModelInput.WaternetScenario == WaternetScenario.WbiLowWater && double.IsNaN(waternetModelInput.WaterLevelRiverLow))
            {
                results.Add(BuildErrorValidationResultForThis("WaterLevelRiverLowNotPresent", true));
            }
            if (waternetModelInput.WaternetScenario == WaternetScenario.WbiHighWater && double.IsNaN(waternetModelInput.WaterLevelRiver))
            {
                results.Add(BuildErrorValidationResultForThis("WaterLevelRiverNotPresent", true));
            }
        }

        /// <summary>
        /// Runs the three aquifer checks in sequence. The two scenario checks act only for
        /// ClayDikeOnClay and ClayDikeOnSand respectively, so at most one of them adds a result.
        /// </summary>
        internal void ValidateAquifers(List<ValidationResult> results)
        {
                ValidateAquifersAreDefinedOverCompleteWidth(results);
                ValidateAquifersForClayDikeOnClay(results);
                ValidateAquifersForClayDikeOnSand(results);
        }

        /// <summary>
        /// Warns when more than one cluster of aquifers lies above the reference aquifer in the 1D
        /// profile taken at the river-side dike toe. Does nothing when there is no surface line, no
        /// 2D profile, no DikeToeAtRiver point or no BottomAquiferLayer in that 1D profile.
        /// </summary>
        internal void ValidateSoilProfile(List<ValidationResult> results)
        {
            if (waternetModelInput.Surfaceline != null)
            {
                SoilProfile1D sp1D = DetermineSoilProfile1DAtDikeToe();
                if (sp1D == null)
                {
                    return;
                }
                // BottomAquiferLayer is the reference; only aquifers whose top lies above its top
                // are counted.
                SoilLayer1D toppestLayerOfDeepestClusterOfAquifers = sp1D.BottomAquiferLayer;
                if (toppestLayerOfDeepestClusterOfAquifers == null)
                {
                    return;
                }
                int inBetweenClustersOfAquifersCount = DetermineInBetweenClustersOfAquifersCount(sp1D, toppestLayerOfDeepestClusterOfAquifers);
                // One cluster above the reference is accepted. Two or more, for example aquifer,
                // clay, aquifer, clay, aquifer going up from the reference, give the warning.
                if (inBetweenClustersOfAquifersCount > 1)
                {
                    results.Add(BuildWarningValidationResultForThis("MoreThanOneInBetweenAquiferPresent"));
                }
            }
        }

        /// <summary>
        /// With translate true, message is a resource key looked up against WaternetModelInput;
        /// with false it is used verbatim, for callers that have already composed translated text.
        /// The validator itself becomes the result's source object, unlike the layer-specific
        /// results built below with a soil layer or profile as source.
        /// </summary>
        private ValidationResult BuildErrorValidationResultForThis(string message, bool translate)
        {
            string errorMessage = message;
            if (translate)
            {
                errorMessage = LocalizationManager.GetTranslatedText(typeof(WaternetModelInput), message);
            }
            return new ValidationResult(ValidationResultType.Error, errorMessage, this);
        }

        /// <summary>
        /// Warnings always go through translation, so message must be a resource key.
        /// </summary>
        private ValidationResult BuildWarningValidationResultForThis(string message)
        {
            string warningMessage = LocalizationManager.GetTranslatedText(typeof(WaternetModelInput), message);
            return new ValidationResult(ValidationResultType.Warning, warningMessage, this);
        }

        /// <summary>
        /// Surface-line checks cover required points, ditch completeness and water levels against
        /// point heights; each one adds its errors independently.
        /// </summary>
        private void ValidateSurfaceLine(List<ValidationResult> results)
        {
            ValidateSurfaceLineForRequiredCharacteristicPoints(results);
            ValidateSurfaceLineDitch(results);
            ValidateSurfaceLineForSpecifiedWaterLevels(results);
        }

        /// <summary>
        /// Six characteristic points are mandatory. Each missing point adds its own error, so a
        /// line without any of them yields six errors here.
        /// </summary>
        private void ValidateSurfaceLineForRequiredCharacteristicPoints(List<ValidationResult> results)
        {
            if (!waternetModelInput.Surfaceline.IsDefined(CharacteristicPointType.SurfaceLevelOutside))
            {
                results.Add(BuildErrorValidationResultForThis("SurfaceLevelOutsideNotPresent", true));
            }
            if (!waternetModelInput.Surfaceline.IsDefined(CharacteristicPointType.SurfaceLevelInside))
            {
                results.Add(BuildErrorValidationResultForThis("SurfaceLevelInsideNotPresent", true));
            }
            if (!waternetModelInput.Surfaceline.IsDefined(CharacteristicPointType.DikeToeAtPolder))
            {
                results.Add(BuildErrorValidationResultForThis("DikeToeAtPolderNotPresent", true));
            }
            if (!waternetModelInput.Surfaceline.IsDefined(CharacteristicPointType.DikeToeAtRiver))
            {
                results.Add(BuildErrorValidationResultForThis("DikeToeAtRiverNotPresent", true));
            }
            if (!waternetModelInput.Surfaceline.IsDefined(CharacteristicPointType.DikeTopAtPolder))
            {
                results.Add(BuildErrorValidationResultForThis("DikeTopAtPolderNotPresent", true));
            }
            if (!waternetModelInput.Surfaceline.IsDefined(CharacteristicPointType.DikeTopAtRiver))
            {
                results.Add(BuildErrorValidationResultForThis("DikeTopAtRiverNotPresent", true));
            }
        }

        /// <summary>
        /// Ditch points are all or nothing: having none of the four passes, having all four passes,
        /// and anything in between gives a single error.
        /// </summary>
        private void ValidateSurfaceLineDitch(List<ValidationResult> results)
        {
            bool atLeastOneDitchPointPresent = waternetModelInput.Surfaceline.IsDefined(CharacteristicPointType.DitchDikeSide) ||
                waternetModelInput.Surfaceline.IsDefined(CharacteristicPointType.BottomDitchDikeSide) ||
                waternetModelInput.Surfaceline.IsDefined(CharacteristicPointType.BottomDitchPolderSide) ||
                waternetModelInput.Surfaceline.IsDefined(CharacteristicPointType.DitchPolderSide);

            bool allDitchPointsPresent = waternetModelInput.Surfaceline.IsDefined(CharacteristicPointType.DitchDikeSide) &&
                waternetModelInput.Surfaceline.IsDefined(CharacteristicPointType.BottomDitchDikeSide) &&
                waternetModelInput.Surfaceline.IsDefined(CharacteristicPointType.BottomDitchPolderSide) &&
                waternetModelInput.Surfaceline.IsDefined(CharacteristicPointType.DitchPolderSide);

            if (atLeastOneDitchPointPresent && !allDitchPointsPresent)
            {
                results.Add(BuildErrorValidationResultForThis("DitchPointsNotComplete", true));
            }
        }

        /// <summary>
        /// Each comparison is skipped when its point is not defined. A NaN water level compares
        /// false and adds nothing here; missing levels are reported by ValidateWaterLevelsForNan.
        /// </summary>
        private void ValidateSurfaceLineForSpecifiedWaterLevels(List<ValidationResult> results)
        {
            if (waternetModelInput.Surfaceline.IsDefined(CharacteristicPointType.DikeTopAtPolder) &&
                waternetModelInput.WaterLevelPolder > waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtPolder).Z)
            {
                results.Add(BuildErrorValidationResultForThis("WaterLevelPolderGreaterThanDikeTopAtPolder", true));
            }
            if (waternetModelInput.Surfaceline.IsDefined(CharacteristicPointType.SurfaceLevelInside) &&
                waternetModelInput.WaterLevelPolder > waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.SurfaceLevelInside).Z)
            {
                results.Add(BuildErrorValidationResultForThis("WaterLevelPolderGreaterThanSurfaceLevelInside", true));
            }
            if (waternetModelInput.Surfaceline.IsDefined(CharacteristicPointType.DikeTopAtRiver) &&
                waternetModelInput.WaterLevelRiver > waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtRiver).Z)
            {
                results.Add(BuildErrorValidationResultForThis("WaterLevelRiverGreaterThanDikeTopAtRiver", true));
            }
        }

        /// <summary>
        /// Leakage lengths are checked only outside SandDikeOnSand; in that scenario they are not
        /// validated at all.
        /// </summary>
        private void ValidateLeakageLengths(List<ValidationResult> results)
        {
            Type waternetModelInputType = typeof(WaternetModelInput);

            if (waternetModelInput.DikeSoilScenario != DikeSoilScenario.SandDikeOnSand)
            {
                ValidateLeakageLengthsForNan(results, waternetModelInputType);
                ValidateLeakageLenghtsForMinimum(results, waternetModelInputType);
            }
        }

        /// <summary>
        /// The error text is the translated field name followed by the translated NaN suffix,
        /// passed with translate false so the composed text is used as it is.
        /// </summary>
        private void ValidateLeakageLengthsForNan(List<ValidationResult> results, Type waternetModelInputType)
        {
            string nanWarning = LocalizationManager.GetTranslatedText(waternetModelInputType, "NaNWarning");

            if (double.IsNaN(waternetModelInput.LeakageLengthInwardsPl3))
            {
                string errorMessage = LocalizationManager.GetTranslatedText(waternetModelInputType, "LeakageLengthInwardsPl3") + nanWarning;
                results.Add(BuildErrorValidationResultForThis(errorMessage, false));
            }
            if (double.IsNaN(waternetModelInput.LeakageLengthOutwardsPl3))
            {
                string errorMessage = LocalizationManager.GetTranslatedText(waternetModelInputType, "LeakageLengthOutwardsPl3") + nanWarning;
                results.Add(BuildErrorValidationResultForThis(errorMessage, false));
            }
            if (double.IsNaN(waternetModelInput.LeakageLengthInwardsPl4))
            {
                string errorMessage = LocalizationManager.GetTranslatedText(waternetModelInputType, "LeakageLengthInwardsPl4") + nanWarning;
                results.Add(BuildErrorValidationResultForThis(errorMessage, false));
            }
            if (double.IsNaN(waternetModelInput.LeakageLengthOutwardsPl4))
            {
                string errorMessage = LocalizationManager.GetTranslatedText(waternetModelInputType, "LeakageLengthOutwardsPl4") + nanWarning;
                results.Add(BuildErrorValidationResultForThis(errorMessage, false));
            }
        }

        /// <summary>
        /// Leakage lengths below 1 are errors. A NaN length compares false with 1, so it gets only
        /// the NaN error from the previous method, not this one as well.
        /// </summary>
        private void ValidateLeakageLenghtsForMinimum(List<ValidationResult> results, Type waternetModelInputType)
        {
            string invalidWarning = LocalizationManager.GetTranslatedText(waternetModelInputType, "InvalidWarning");

            if (waternetModelInput.LeakageLengthInwardsPl3 < 1d)
            {
                string errorMessage = LocalizationManager.GetTranslatedText(waternetModelInputType, "LeakageLengthInwardsPl3") + invalidWarning + " (<{0})";
                // string.Format replaces {0} with the limit, so the text ends in " (<1)" after the
                // invalid suffix.
                errorMessage = string.Format(errorMessage, 1);
                results.Add(BuildErrorValidationResultForThis(errorMessage, false));
            }
            if (waternetModelInput.LeakageLengthOutwardsPl3 < 1d)
            {
                string errorMessage = LocalizationManager.GetTranslatedText(waternetModelInputType, "LeakageLengthOutwardsPl3") + invalidWarning + " (<{0})";
                errorMessage = string.Format(errorMessage, 1);
                results.Add(BuildErrorValidationResultForThis(errorMessage, false));
            }
            if (waternetModelInput.LeakageLengthInwardsPl4 < 1d)
            {
                string errorMessage = LocalizationManager.GetTranslatedText(waternetModelInputType, "LeakageLengthInwardsPl4") + invalidWarning + " (<{0})";
                errorMessage = string.Format(errorMessage, 1);
                results.Add(BuildErrorValidationResultForThis(errorMessage, false));
            }
            if (waternetModelInput.LeakageLengthOutwardsPl4 < 1d)
            {
                string errorMessage = LocalizationManager.GetTranslatedText(waternetModelInputType, "LeakageLengthOutwardsPl4") + invalidWarning + " (<{0})";
                errorMessage = string.Format(errorMessage, 1);
                results.Add(BuildErrorValidationResultForThis(errorMessage, false));
            }
        }

        /// <summary>
        /// Follows the same scenario rule as the leakage lengths. The penetration length must be a
        /// number and at least 0; exactly 0 passes, and NaN yields only the NaN error because NaN
        /// &lt; 0 is false.
        /// </summary>
        private void ValidatePenetrationLength(List<ValidationResult> results)
        {
            Type waternetModelInputType = typeof(WaternetModelInput);
            string invalidWarning = LocalizationManager.GetTranslatedText(waternetModelInputType, "InvalidWarning");
            string nanWarning = LocalizationManager.GetTranslatedText(waternetModelInputType, "NaNWarning");

            if (waternetModelInput.DikeSoilScenario != DikeSoilScenario.SandDikeOnSand)
            {
                if (double.IsNaN(waternetModelInput.PenetrationLength))
                {
                    string errorMessage = LocalizationManager.GetTranslatedText(waternetModelInputType, "PenetrationLength") + nanWarning;
                    results.Add(BuildErrorValidationResultForThis(errorMessage, false));
                }
                if (waternetModelInput.PenetrationLength < 0d)
                {
                    string errorMessage = LocalizationManager.GetTranslatedText(waternetModelInputType, "PenetrationLength") + invalidWarning + " (<{0})";
                    errorMessage = string.Format(errorMessage, 0);
                    results.Add(BuildErrorValidationResultForThis(errorMessage, false));
                }
            }
        }

        /// <summary>
        /// Checks only that both heads are numbers, and is skipped for SandDikeOnSand; their
        /// relation to the surface-line extent and to river levels is checked elsewhere in
        /// Validate.
        /// </summary>
        private void ValidateHead2(List<ValidationResult> results)
        {
            Type waternetModelInputType = typeof(WaternetModelInput);
            string nanWarning = LocalizationManager.GetTranslatedText(waternetModelInputType, "NaNWarning");

            if (waternetModelInput.DikeSoilScenario != DikeSoilScenario.SandDikeOnSand)
            {
                if (double.IsNaN(waternetModelInput.HeadInPlLine2Outwards))
                {
                    string errorMessage = LocalizationManager.GetTranslatedText(waternetModelInputType, "HeadInPLLine2Outwards") + nanWarning;
                    results.Add(BuildErrorValidationResultForThis(errorMessage, false));
                }
                if (double.IsNaN(waternetModelInput.HeadInPlLine2Inwards))
                {
                    string errorMessage = LocalizationManager.GetTranslatedText(waternetModelInputType, "HeadInPLLine2Inwards") + nanWarning;
                    results.Add(BuildErrorValidationResultForThis(errorMessage, false));
                }
            }
        }

        /// <summary>
        /// When default offsets are used, the user offsets are not checked. Otherwise the offsets
        /// below point B and below the polder-side dike top must be numbers and not negative, while
        /// the shoulder-base and dike-toe offsets are tested only for NaN.
        /// </summary>
        private void ValidateOffsets(List<ValidationResult> results)
        {
            Type waternetModelInputType = typeof(WaternetModelInput);
            string invalidWarning = LocalizationManager.GetTranslatedText(waternetModelInputType, "InvalidWarning");
            string nanWarning = LocalizationManager.GetTranslatedText(waternetModelInputType, "NaNWarning");

            if (!waternetModelInput.UseDefaultOffsets)
            {
                if (double.IsNaN(waternetModelInput.PlLineOffsetBelowPointBRingtoetsWti2017))
                {
                    string errorMessage = LocalizationManager.GetTranslatedText(waternetModelInputType, "PlLineOffsetBelowPointBRingtoetsWti2017") + nanWarning;
                    results.Add(BuildErrorValidationResultForThis(errorMessage, false));
                }
                if (waternetModelInput.PlLineOffsetBelowPointBRingtoetsWti2017 < 0d)
                {
                    string errorMessage = LocalizationManager.GetTranslatedText(waternetModelInputType, "PlLineOffsetBelowPointBRingtoetsWti2017") + invalidWarning + " (<{0})";
                    errorMessage = string.Format(errorMessage, 0);
                    results.Add(BuildErrorValidationResultForThis(errorMessage, false));
                }

                if (double.IsNaN(waternetModelInput.PlLineOffsetBelowDikeTopAtPolder))
                {
                    string errorMessage = LocalizationManager.GetTranslatedText(waternetModelInputType, "PlLineOffsetBelowDikeTopAtPolder") + nanWarning;
                    results.Add(BuildErrorValidationResultForThis(errorMessage, false));
                }
                if (waternetModelInput.PlLineOffsetBelowDikeTopAtPolder < 0d)
                {
                    string errorMessage = LocalizationManager.GetTranslatedText(waternetModelInputType, "PlLineOffsetBelowDikeTopAtPolder") + invalidWarning + " (<{0})";
                    errorMessage = string.Format(errorMessage, 0);
                    results.Add(BuildErrorValidationResultForThis(errorMessage, false));
                }
                if (double.IsNaN(waternetModelInput.PlLineOffsetBelowShoulderBaseInside))
                {
                    string errorMessage = LocalizationManager.GetTranslatedText(waternetModelInputType, "PlLineOffsetBelowShoulderBaseInside") + nanWarning;
                    results.Add(BuildErrorValidationResultForThis(errorMessage, false));
                }
                if (double.IsNaN(waternetModelInput.PlLineOffsetBelowDikeToeAtPolder))
                {
                    string errorMessage = LocalizationManager.GetTranslatedText(waternetModelInputType, "PlLineOffsetBelowDikeToeAtPolder") + nanWarning;
                    results.Add(BuildErrorValidationResultForThis(errorMessage, false));
                }
            }
        }

        /// <summary>
        /// Checks presence first, then compares the polder and river levels with the bottom of the
        /// 2D soil geometry.
        /// </summary>
        private void ValidateWaterLevels(List<ValidationResult> results)
        {
            Type waternetModelInputType = typeof(WaternetModelInput);
            ValidateWaterLevelsForNan(results);
            ValidateWaterLevelPolder(results, waternetModelInputType);
            ValidateWaterLevelsRiver(results);
        }

        /// <summary>
        /// Error when the polder level lies below the bottom of the 2D geometry; a missing profile
        /// or a NaN level skips the check.
        /// </summary>
        private void ValidateWaterLevelPolder(List<ValidationResult> results, Type waternetModelInputType)
        {
            if (!double.IsNaN(waternetModelInput.WaterLevelPolder) &&
                waternetModelInput.SoilProfile2D != null &&
                !double.IsNaN(waternetModelInput.WaterLevelPolder) &&
                waternetModelInput.WaterLevelPolder < waternetModelInput.SoilProfile2D.Geometry.Bottom)
            {
                // Translating here and passing translate false gives the same text as passing the
                // key with translate true.
                string message = LocalizationManager.GetTranslatedText(waternetModelInputType, "WaterLevelPolderBelowGeometry");
                results.Add(BuildErrorValidationResultForThis(message, false));
            }
        }

        private void ValidateWaterLevelsRiver(List<ValidationResult> results)
        {
            // A low river level below the geometry bottom is an error only in WbiLowWater, and the
            // river level only in WbiHighWater; the average level is compared in every scenario.
            if (!double.IsNaN(waternetModelInput.WaterLevelRiverLow) &&
                waternetModelInput.SoilProfile2D != null &&
                !double.IsNaN(waternetModelInput.WaterLevelRiverLow) &&
                waternetModelInput.WaternetScenario == WaternetScenario.WbiLowWater &&
                waternetModelInput.WaterLevelRiverLow < waternetModelInput.SoilProfile2D.Geometry.Bottom)
            {
                results.Add(BuildErrorValidationResultForThis("WaterLevelRiverLowBelowGeometry", true));
            }

            // An average high water above the river level is an error; if either value is NaN the
            // comparison is false and nothing is added.
            if (waternetModelInput.WaterLevelRiverAverage > waternetModelInput.WaterLevelRiver)
            {
                results.Add(BuildErrorValidationResultForThis("AverageHighWaterLevelMoreThanWaterLevelRiver", true));
            }

            if (!double.IsNaN(waternetModelInput.WaterLevelRiverAverage) &&
                waternetModelInput.SoilProfile2D != null &&
                !double.IsNaN(waternetModelInput.WaterLevelRiverAverage) &&
                waternetModelInput.WaterLevelRiverAverage < waternetModelInput.SoilProfile2D.Geometry.Bottom)
            {
                results.Add(BuildErrorValidationResultForThis("AverageHighWaterLevelBelowGeometry", true));
            }
            if (!double.IsNaN(waternetModelInput.WaterLevelRiver) &&
                waternetModelInput.SoilProfile2D != null &&
                waternetModelInput.WaternetScenario == WaternetScenario.WbiHighWater &&
                waternetModelInput.WaterLevelRiver < waternetModelInput.SoilProfile2D.Geometry.Bottom)
            {
                results.Add(BuildErrorValidationResultForThis("WaterLevelRiverBelowGeometry", true));
            }
        }

        /// <summary>
        /// The unit weight of water must lie in the inclusive range 8 to 15. Example: 7.5 adds the
        /// "(&lt;8)" error, 16 adds "(&gt;15)", and 9.81 passes; a NaN value fails neither
        /// comparison and adds nothing. These texts are looked up with the validator instance
        /// rather than the WaternetModelInput type.
        /// </summary>
        private void ValidateUnitWeightWaterOnLimits(List<ValidationResult> results)
        {
            string invalidWarning = LocalizationManager.GetTranslatedText(this, "InvalidWarning");
            if (waternetModelInput.UnitWeightWater < 8d)
            {
                string errorMessage = LocalizationManager.GetTranslatedText(this, "UnitWeightWater") + invalidWarning + " (<{0})";
                errorMessage = string.Format(errorMessage, 8);
                results.Add(BuildErrorValidationResultForThis(errorMessage, false));
            }
            if (waternetModelInput.UnitWeightWater > 15d)
            {
                string errorMessage = LocalizationManager.GetTranslatedText(this, "UnitWeightWater") + invalidWarning + " (>{0})";
                errorMessage = string.Format(errorMessage, 15);
                results.Add(BuildErrorValidationResultForThis(errorMessage, false));
            }
        }

        /// <summary>
        /// Both minimum phreatic levels at the dike top must be present. Only NaN is tested, so any
        /// number passes.
        /// </summary>
        private void ValidatePhreaticLevels(List<ValidationResult> results)
        {
            Type waternetModelInputType = typeof(WaternetModelInput);
            string nanWarning = LocalizationManager.GetTranslatedText(waternetModelInputType, "NaNWarning");

            if (double.IsNaN(waternetModelInput.MinimumLevelPhreaticLineAtDikeTopPolder))
            {
                string errorMessage = LocalizationManager.GetTranslatedText(waternetModelInputType, "MinimumLevelPhreaticLineAtDikeTopPolder") + nanWarning;
                results.Add(BuildErrorValidationResultForThis(errorMessage, false));
            }
            if (double.IsNaN(waternetModelInput.MinimumLevelPhreaticLineAtDikeTopRiver))
            {
                string errorMessage = LocalizationManager.GetTranslatedText(waternetModelInputType, "MinimumLevelPhreaticLineAtDikeTopRiver") + nanWarning;
                results.Add(BuildErrorValidationResultForThis(errorMessage, false));
            }
        }

        /// <summary>
        /// Applies only to SandDikeOnClay and SandDikeOnSand with a drainage construction present.
        /// The middle point must have coordinates, lie in X between the polder-side dike top and
        /// dike toe, lie no higher than the surface line at its X, and lie no lower than the polder
        /// water level.
        /// </summary>
        private void ValidateDrainageConstruction(List<ValidationResult> results)
        {
            // The surface height at the construction's X is computed before the scenario test and
            // used by the above-surface comparison.
            double zMaaiveldAtCoordsDrainageConstruction = waternetModelInput.Surfaceline.Geometry.GetZatX(waternetModelInput.XCoordMiddleDrainageConstruction);
            if ((waternetModelInput.DikeSoilScenario == DikeSoilScenario.SandDikeOnClay ||
                    waternetModelInput.DikeSoilScenario == DikeSoilScenario.SandDikeOnSand) &&
                    waternetModelInput.DrainageConstructionPresent)
            {
                if (double.IsNaN(waternetModelInput.XCoordMiddleDrainageConstruction) ||
                        double.IsNaN(waternetModelInput.ZCoordMiddleDrainageConstruction))
                {
                    results.Add(BuildErrorValidationResultForThis("CoordinatesDrainageConstructionNotPresent", true));
                }
                ValidateDrainageConstructionXPosition(results);
                // A NaN Z or surface height compares false, so a missing coordinate is reported
                // only by the coordinates error above.
                if (waternetModelInput.ZCoordMiddleDrainageConstruction > zMaaiveldAtCoordsDrainageConstruction)
                {
                    results.Add(BuildErrorValidationResultForThis("DrainageConstructionOutsideTheDike", true));
                }
                if (waternetModelInput.ZCoordMiddleDrainageConstruction < waternetModelInput.WaterLevelPolder)
                {
                    results.Add(BuildErrorValidationResultForThis("DrainageConstructionBelowWaterLevelPolder", true));
                }
            }
        }

        /// <summary>
        /// Both bounds are inclusive: with the dike top at X 20 and the toe at X 35, positions 20
        /// to 35 pass and 36 fails. xCenterDitchPolderSideGrCurve holds the DikeToeAtPolder X as
        /// the upper bound. The check is skipped unless both points are defined.
        /// </summary>
        private void ValidateDrainageConstructionXPosition(List<ValidationResult> results)
        {
            if (waternetModelInput.Surfaceline.IsDefined(CharacteristicPointType.DikeTopAtPolder) &&
                    waternetModelInput.Surfaceline.IsDefined(CharacteristicPointType.DikeToeAtPolder))
            {
                double xCenterDitchPolderSideGrCurve = waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder).X;
                double xCenterDikeTopAtPolder = waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtPolder).X;
                if (waternetModelInput.XCoordMiddleDrainageConstruction > xCenterDitchPolderSideGrCurve ||
                        waternetModelInput.XCoordMiddleDrainageConstruction < xCenterDikeTopAtPolder)
                {
                    results.Add(BuildErrorValidationResultForThis("DrainageConstructionMustBeSituatedBetweenDikeTopAndDikeToe", true));
                }
            }
        }

        private void ValidateHeadPlLine2(List<ValidationResult> results)
        {
            // Reused for both comparisons in each branch.
            bool highRiverWaterLevelCorrectionOfMicroHeadsInProfilePresent;
            if (!double.IsNaN(waternetModelInput.WaterLevelRiverAverage))
            {
                highRiverWaterLevelCorrectionOfMicroHeadsInProfilePresent = waternetModelInput.WaterLevelRiverAverage < waternetModelInput.HeadInPlLine2Outwards;
                if (highRiverWaterLevelCorrectionOfMicroHeadsInProfilePresent)
                {
                    results.Add(BuildWarningValidationResultForThis("Head2OutwardsCorrectedWithGHW"));
                }
                highRiverWaterLevelCorrectionOfMicroHeadsInProfilePresent = waternetModelInput.WaterLevelRiverAverage < waternetModelInput.HeadInPlLine2Inwards;
                if (highRiverWaterLevelCorrectionOfMicroHeadsInProfilePresent)
                {
                    results.Add(BuildWarningValidationResultForThis("Head2InwardsCorrectedWithGHW"));
                }
            }
            else if (!double.IsNaN(waternetModelInput.WaterLevelRiver))
            {
                highRiverWaterLevelCorrectionOfMicroHeadsInProfilePresent = waternetModelInput.WaterLevelRiver < waternetModelInput.HeadInPlLine2Outwards;
                if (highRiverWaterLevelCorrectionOfMicroHeadsInProfilePresent)
                {
                    results.Add(BuildWarningValidationResultForThis("Head2OutwardsCorrectedWithMHW"));
                }
                highRiverWaterLevelCorrectionOfMicroHeadsInProfilePresent = waternetModelInput.WaterLevelRiver < waternetModelInput.HeadInPlLine2Inwards;
                if (highRiverWaterLevelCorrectionOfMicroHeadsInProfilePresent)
                {
                    results.Add(BuildWarningValidationResultForThis("Head2InwardsCorrectedWithMHW"));
                }
            }
        }

        /// <summary>
        /// Every aquifer layer must reach both the left and right edges of the 2D geometry within
        /// 0.0001. Example: with geometry from 0 to 100, an aquifer from 0 to 99.9 gives an error
        /// naming that layer. Each short aquifer adds its own error, and a profile with no aquifer
        /// at all gets one error naming the profile.
        /// </summary>
        private void ValidateAquifersAreDefinedOverCompleteWidth(List<ValidationResult> results)
        {
            bool aquiferWasFound = false;
            foreach (SoilLayer2D soilLayer in waternetModelInput.SoilProfile2D.Surfaces)
            {
                if (soilLayer.IsAquifer)
                {
                    aquiferWasFound = true;
                    double minXofLayer = soilLayer.GeometrySurface.OuterLoop.GetMinX();
                    double maxXofLayer = soilLayer.GeometrySurface.OuterLoop.GetMaxX();
                    if (minXofLayer > waternetModelInput.SoilProfile2D.Geometry.Left + 0.0001 ||
                        maxXofLayer < waternetModelInput.SoilProfile2D.Geometry.Right - 0.0001)
                    {
                        results.Add(new ValidationResult(
                            ValidationResultType.Error,
                            LocalizationManager.GetTranslatedText(typeof(WaternetModelInput), "NoAquiferCompleteWidth"), soilLayer));
                    }
                }
            }
            if (!aquiferWasFound)
            {
                results.Add(new ValidationResult(
                    ValidationResultType.Error,
                    LocalizationManager.GetTranslatedText(typeof(WaternetModelInput), "NoAquifer"), waternetModelInput.SoilProfile2D));
            }
        }

        /// <summary>
        /// For ClayDikeOnClay, the 1D profile just right of the polder-side dike toe must not have
        /// an aquifer as its first layer.
        /// </summary>
        private void ValidateAquifersForClayDikeOnClay(List<ValidationResult> results)
        {
            if (waternetModelInput.DikeSoilScenario == DikeSoilScenario.ClayDikeOnClay)
            {
                double minimumXLocationForToeSTBC;
                // The 0.001 shift moves the vertical to the right of the toe; without the toe
                // point, the largest X of the surface line is used instead.
                if (waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder) != null)
                {
                    minimumXLocationForToeSTBC = waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder).X + 0.001;
                }
                else
                {
                    minimumXLocationForToeSTBC = waternetModelInput.Surfaceline.Geometry.GetMaxX();
                }
                SoilProfile1D soilProfileIStbc = waternetModelInput.SoilProfile2D.GetSoilProfile1D(minimumXLocationForToeSTBC, false);
                // Sorts the list in place using the layer type's own ordering; only the first
                // layer after sorting is tested.
                soilProfileIStbc.Layers.Sort();
                if (soilProfileIStbc.Layers[0].IsAquifer)
                {
                    results.Add(new ValidationResult(ValidationResultType.Error, LocalizationManager.GetTranslatedText(typeof(WaternetModelInput), "FirstLayerBelowDikeIsAquifer"), waternetModelInput.SoilProfile2D));
                }
            }
        }

        /// <summary>
        /// For ClayDikeOnSand, the same test is made at the polder-side dike top, falling back to
        /// the largest X of the surface line, and an aquifer as first layer adds the DikeIsAquifer
        /// error.
        /// </summary>
        private void ValidateAquifersForClayDikeOnSand(List<ValidationResult> results)
        {
            if (waternetModelInput.DikeSoilScenario == DikeSoilScenario.ClayDikeOnSand)
            {
                double maximumXLocationForDikeSTBC;
                if (waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtPolder) != null)
                {
                    maximumXLocationForDikeSTBC = waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtPolder).X;
                }
                else
                {
                    maximumXLocationForDikeSTBC = waternetModelInput.Surfaceline.Geometry.GetMaxX();
                }
                SoilProfile1D soilProfileIStbc = waternetModelInput.SoilProfile2D.GetSoilProfile1D(maximumXLocationForDikeSTBC, false);
                soilProfileIStbc.Layers.Sort();
                if (soilProfileIStbc.Layers[0].IsAquifer)
                {
                    results.Add(new ValidationResult(ValidationResultType.Error, LocalizationManager.GetTranslatedText(typeof(WaternetModelInput), "DikeIsAquifer"), waternetModelInput.SoilProfile2D));
                }
            }
        }

        /// <summary>
        /// Changes the input: every aquifer layer of the 2D profile gets the Automatic
        /// interpolation model, overwriting any earlier setting, before the hydrostatic checks run.
        /// </summary>
        private void ValidateWaterPressureInterpolationModel(List<ValidationResult> results)
        {
            foreach (SoilLayer2D soilLayer in waternetModelInput.SoilProfile2D.Surfaces)
            {
                if (soilLayer.IsAquifer)
                {
                    soilLayer.WaterpressureInterpolationModel = WaterpressureInterpolationModel.Automatic;
                }
            }
            ValidateHydrostaticLayers(results);
        }

        /// <summary>
        /// Collects the layers the helper returns for the Hydrostatic property, then runs two
        /// adjacency checks against that one list: an error check against aquifer tops and a
        /// warning check against the bottoms of non-aquifer Automatic layers.
        /// </summary>
        private void ValidateHydrostaticLayers(List<ValidationResult> results)
        {
            List<SoilLayer2D> soilLayer2DList = LineHelper.CollectOuterloopCurvesOfAdjacentLayersWithCoincidingLayerProperty(
                waternetModelInput.SoilProfile2D,
                true,
                "Hydrostatic");
            ValidateHydroStaticLayersAreNotAdjacentToTopAquifer(soilLayer2DList, results);
            ValidateHydrostaticLayerAdjacentToBottomAutomaticLayer(soilLayer2DList, results);
        }

        /// <summary>
        /// Scans aquifer layers in profile order and stops at the first whose top touches a
        /// hydrostatic layer, so at most one error is added for the whole profile.
        /// </summary>
        private void ValidateHydroStaticLayersAreNotAdjacentToTopAquifer(List<SoilLayer2D> soilLayer2DList, List<ValidationResult> results)
        {
            bool isHydrostaticLayerAdjacentToTopAquifer = false;
            for (int i = 0; i < waternetModelInput.SoilProfile2D.Surfaces.Count && !isHydrostaticLayerAdjacentToTopAquifer; i++)
            {
                if (waternetModelInput.SoilProfile2D.Surfaces[i].IsAquifer)
                {
                    GeometryPointString topAquifer = waternetModelInput.SoilProfile2D.Surfaces[i].GeometrySurface.DetermineTopGeometrySurface();
                    DetermineIsHydrostaticLayerAdjacentToTopAquifer(
                        soilLayer2DList,
                        topAquifer,
                        ref isHydrostaticLayerAdjacentToTopAquifer,
                        waternetModelInput.SoilProfile2D.Geometry.Left,
                        waternetModelInput.SoilProfile2D.Geometry.Right);
                }
            }
            if (isHydrostaticLayerAdjacentToTopAquifer)
            {
                results.Add(new ValidationResult(
                    ValidationResultType.Error,
                    LocalizationManager.GetTranslatedText(typeof(WaternetModelInput), "BottomHydrostaticLayerAdjacentToAquifer"), waternetModelInput.SoilProfile2D));
            }
        }

        /// <summary>
        /// Sets the flag through ref so the caller's loop can stop. A top line that spans the full
        /// width, boundary to boundary within 0.001, counts as not adjacent. Otherwise each
        /// calculation point of the top is compared with every curve of every hydrostatic outer
        /// loop, and all the loops end at the first hit.
        /// </summary>
        private static void DetermineIsHydrostaticLayerAdjacentToTopAquifer(
                                            List<SoilLayer2D> soilLayer2DList,
                                            GeometryPointString topAquifer,
                                            ref bool isHydrostaticLayerAdjacentToTopAquifer,
                                            double left,
                                            double right)
        {
            if (DoesLineRunFromBoundaryLeftToBoundaryRight(left, right, topAquifer.GetMinX(), topAquifer.GetMaxX()))
            {
                isHydrostaticLayerAdjacentToTopAquifer = false;
            }
            else
            {
                for (int j = 0; j < topAquifer.CalcPoints.Count && !isHydrostaticLayerAdjacentToTopAquifer; j++)
                {
                    for (int k = 0; k < soilLayer2DList.Count && !isHydrostaticLayerAdjacentToTopAquifer; k++)
                    {
                        for (int l = 0; l < soilLayer2DList[k].GeometrySurface.OuterLoop.CurveList.Count && !isHydrostaticLayerAdjacentToTopAquifer; l++)
                        {
                            isHydrostaticLayerAdjacentToTopAquifer = DetermineWhetherCurvesAreAdjacent(soilLayer2DList, topAquifer, left, right, k, l, j);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True when the two X values match left and right within 0.001, in either order. Example:
        /// with left 0 and right 100, the pairs (100, 0) and (0.0005, 99.9995) both count, while
        /// (0, 50) does not.
        /// </summary>
        private static bool DoesLineRunFromBoundaryLeftToBoundaryRight(double left, double right, double x1, double x2)
        {
            return (Math.Abs(x1 - right) < 0.001 && Math.Abs(x2 - left) < 0.001) ||
                            (Math.Abs(x2 - right) < 0.001 && Math.Abs(x1 - left) < 0.001);
        }

        /// <summary>
        /// A curve whose head or end point coincides with the aquifer point counts only if the
        /// curve does not itself run from boundary to boundary, so a shared full-width curve is not
        /// treated as adjacency.
        /// </summary>
        private static bool DetermineWhetherCurvesAreAdjacent(List<SoilLayer2D> soilLayer2DList, GeometryPointString topAquifer, double left, double right, int k, int l, int j)
        {
            bool isHydrostaticLayerAdjacentToTopAquifer = false;
            if (soilLayer2DList[k].GeometrySurface.OuterLoop.CurveList[l].EndPoint.LocationEquals(topAquifer.CalcPoints[j]) ||
                soilLayer2DList[k].GeometrySurface.OuterLoop.CurveList[l].HeadPoint.LocationEquals(topAquifer.CalcPoints[j]))
            {
                isHydrostaticLayerAdjacentToTopAquifer = !DoesLineRunFromBoundaryLeftToBoundaryRight(
                    left,
                    right,
                    soilLayer2DList[k].GeometrySurface.OuterLoop.CurveList[l].HeadPoint.X,
                    soilLayer2DList[k].GeometrySurface.OuterLoop.CurveList[l].EndPoint.X);
            }
            return isHydrostaticLayerAdjacentToTopAquifer;
        }

        /// <summary>
        /// Warns once if any non-aquifer layer with the Automatic model has a bottom point at the
        /// same location as a point on the top of a hydrostatic layer. Aquifers are excluded, so
        /// the Automatic setting applied earlier to aquifers does not affect this check.
        /// </summary>
        private void ValidateHydrostaticLayerAdjacentToBottomAutomaticLayer(List<SoilLayer2D> soilLayer2DList, List<ValidationResult> results)
        {
            bool isHydrostaticLayerAdjacentToBottomAutomaticLayer = false;
            for (int i = 0; i < waternetModelInput.SoilProfile2D.Surfaces.Count && !isHydrostaticLayerAdjacentToBottomAutomaticLayer; i++)
            {
                if (waternetModelInput.SoilProfile2D.Surfaces[i].WaterpressureInterpolationModel == WaterpressureInterpolationModel.Automatic &&
                    !waternetModelInput.SoilProfile2D.Surfaces[i].IsAquifer)
                {
                    GeometryPointString botAutomaticLayer = waternetModelInput.SoilProfile2D.Surfaces[i].GeometrySurface.DetermineBottomGeometrySurface();
                    DetermineIsHydrostaticLayerAdjacentToBottomAutomaticLayer(soilLayer2DList, botAutomaticLayer, ref isHydrostaticLayerAdjacentToBottomAutomaticLayer);
                }
            }
            if (isHydrostaticLayerAdjacentToBottomAutomaticLayer)
            {
                results.Add(new ValidationResult(
                    ValidationResultType.Warning,
                    LocalizationManager.GetTranslatedText(typeof(WaternetModelInput), "HydrostaticLayerUnderAutomaticLayer"), waternetModelInput.SoilProfile2D));
            }
        }

        /// <summary>
        /// Compares point locations only, without the boundary exemption used for aquifer tops, so
        /// a single shared point is enough. The loops end as soon as the flag is set.
        /// </summary>
        private static void DetermineIsHydrostaticLayerAdjacentToBottomAutomaticLayer(List<SoilLayer2D> soilLayer2DList, GeometryPointString botAutomaticLayer, ref bool isHydrostaticLayerAdjacentToBottomAutomaticLayer)
        {
            for (int j = 0; j < botAutomaticLayer.CalcPoints.Count && !isHydrostaticLayerAdjacentToBottomAutomaticLayer; j++)
            {
                for (int k = 0; k < soilLayer2DList.Count && !isHydrostaticLayerAdjacentToBottomAutomaticLayer; k++)
                {
                    // The top line of each hydrostatic layer is determined again for every bottom
                    // point being compared.
                    GeometryPointString topHydrostaticLayer = soilLayer2DList[k].GeometrySurface.DetermineTopGeometrySurface();
                    for (int l = 0; l < topHydrostaticLayer.CalcPoints.Count && !isHydrostaticLayerAdjacentToBottomAutomaticLayer; l++)
                    {
                        if (topHydrostaticLayer.CalcPoints[l].LocationEquals(botAutomaticLayer.CalcPoints[j]))
                        {
                            isHydrostaticLayerAdjacentToBottomAutomaticLayer = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Error when the left or right bound of the surface line differs from that of the 2D
        /// geometry by more than 0.001. Example: a surface line from 0 to 100 against geometry from
        /// 0 to 100.002 gives the error. Skipped when either one is missing.
        /// </summary>
        private void ValidateSurfaceLineGeometry(List<ValidationResult> results)
        {
            if (waternetModelInput.Surfaceline != null && waternetModelInput.SoilProfile2D != null)
            {
                GeometryBounds geometryBoundsSurfaceLine = waternetModelInput.Surfaceline.GetGeometryBounds();
                if (Math.Abs(geometryBoundsSurfaceLine.Left - waternetModelInput.SoilProfile2D.Geometry.Left) > 0.001 ||
                    Math.Abs(geometryBoundsSurfaceLine.Right - waternetModelInput.SoilProfile2D.Geometry.Right) > 0.001)
                {
                    results.Add(BuildErrorValidationResultForThis("SurfaceLineSoilProfileGeometryMismatch", true));
                }
            }
        }

        /// <summary>
        /// Takes the 1D profile at the X of the river-side dike toe. Returns null when there is no
        /// 2D profile or no DikeToeAtRiver point; the caller must already have checked the surface
        /// line for null.
        /// </summary>
        private SoilProfile1D DetermineSoilProfile1DAtDikeToe()
        {
            SoilProfile1D sp1D = null;
            if (waternetModelInput.SoilProfile2D != null &&
                    waternetModelInput.Surfaceline.IsDefined(CharacteristicPointType.DikeToeAtRiver))
            {
                double x = waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtRiver).X;
                sp1D = waternetModelInput.SoilProfile2D.GetSoilProfile1D(x, false);
            }
            return sp1D;
        }

        /// <summary>
        /// Orders layers by TopLevel ascending, so index i-1 is the layer just below layer i. It
        /// counts each aquifer above the reference top whose lower neighbour is not an aquifer,
        /// which is the start of each aquifer cluster. Example with tops -10 (the reference
        /// aquifer), -8 clay, -5 sand, -3 clay and -1 sand: the sands at -5 and -1 each start a
        /// cluster, giving 2.
        /// </summary>
        private static int DetermineInBetweenClustersOfAquifersCount(SoilProfile1D sp1D, SoilLayer1D toppestLayerOfDeepestClusterOfAquifers)
        {
            IList<SoilLayer1D> orderedLayers = sp1D.Layers.OrderBy(l => l.TopLevel).ToList();
            int inBetweenClustersOfAquifersCount = 0;
            for (int i = 1; i < orderedLayers.Count; i++)
            {
                if (orderedLayers[i].TopLevel > toppestLayerOfDeepestClusterOfAquifers.TopLevel &&
                        orderedLayers[i].IsAquifer &&
                        orderedLayers[i].IsAquifer &&
                        !orderedLayers[i - 1].IsAquifer)
                {
                    inBetweenClustersOfAquifersCount++;
                }
            }
            return inBetweenClustersOfAquifersCount;
        }
    }
}
