/*
 * Runs one failure-mechanism check for a scenario, one soil profile at a time, and records the
 * outcome on the scenario instead of returning it. Calculate filters the location segment's
 * profiles for the specification's mechanism, then sends each one to CalculateStability or
 * CalculatePiping. Both build a calculator from location data and the settings stored at
 * construction. Any exception is caught per profile, so one failing profile does not stop the
 * rest. Failures go to the scenario's result messages, its Errors list and ErrorMessages, which
 * keeps growing across calls to Calculate.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Standard;
using Quarovan.Standard.Logging;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// The in-process calculation of one failure mechanism (a calculation specification) for a
    /// scenario: for each soil profile of the location's segment that applies to the mechanism,
    /// stability through <see cref="StabilityCalculator"/> and piping through the
    /// <see cref="PipingCalculator"/> of the chosen piping model. Results, messages and errors are
    /// put on the scenario; only the check of the current geometry (no adaption) is done here.
    /// </summary>
    public class DamFailureMechanismeCalculator
    {
        /// <summary>
        /// Settings fixed at construction and reused for every profile of every Calculate call; the
        /// program paths and probabilistic type are only passed on to StabilityCalculator.
        /// </summary>
        private readonly ProgramType programType;
        private readonly DamFailureMechanismeCalculationSpecification specification;
        private readonly string mStabProgramPath;
        private readonly string slopeWProgramPath;
        private readonly string mapForSoilGeometries2D;
        private readonly ProbabilisticType probabilisticType;

        public DamFailureMechanismeCalculator(ProgramType programType, DamFailureMechanismeCalculationSpecification specification,
                                              string mStabProgramPath, string slopeWProgramPath, string mapForSoilGeometries2D,
                                              ProbabilisticType probabilisticType)
        {
            this.programType = programType;
            this.specification = specification;
            this.mStabProgramPath = mStabProgramPath;
            this.slopeWProgramPath = slopeWProgramPath;
            this.mapForSoilGeometries2D = mapForSoilGeometries2D;
            this.probabilisticType = probabilisticType;
        }

        /// <summary>The folder of the piping calculations' files (in its "Piping" folder); none written when empty.</summary>
        public string CalculationBaseDirectory { get; set; } = "";

        /// <summary>The object placed beside the dike in an AdaptNWO analysis.</summary>
        public NonWaterRetainingObject NonWaterRetainingObject { get; set; }

        /// <summary>The errors met, one for each soil profile that failed.</summary>
        public List<LogMessage> ErrorMessages { get; } = new List<LogMessage>();

        /// <summary>
        /// The soil profiles that apply to the mechanism: those of that mechanism (a segment's
        /// "Stability" ones for the inner slope) and those with no mechanism set.
        /// </summary>
        public static IEnumerable<SoilGeometryProbability> SelectProbabilitiesForFailureMechanism(
            FailureMechanismSystemType failureMechanismSystemType, IEnumerable<SoilGeometryProbability> soilGeometryProbabilities)
        {
            // The filter is lazy, so it runs against the collection each time the result is
            // enumerated.
            return soilGeometryProbabilities.Where(p => Segment.AppliesTo(p, failureMechanismSystemType));
        }

        /// <summary>
        /// The surface line to calculate with for the scenario's dike table height: the line itself
        /// when the crest already reaches that height (or none is given). Raising the crest is a
        /// design step that this calculator does not do.
        /// </summary>
        public static SurfaceLine2 RedesignSurfaceLineHeight(FailureMechanismSystemType failureMechanismSystemType,
                                                             Scenario scenario, SurfaceLine2 surfaceLine)
        {
            var crest = surfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtRiver);
            // The line is returned unchanged when there is no table height, no DikeTopAtRiver
            // point, or the crest is high enough. For example, a table height of 5.0 and a crest
            // at 5.2 returns the line, while a table height of 5.5 against that crest throws.
            if (scenario.DikeTableHeight == null || crest == null || scenario.DikeTableHeight.Value <= crest.Z)
            {
                return surfaceLine;
            }
            throw new DamFailureMechanismeCalculatorException(string.Format(
                "The crest of '{0}' ({1}) is below the dike table height ({2}); raising the dike is not done by this calculation",
                surfaceLine.Name, crest.Z, scenario.DikeTableHeight.Value));
        }

        /// <summary>
        /// Calculates the mechanism for each applying soil profile of the scenario's location. A
        /// profile that fails gets the error as its result message (and in Errors and ErrorMessages)
        /// and the others are still calculated.
        /// </summary>
        public void Calculate(AnalysisType analysisType, Scenario scenario)
        {
            // Only these three analysis types pass; any other type throws before the scenario is
            // touched.
            if (analysisType != AnalysisType.NoAdaption && analysisType != AnalysisType.StabilityAnalysis &&
                analysisType != AnalysisType.Deterministic)
            {
                throw new DamFailureMechanismeCalculatorException(string.Format(
                    "Analysis type {0} is not supported by the in-process calculation", analysisType));
            }
            // Clearing here comes before the profile loop, so NWO results from an earlier run on
            // this scenario are dropped even if every profile later fails.
            scenario.NwoResults.Clear();
            var soilProfileProbabilities = SelectProbabilitiesForFailureMechanism(specification.FailureMechanismSystemType,
                                                                                  scenario.Location.Segment.SoilProfileProbabilities);
            // ToList evaluates the lazy filter once, so the set of profiles is fixed before the
            // loop starts changing the scenario.
            foreach (var soilProfileProbability in soilProfileProbabilities.ToList())
            {
                try
                {
                    // Stability, StabilityInside and StabilityOutside all go to the stability
                    // path. Both piping mechanisms go to the piping path. Any other mechanism
                    // throws, which the catch below records as a failure of each profile.
                    switch (specification.FailureMechanismSystemType)
                    {
                        case FailureMechanismSystemType.StabilityInside:
                        case FailureMechanismSystemType.StabilityOutside:
                        case FailureMechanismSystemType.Stability:
                            CalculateStability(scenario, soilProfileProbability);
                            break;
                        case FailureMechanismSystemType.Piping:
                        case FailureMechanismSystemType.PipingWti2017:
                            CalculatePiping(scenario, soilProfileProbability);
                            break;
                        default:
                            throw new DamFailureMechanismeCalculatorException(string.Format(
                                "Failure mechanism {0} is not supported by the in-process calculation", specification.FailureMechanismSystemType));
                    }
                    // This is written after every profile, so the scenario's CalculationResult
                    // reflects only the last profile handled. A success after a failure resets it
                    // to Succeeded.
                    scenario.CalculationResult = CalculationResult.Succeeded;
                }
                catch (System.Exception exception)
                {
                    // Builds the located text, for example "Error X in location 'L1' scenario '2'
                    // soilprofile 'P'". The profile's own result message gets only the bare
                    // exception text.
                    var message = string.Format("{0} in location '{1}' scenario '{2}' soilprofile '{3}'", exception.Message,
                                                scenario.Location.Name, scenario.LocationScenarioID, soilProfileProbability.SoilGeometryName);
                    scenario.SetResultMessage(soilProfileProbability.SoilProfile, soilProfileProbability.SoilGeometry2DName, exception.Message);
                    scenario.Errors.Add(message);
                    ErrorMessages.Add(new LogMessage(LogMessageType.Error, scenario, message));
                    scenario.CalculationResult = CalculationResult.RunFailed;
                }
            }
        }

        /// <summary>
        /// With the stability check on uplift only, a profile without uplift (as the uplift
        /// pre-check found) is not calculated.
        /// </summary>
        private void CalculateStability(Scenario scenario, SoilGeometryProbability soilProfileProbability)
        {
            var location = scenario.Location;
            var parameters = specification.FailureMechanismeParamatersMStab;
            if (parameters.IsStabilityCheckOnUplift)
            {
                var upliftSituation = scenario.GetStabilityUpliftSituation(soilProfileProbability.SoilProfile, soilProfileProbability.SoilGeometry2DName);
                // When the pre-check has no stored uplift situation, HasValue is false and the
                // profile is calculated anyway. The profile is skipped only when a situation
                // exists and says there is no uplift.
                if (upliftSituation.HasValue && !upliftSituation.Value.IsUplift)
                {
                    scenario.SetResultMessage(soilProfileProbability.SoilProfile, soilProfileProbability.SoilGeometry2DName, "No uplift");
                    return;
                }
            }
            // Only StabilityOutside uses the outer-slope factor; StabilityInside and the plain
            // Stability mechanism both use the inner-slope factor.
            var requiredSafetyFactor = specification.FailureMechanismSystemType == FailureMechanismSystemType.StabilityOutside
                ? scenario.RequiredSafetyFactorStabilityOuterSlope
                : scenario.RequiredSafetyFactorStabilityInnerSlope;
            // The calculator is created and disposed for each profile, so no calculator state is
            // carried from one profile to the next.
            using (var calculator = new StabilityCalculator(parameters, programType, location.CreateModelParametersForPLLines(),
                       location.TrafficLoad, location.MinimalCircleDepth, requiredSafetyFactor, mStabProgramPath, slopeWProgramPath,
                       location.GaugePLLines, location.Gauges, location.SoilbaseDB, location.SoilList, probabilisticType))
            {
                calculator.Calculate(scenario, soilProfileProbability.SoilProfile, GetSoilGeometry2DPath(soilProfileProbability));
            }
        }

        private void CalculatePiping(Scenario scenario, SoilGeometryProbability soilProfileProbability)
        {
            var location = scenario.Location;
            var soilProfile = soilProfileProbability.SoilProfile;
            // A profile with only a 2D geometry has no SoilProfile here. The throw is caught in
            // Calculate and recorded against that profile.
            if (soilProfile == null)
            {
                throw new DamFailureMechanismeCalculatorException("Piping is calculated on 1D soil profiles only");
            }
            var modelFactors = location.ModelFactors;
            var requiredSafetyFactor = scenario.GetRequiredSafetyFactorPiping(modelFactors?.RequiredSafetyFactorPiping);
            var upliftCriterion = scenario.GetUpliftCriterionPiping(modelFactors?.UpliftCriterionPiping);
            var modelParameters = location.CreateModelParametersForPLLines();
            // The PipingWti2017 mechanism always uses the Wti2017 model, whatever PipingModelType
            // the specification holds.
            var pipingModel = specification.FailureMechanismSystemType == FailureMechanismSystemType.PipingWti2017
                ? PipingModelType.Wti2017
                : specification.PipingModelType;
            PipingCalculator calculator;
            // All four calculators get the same arguments. An unknown model throws before any file
            // name or result is set.
            switch (pipingModel)
            {
                case PipingModelType.Bligh:
                    calculator = new PipingCalculatorBligh(modelParameters, requiredSafetyFactor, location.GaugePLLines, location.Gauges, upliftCriterion);
                    break;
                case PipingModelType.Sellmeijer2Forces:
                    calculator = new PipingCalculatorSellmeijer2Forces(modelParameters, requiredSafetyFactor, location.GaugePLLines, location.Gauges, upliftCriterion);
                    break;
                case PipingModelType.Sellmeijer4Forces:
                    calculator = new PipingCalculatorSellmeijer4Forces(modelParameters, requiredSafetyFactor, location.GaugePLLines, location.Gauges, upliftCriterion);
                    break;
                case PipingModelType.Wti2017:
                    calculator = new PipingCalculatorWti2017(modelParameters, requiredSafetyFactor, location.GaugePLLines, location.Gauges, upliftCriterion);
                    break;
                default:
                    throw new DamFailureMechanismeCalculatorException(string.Format("Piping model {0} is not available", pipingModel));
            }
            // The calculation file name is set only when a base folder is given, and the file is
            // placed in that folder's "Piping" subfolder.
            if (!string.IsNullOrEmpty(CalculationBaseDirectory))
            {
                calculator.FilenameCalculation = Path.Combine(Path.Combine(CalculationBaseDirectory, "Piping"),
                    StabilityCalculator.DetermineCalculationFilename(location.Name, scenario.LocationScenarioID, soilProfile.Name, -1));
            }
            var surfaceLine = location.LocalXZSurfaceLine2;
            // The scenario's river level takes precedence; the location's level is used only when
            // the scenario has none.
            var waterLevel = scenario.RiverLevel ?? location.RiverLevel;
            var factor = calculator.CalculatePipingFactor(location, surfaceLine, soilProfile, waterLevel);

            // The name joins location, scenario ID and profile with underscores, for example
            // "L1_2_P". The uplift fields stay null when the calculator found no uplift location.
            var results = new PipingResults
            {
                CalculationName = location.Name + "_" + scenario.LocationScenarioID + "_" + soilProfile.Name,
                UpliftFactor = calculator.UpliftLocationAndResult?.UpliftFactor,
                PipingExitPointX = calculator.UpliftLocationAndResult?.X,
                HeaveFactor = calculator.HeaveFactor
            };
            // The factor and HCritical go into the fields of the model that was used. Only Wti2017
            // can reach the default branch, because the switch above throws on any other model.
            switch (pipingModel)
            {
                case PipingModelType.Bligh:
                    results.BlighPipingFactor = factor;
                    results.BlighHCritical = calculator.HCritical;
                    break;
                case PipingModelType.Sellmeijer2Forces:
                    results.SellmeijerPipingFactor = factor;
                    results.SellmeijerHCritical = calculator.HCritical;
                    break;
                case PipingModelType.Sellmeijer4Forces:
                    results.Sellmeijer4ForcesPipingFactor = factor;
                    results.Sellmeijer4ForcesHCritical = calculator.HCritical;
                    break;
                default:
                    results.Wti2017PipingFactor = factor;
                    results.Wti2017HCritical = calculator.HCritical;
                    break;
            }
            scenario.SetPipingResults(soilProfile, soilProfileProbability.SoilGeometry2DName, results);
        }

        /// <summary>The 2D geometry file of the profile in the dike's geometry folder; null for a 1D profile.</summary>
        private string GetSoilGeometry2DPath(SoilGeometryProbability soilProfileProbability)
        {
            // A profile with no 2D geometry name gets a null path.
            if (soilProfileProbability.SoilGeometry2DName == null)
            {
                return null;
            }
            // With no geometry folder configured, the bare file name is used as given. Otherwise
            // the name is combined with the folder.
            return string.IsNullOrEmpty(mapForSoilGeometries2D)
                ? soilProfileProbability.SoilGeometry2DName
                : Path.Combine(mapForSoilGeometries2D, soilProfileProbability.SoilGeometry2DName);
        }
    }
}
