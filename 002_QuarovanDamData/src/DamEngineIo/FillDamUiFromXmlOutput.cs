/*
 * Copies the results of a DAM engine run, read from XML into an Output object, onto an existing
 * DamProjectData. AddOutputToDamProjectData is the single public entry point. It turns each
 * calculation result into a CsvExportData linked to its scenario and soil profile, replaces the
 * project's calculation messages, rebuilds the output time series and finally calls
 * TransferOutputTimeSerieToLocationJobs. Per-result work branches into a piping part and a
 * stability part, which share ResetUpliftValues and the surface line conversion; when both parts
 * exist, stability runs second and its message, redesigned surface line and uplift values replace
 * the piping ones. Missing file naming data in a stability result raises
 * FillDamUiFromXmlOutputException inside the per-result loop, so results after the failing one are
 * not converted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.DamEngine.Io.XmlOutput;
using Quarovan.Dam.Data.DamEngineIo;
using Quarovan.Geometry;
using Quarovan.Geotechnics.GeotechnicalGeometry;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Mathematics;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Logging;
using CalculationResult = Quarovan.Standard.CalculationResult;
using Path = System.IO.Path;

namespace Quarovan.Dam.Data.DamEngineIo
{
    /// <summary>
    /// FillDamUiFromXmlOutputException class
    /// </summary>
    /// <seealso cref="Exception" />
    public class FillDamUiFromXmlOutputException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FillDamUiFromXmlOutputException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public FillDamUiFromXmlOutputException(string message) : base(message)
        {
            
        }
    }

    /// <summary>
    /// FillDamUiFromXmlOutput class
    /// </summary>
    public class FillDamUiFromXmlOutput
    {
        /// <summary>
        /// Adds the damengine output to the DamProjectData.
        /// </summary>
        /// <param name="damProjectData">DamProjectData containing the input for the engine</param>
        /// <param name="output">The output read in from the XML</param>
        /// <returns>
        /// Returns a DamProjectData with added results from the DamEngine
        /// </returns>
        public static DamProjectData AddOutputToDamProjectData(DamProjectData damProjectData, Output output)
        {
            // Design results are built only when the output carries a result array; otherwise
            // DesignCalculations is left as it was. The conversion is passed as a delegate to
            // DataEventPublisher.InvokeWithoutPublishingEvents, so every assignment it makes
            // happens inside that call.
            if (output?.Results?.CalculationResults != null)
            {
                DataEventPublisher.InvokeWithoutPublishingEvents(() => CreateDesignResultsFromOutput(output, damProjectData));
            }

            // Messages are replaced, not merged: a fresh list is created whenever the output has a
            // message array, so messages from an earlier run are dropped, while a missing array
            // leaves the old list untouched. Subject is null for every message; only the converted
            // type and Message1 are taken over.
            if (output?.Results?.CalculationMessages != null)
            {
                damProjectData.CalculationMessages = new List<LogMessage>();
                for (int i = 0; i < output.Results.CalculationMessages.Length; i++)
                {
                    // Each XML message becomes one LogMessage in the same order; an empty array
                    // yields an empty list.
                    var msg = output.Results.CalculationMessages[i];
                    var calcMessage = new LogMessage
                    {
                        MessageType =
                            ConversionHelper.ConvertToMessageType(msg.MessageType),
                        Subject = null,
                        Message = msg.Message1
                    };
                    damProjectData.CalculationMessages.Add(calcMessage);
                }
            }

            if (output != null && output.Results != null && output.Results.OperationalOutputTimeSeries != null)
            {
                // A new collection replaces any previous output series. The first transfer passes
                // no parameter ID, so each imported series is copied with its own ParameterId and
                // raw entry values.
                damProjectData.OutputTimeSerieCollection = new TimeSerieCollection();
                TransferOutputTimeSeries(output.Results.OperationalOutputTimeSeries, damProjectData.OutputTimeSerieCollection);
                
                var operationalStaticData = output.Results.OperationalStaticData;
                // For a Bishop operational model three extra passes run over the same imported
                // series. Each pass adds another series per imported series, with the enum name as
                // parameter ID and values taken from each entry's slip circle, so two imported
                // series give eight in the collection. With no static data, or another model, only
                // the raw copies are made.
                if (operationalStaticData != null && operationalStaticData.StabilityModel == OperationalStaticDataStabilityModel.Bishop)
                {
                    TransferOutputTimeSeries(output.Results.OperationalOutputTimeSeries, damProjectData.OutputTimeSerieCollection, TimeSerieParameters.BishopCircleCentreX.ToString());
                    TransferOutputTimeSeries(output.Results.OperationalOutputTimeSeries, damProjectData.OutputTimeSerieCollection, TimeSerieParameters.BishopCircleCentreZ.ToString());
                    TransferOutputTimeSeries(output.Results.OperationalOutputTimeSeries, damProjectData.OutputTimeSerieCollection, TimeSerieParameters.BishopCircleRadius.ToString());           
                }
            }
           
            // Called even when the output or its series are absent, so it works on whatever
            // OutputTimeSerieCollection the project holds at this point, which may be one from an
            // earlier run.
            damProjectData.TransferOutputTimeSerieToLocationJobs();

            return damProjectData;
        }

        /// <summary>
        /// Adds one new series per imported series, keyed by its LocationId, and copies the header
        /// fields and entries. An empty parameterId means a plain copy of ParameterId and Value;
        /// one of the three Bishop parameter names instead stamps that name on the series and fills
        /// each Value from the entry's Bishop slip plane. Each imported series must have a non-null
        /// Entries.TimeSerieEntryOutput array, since its Length is read without a check.
        /// </summary>
        private static void TransferOutputTimeSeries(TimeSerieOutput[] outputTimeSeries, TimeSerieCollection outputTimeSerieCollection, string parameterId = "")
        {
            foreach (var importedTimeSerie in outputTimeSeries)
            {
                var timeSerie = outputTimeSerieCollection.AddNewSeries(importedTimeSerie.LocationId);
                timeSerie.ParameterId = parameterId == "" ? importedTimeSerie.ParameterId : parameterId;
                timeSerie.ForecastDateTime = importedTimeSerie.ForecastDateTime;
                timeSerie.StartDateTime = importedTimeSerie.StartDateTime;
                timeSerie.EndDateTime = importedTimeSerie.EndDateTime;
                timeSerie.MissVal = importedTimeSerie.MissVal;
                timeSerie.Units = importedTimeSerie.Units;

                // Entries keep their order and date-time; only the Value depends on parameterId.
                for (int i = 0; i < importedTimeSerie.Entries.TimeSerieEntryOutput.Length; i++)
                {
                    var entryOutput = importedTimeSerie.Entries.TimeSerieEntryOutput[i];
                    var newEntry = new TimeSerieEntry()
                    {
                        DateTime = entryOutput.DateTime
                    };

                    if (parameterId == "")
                    {
                        newEntry.Value = entryOutput.Value;
                    }

                    // A missing slip plane or centre gives NaN rather than skipping the entry, so
                    // every derived series has exactly as many entries as its source. For example,
                    // an entry whose plane has centre (12.5, -3.0) yields 12.5 in the centre X
                    // series and -3.0 in the Z series.
                    if(parameterId == TimeSerieParameters.BishopCircleCentreX.ToString()) newEntry.Value = entryOutput.BishopCalculatedSlipPlane?.Center != null ? entryOutput.BishopCalculatedSlipPlane.Center.X : double.NaN;
                    if(parameterId == TimeSerieParameters.BishopCircleCentreZ.ToString()) newEntry.Value = entryOutput.BishopCalculatedSlipPlane?.Center != null ? entryOutput.BishopCalculatedSlipPlane.Center.Z : double.NaN;
                    if(parameterId == TimeSerieParameters.BishopCircleRadius.ToString()) newEntry.Value   = entryOutput.BishopCalculatedSlipPlane?.Radius ?? double.NaN;

                    timeSerie.Entries.Add(newEntry);
                }
            }
        }

        /// <summary>
        /// Builds one CsvExportData per engine result and stores it in a new DesignCalculations
        /// list and, when a matching scenario exists, in that scenario's CalculationResults.
        /// Nothing is done when the project has no dike, because the dike name and soil profiles
        /// are read from it.
        /// </summary>
        private static void CreateDesignResultsFromOutput(Output output, DamProjectData damProjectData)
        {
            if (damProjectData.Dike != null)
            {
                damProjectData.DesignCalculations = new List<CsvExportData>();

                for (int i = 0; i < output.Results.CalculationResults.Length; i++)
                {
                    var designResult = output.Results.CalculationResults[i];
                    // A missing base file name is composed from the three names and written back
                    // into the XML result object itself, so the later piping and stability steps
                    // and any other reader of output see it. Location "L1", profile "P2" and
                    // scenario "1" give "Loc(L1)_Prof(P2)_Scen(1)".
                    if (string.IsNullOrEmpty(designResult.BaseFileName))
                    {
                        designResult.BaseFileName = "Loc(" + designResult.LocationName + ")_Prof(" +
                                                      designResult.ProfileName + ")_Scen(" + designResult.ScenarioName + ")";
                    }
                    // AnalysisType comes from a static property of
                    // DamProjectCalculationSpecification rather than from this project, while the
                    // current specification is read from the project's own instance.
                    var desResult = new CsvExportData(designResult.LocationName, designResult.ScenarioName)
                    {
                        DamProjectCalculationSpecification = damProjectData.DamProjectCalculationSpecification.CurrentSpecification,
                        AnalysisType = DamProjectCalculationSpecification.SelectedAnalysisType,
                        DikeName = damProjectData.Dike.Name,
                        CalculationResult = ConversionHelper.ConvertToCalculationResult(designResult.CalculationResult),
                        BaseFileName = designResult.BaseFileName,
                        CalculationSubDir = designResult.CalculationSubDir,
                        ProfileName = designResult.ProfileName
                    };
                
                    desResult.CalculationResult =
                        ConversionHelper.ConvertToCalculationResult(designResult.CalculationResult);

                    // The lookup is by location name plus LocationScenarioID; a null result means
                    // the result is still exported but not attached to any scenario below.
                    var scenario = GetScenarioByName(damProjectData, designResult.LocationName,
                        designResult.ScenarioName);
                    desResult.Scenario = scenario;

                    // A profile name not found among the dike's 1D soil profiles is kept as
                    // SoilGeometry2DName instead, so this step sets exactly one of SoilProfile and
                    // SoilGeometry2DName.
                    var soilProfileD = GetSoilProfileByName(damProjectData, designResult.ProfileName);
                    if (soilProfileD == null)
                    {
                        desResult.SoilGeometry2DName = designResult.ProfileName;
                    }
                    else
                    {
                        desResult.SoilProfile = soilProfileD;
                    }

                    // The piping and stability parts are independent, and both may be present.
                    // Stability is handled second, so where both set ResultMessage,
                    // RedesignedSurfaceLine2 or the uplift values, the stability values remain.
                    if (designResult.PipingDesignResults != null)
                    {
                        CreateDesignResultsPipingOutput(designResult, desResult);
                    }

                    if (designResult.StabilityDesignResults != null)
                    {
                        CreateDesignResultsStabilityOutput(designResult, desResult);
                    }

                    // ScenarioIndex is the position of this result among all results sharing its
                    // location name, found with IndexOf over a filtered list. For results ordered
                    // A/1, B/1, A/2, the third gets index 1. The scan repeats for each result, so
                    // its cost grows with the square of the result count.
                    var idx = output.Results.CalculationResults.Where(y => y.LocationName == designResult.LocationName).ToList().IndexOf(designResult); // get the INDEX!
                    // LocationScenarioCount reads scenario.Location, so a found scenario is
                    // expected to have its Location set. The scenario's single CalculationResult
                    // is overwritten by each result that refers to it, keeping the last one, while
                    // its CalculationResults list only grows, since it is not cleared here.
                    if (desResult.Scenario != null)
                    {
                        desResult.LocationScenarioCount = scenario.Location.Scenarios.Count;
                        desResult.ScenarioIndex = idx;
                        //set the scenario result too.
                        desResult.Scenario.CalculationResult = desResult.CalculationResult;
                        desResult.Scenario.CalculationResults.Add(desResult);
                    }

                    // And store it also in the damprojectdata.DesignCalculations
                    damProjectData.DesignCalculations.Add(desResult);
                }
            }
        }

        /// <summary>
        /// Copies the piping part of one result. Each optional numeric field is copied only when
        /// its XML Specified flag is set; otherwise the CsvExportData keeps the value it already
        /// had, so an absent factor is not turned into zero.
        /// </summary>
        private static void CreateDesignResultsPipingOutput(DesignResult designResult, CsvExportData desResult)
        {
            desResult.ResultMessage = designResult.PipingDesignResults.ResultMessage;
            // The redesigned line is rebuilt as a SurfaceLine2 with characteristic points instead
            // of keeping the XML object.
            if (designResult.PipingDesignResults.RedesignedSurfaceLine != null)
            {
                desResult.RedesignedSurfaceLine2 = new SurfaceLine2();
                var surfaceLine = ConvertXmlSurfaceLineToSurfaceLine2(designResult.PipingDesignResults.RedesignedSurfaceLine);
                desResult.RedesignedSurfaceLine2 =  surfaceLine;
            }

            if (designResult.PipingDesignResults.UpliftFactorSpecified)
            {
                desResult.UpliftFactor = designResult.PipingDesignResults.UpliftFactor;
            }
            if (designResult.PipingDesignResults.HeaveFactorSpecified)
            {
                desResult.HeaveFactor = designResult.PipingDesignResults.HeaveFactor;
            }

            // The same Specified-flag rule applies to the Bligh, WTI 2017, overall, effective
            // stress, creep and exit point values below.
            if (designResult.PipingDesignResults.BlighFactorSpecified) desResult.BlighPipingFactor = designResult.PipingDesignResults.BlighFactor;
            if (designResult.PipingDesignResults.BlighHcriticalSpecified) desResult.BlighHCritical = designResult.PipingDesignResults.BlighHcritical;
            
            //WTI 2017
            if (designResult.PipingDesignResults.Wti2017BackwardErosionFactorSpecified) desResult.Wti2017BackwardErosionSafetyFactor = designResult.PipingDesignResults.Wti2017BackwardErosionFactor;
            if (designResult.PipingDesignResults.Wti2017BackwardErosionHcriticalSpecified) desResult.Wti2017BackwardErosionHcritical = designResult.PipingDesignResults.Wti2017BackwardErosionHcritical;
            if (designResult.PipingDesignResults.Wti2017BackwardErosionDeltaPhiCSpecified) desResult.Wti2017BackwardErosionDeltaPhiC = designResult.PipingDesignResults.Wti2017BackwardErosionDeltaPhiC;
            if (designResult.PipingDesignResults.Wti2017BackwardErosionDeltaPhiReducedSpecified) desResult.Wti2017BackwardErosionDeltaPhiReduced = designResult.PipingDesignResults.Wti2017BackwardErosionDeltaPhiReduced;

            if (designResult.PipingDesignResults.Wti2017UpliftFactorSpecified) desResult.Wti2017UpliftSafetyFactor = designResult.PipingDesignResults.Wti2017UpliftFactor;
            if (designResult.PipingDesignResults.Wti2017UpliftHcriticalSpecified) desResult.Wti2017UpliftHcritical = designResult.PipingDesignResults.Wti2017UpliftHcritical;
            if (designResult.PipingDesignResults.Wti2017DeltaPhiCuSpecified) desResult.Wti2017UpliftDeltaPhiC = designResult.PipingDesignResults.Wti2017DeltaPhiCu;

            if (designResult.PipingDesignResults.Wti2017HeaveFactorSpecified) desResult.Wti2017HeaveSafetyFactor = designResult.PipingDesignResults.Wti2017HeaveFactor;
            if (designResult.PipingDesignResults.Wti2017HeaveHcriticalSpecified) desResult.Wti2017HeaveHcritical = designResult.PipingDesignResults.Wti2017HeaveHcritical;

            if (designResult.PipingDesignResults.Wti2017GradientSpecified) desResult.Wti2017Gradient = designResult.PipingDesignResults.Wti2017Gradient;

            // Overall
            if (designResult.PipingDesignResults.Wti2017FactorOverallSpecified) desResult.Wti2017SafetyFactorOverall = designResult.PipingDesignResults.Wti2017FactorOverall;
            if (designResult.PipingDesignResults.Wti2017HcriticalOverallSpecified) desResult.Wti2017HcriticalOverall = designResult.PipingDesignResults.Wti2017HcriticalOverall;

            // Sellmeijer Revised
            if (designResult.PipingDesignResults.Wti2017EffectiveStressSpecified) desResult.Wti2017EffectiveStress = designResult.PipingDesignResults.Wti2017EffectiveStress;

            // Sellmeijer Revised
            if (designResult.PipingDesignResults.Wti2017CCreepSpecified) desResult.Wti2017CCreep = designResult.PipingDesignResults.Wti2017CCreep;

            // The exit point is stored as the local X coordinate of the piping exit.
            if (designResult.PipingDesignResults.ExitPointXSpecified) desResult.LocalPipingExitPointX = designResult.PipingDesignResults.ExitPointX;

            // Uplift values are copied only when uplift occurred. When it did not, or the
            // situation is absent, the six PL3 and PL4 values are cleared so that no stale values
            // remain, while IsUplift keeps whatever it was last given.
            if (designResult.PipingDesignResults.UpliftSituation != null) 
            {
                var upliftSituation = designResult.PipingDesignResults.UpliftSituation;
                desResult.IsUplift = upliftSituation.IsUplift;
                if (desResult.IsUplift.Value)
                {
                    desResult.IsUplift = upliftSituation.IsUplift;
                    desResult.Pl3MinUplift = upliftSituation.Pl3MinUplift;
                    desResult.Pl3HeadAdjusted = upliftSituation.Pl3HeadAdjusted;
                    desResult.Pl3LocalLocationXMinUplift = upliftSituation.Pl3LocationXMinUplift;
                    desResult.Pl4MinUplift = upliftSituation.Pl4MinUplift;
                    desResult.Pl4HeadAdjusted = upliftSituation.Pl4HeadAdjusted;
                    desResult.Pl4LocalLocationXMinUplift = upliftSituation.Pl4LocationXMinUplift;
                }
                else
                {
                    ResetUpliftValues(desResult);
                }
            }
            else
            {
                ResetUpliftValues(desResult);
            }
            // A result without a subdirectory gets one under "Piping", named after the piping
            // model and joined with the platform path separator.
            if (string.IsNullOrEmpty(desResult.CalculationSubDir))
            {
                desResult.CalculationSubDir = Path.Combine("Piping", desResult.PipingModel.ToString());
            }
            // Uses the same pattern as CreateDesignResultsFromOutput, so names built in either
            // place match.
            if (string.IsNullOrEmpty(desResult.BaseFileName))
            {
                desResult.BaseFileName = "Loc(" + designResult.LocationName + ")_Prof(" +
                                             designResult.ProfileName + ")_Scen(" + designResult.ScenarioName + ")";
            }
            // Runs last so that it sees the final CalculationSubDir and BaseFileName;
            // PipingResultFile is read at the time of the call.
            desResult.CreateResultsFileForSurfaceLineAndProfile(desResult.PipingResultFile);
        }

        /// <summary>
        /// Returns the first scenario whose location name and LocationScenarioID both match
        /// exactly, or null. Locations are walked over a list copy of damProjectData.Locations, and
        /// if several locations share a name, each is searched in turn.
        /// </summary>
        private static Scenario GetScenarioByName(DamProjectData damProjectData, string locationName, string scenarioName)
        {
            foreach (var location in damProjectData.Locations.ToList())
            {
                if (location.Name == locationName)
                {
                    foreach (var scen in location.Scenarios)
                    {
                        if (scen.LocationScenarioID == scenarioName)
                        {
                            return scen;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// A linear search for the first 1D profile in the dike with an exactly equal name; returns
        /// null when none matches. The caller has already checked that Dike is not null.
        /// </summary>
        private static SoilProfile1D GetSoilProfileByName(DamProjectData damProjectData, string profileName)
        {
            SoilProfile1D profile = null;
            foreach (var soilProfileD in damProjectData.Dike.SoilProfiles)
            {
                if (soilProfileD.Name == profileName)
                {
                    profile = soilProfileD;
                    break;
                }
            }
            return profile;
        }

        /// <summary>
        /// Creates a new SurfaceLine2 holding the XML line's name, ties its characteristic point
        /// set to the current Geometry, then fills in the points.
        /// </summary>
        private static SurfaceLine2 ConvertXmlSurfaceLineToSurfaceLine2(SurfaceLine inputSurfaceLine)
        {
            var surfaceLine = new SurfaceLine2
            {
                Name = inputSurfaceLine.Name
            };
            surfaceLine.CharacteristicPoints.Geometry = surfaceLine.Geometry;
            AddPointsToSurfaceLine(inputSurfaceLine, surfaceLine);
            return surfaceLine;
        }

        /// <summary>
        /// Gives the line a new point string and adds each XML point, in order, as a characteristic
        /// point of its converted type. Points lie in the X-Z plane, so Y is always 0; a point at X
        /// 10 and Z 2.5 becomes (10, 0, 2.5).
        /// </summary>
        private static void AddPointsToSurfaceLine(SurfaceLine inputSurfaceLine, SurfaceLine2 surfaceLine)
        {
            surfaceLine.Geometry = new LocalizedGeometryPointString();
            for (int i = 0; i < inputSurfaceLine.Points.Length; i++)
            {
                var surfaceLinePoint = inputSurfaceLine.Points[i];
                var point = new GeometryPoint()
                {
                    X = surfaceLinePoint.X,
                    Y = 0.0,
                    Z = surfaceLinePoint.Z
                };
                surfaceLine.AddCharacteristicPoint(point, ConversionHelper.ConvertToDamPointType(surfaceLinePoint.PointType));
            }  
        }

        /// <summary>
        /// Copies the stability part of one result, then checks the file naming fields and writes a
        /// results file for successful runs. Optional values again follow their Specified flags.
        /// </summary>
        private static void CreateDesignResultsStabilityOutput(DesignResult designResult, CsvExportData desResult)
        {
            desResult.ResultMessage = designResult.StabilityDesignResults.ResultMessage;
            if (designResult.StabilityDesignResults.RedesignedSurfaceLine != null)
            {
                var surfaceLine = ConvertXmlSurfaceLineToSurfaceLine2(designResult.StabilityDesignResults.RedesignedSurfaceLine);
                desResult.RedesignedSurfaceLine2 = surfaceLine;
            }

            if (designResult.StabilityDesignResults.SafetyFactorSpecified)
            {
                desResult.StabilitySafetyFactor = designResult.StabilityDesignResults.SafetyFactor;
            }

            if (designResult.StabilityDesignResults.NumberOfIterationsSpecified)
            {
                desResult.NumberOfIterations =
                    designResult.StabilityDesignResults.NumberOfIterations;
            }

            if (designResult.StabilityDesignResults.StabilityModelTypeSpecified)
            {
                desResult.StabilityModel =
                    ConversionHelper.ConvertToStabilityModelType(designResult.StabilityDesignResults.StabilityModelType);
            }

            // With an uplift situation the values are copied by
            // CreateDesignUpliftSituationResults; without one the PL3 and PL4 values are cleared,
            // as in the piping part.
            if (designResult.StabilityDesignResults.UpliftSituation != null)
            {
               CreateDesignUpliftSituationResults(designResult, desResult);
            }
            else
            {
                ResetUpliftValues(desResult);
            }

            if (designResult.StabilityDesignResults.SlipCircleDefinition != null)
            {
                CreateSlipPlaneDefinitionResults(designResult, desResult);
            }

            // A missing subdirectory is accepted only for runs that failed or had invalid input,
            // because no file is written for them below; a missing base name is never accepted.
            // Either exception keeps this result out of DesignCalculations and out of the
            // scenario, because it is thrown before those additions.
            if(string.IsNullOrEmpty(desResult.CalculationSubDir) && desResult.CalculationResult != CalculationResult.InvalidInputData && desResult.CalculationResult != CalculationResult.RunFailed) throw new FillDamUiFromXmlOutputException("CalculationSubDir is null or empty.");
            if(string.IsNullOrEmpty(desResult.BaseFileName)) throw new FillDamUiFromXmlOutputException("BaseFileName is null or empty.");

            // If succesfull, create csv file with stability results.
            if (desResult.CalculationResult != CalculationResult.InvalidInputData && desResult.CalculationResult != CalculationResult.RunFailed && designResult.StabilityDesignResults.StabilityModelType != DesignResultStabilityDesignResultsStabilityModelType.BishopUpliftVan )
            {
                desResult.CreateResultsFileForSurfaceLineAndProfile(desResult.GetDesignResultFile());
            }
        }

        /// <summary>
        /// Fills centre points and radii from the slip circle: Bishop gives one active circle,
        /// UpliftVan gives an active and a passive circle. For BishopUpliftVan, the runtime type of
        /// SlipCircleDefinition decides which applies. For plain Bishop and UpliftVan, the
        /// definition must be of the matching type, since it is cast directly and any other type
        /// makes the cast throw.
        /// </summary>
        private static void CreateSlipPlaneDefinitionResults(DesignResult designResult, CsvExportData desResult)
        {
            // Bishop
            var bishop = designResult.StabilityDesignResults.StabilityModelType == DesignResultStabilityDesignResultsStabilityModelType.Bishop;

            // DualBishop
            var dualBishop = designResult.StabilityDesignResults.StabilityModelType == DesignResultStabilityDesignResultsStabilityModelType.UpliftVan;

            // For the combined model, a definition of neither type leaves both flags false, so no
            // centre values are set.
            if (designResult.StabilityDesignResults.StabilityModelType == DesignResultStabilityDesignResultsStabilityModelType.BishopUpliftVan)
            {
                bishop = designResult.StabilityDesignResults.SlipCircleDefinition is SlidingCircleMinimumSafetyCurveType;
                dualBishop = designResult.StabilityDesignResults.SlipCircleDefinition is DualSlidingCircleMinimumSafetyCurveType;
            }

            // Bishop
            if (bishop)
            {
                var minimumSafetyCurveType = (SlidingCircleMinimumSafetyCurveType)designResult.StabilityDesignResults.SlipCircleDefinition;
                // Without a centre, none of the active values are touched, the radius included.
                if (minimumSafetyCurveType.Center != null)
                {
                    desResult.ActiveCenterPointX = minimumSafetyCurveType.Center.X;
                    desResult.ActiveCenterPointZ = minimumSafetyCurveType.Center.Z;
                    desResult.ActiveCenterPointRadius = minimumSafetyCurveType.Radius;
                }
            }

            // DualBishop model
            if (dualBishop)
            {
                // The active and passive circles are checked separately, so one can be filled
                // while the other keeps its previous values.
                var minimumSafetyCurveType = (DualSlidingCircleMinimumSafetyCurveType)designResult.StabilityDesignResults.SlipCircleDefinition;
                if (minimumSafetyCurveType.ActiveCircleCenter != null)
                {
                    desResult.ActiveCenterPointX = minimumSafetyCurveType.ActiveCircleCenter.X;
                    desResult.ActiveCenterPointZ = minimumSafetyCurveType.ActiveCircleCenter.Z;
                    desResult.ActiveCenterPointRadius = minimumSafetyCurveType.ActiveCircleRadius;
                }
                if (minimumSafetyCurveType.PassiveCircleCenter != null)
                {
                    desResult.PassiveCenterPointX = minimumSafetyCurveType.PassiveCircleCenter.X;
                    desResult.PassiveCenterPointZ = minimumSafetyCurveType.PassiveCircleCenter.Z;
                    desResult.PassiveCenterPointRadius = minimumSafetyCurveType.PassiveCircleRadius;
                }
            }

            // ask for whether or not to display slices
            if ((designResult.StabilityDesignResults.StabilityModelType == DesignResultStabilityDesignResultsStabilityModelType.Bishop || 
                 designResult.StabilityDesignResults.StabilityModelType == DesignResultStabilityDesignResultsStabilityModelType.UpliftVan ||
                 designResult.StabilityDesignResults.StabilityModelType == DesignResultStabilityDesignResultsStabilityModelType.BishopUpliftVan) && 
                designResult.StabilityDesignResults.SlipCircleDefinition.Slices != null)
            {
                // Slices are copied only for the three circle-based models and only when the
                // definition carries them. The list is replaced, not appended to, and each slice's
                // four corners become Point2D values built from their X and Z coordinates.
                desResult.ResultSlices = new List<StabilityResultSlice>();
                foreach (var slice in designResult.StabilityDesignResults.SlipCircleDefinition.Slices)
                {
                    var stabilityResultSlice = new StabilityResultSlice
                    {
                        TopLeftPoint = new Point2D(slice.TopLeftPoint.X, slice.TopLeftPoint.Z),
                        TopRightPoint = new Point2D(slice.TopRightPoint.X, slice.TopRightPoint.Z),
                        BottomLeftPoint = new Point2D(slice.BottomLeftPoint.X, slice.BottomLeftPoint.Z),
                        BottomRightPoint = new Point2D(slice.BottomRightPoint.X, slice.BottomRightPoint.Z),
                    };

                    desResult.ResultSlices.Add(stabilityResultSlice);
                }
            }
        }

        /// <summary>
        /// Sets IsUplift from the stability uplift situation. When it is true, the PL3 and PL4
        /// minimum uplift, adjusted head and X location are copied; when it is false, the same six
        /// values are cleared.
        /// </summary>
        private static void CreateDesignUpliftSituationResults(DesignResult designResult, CsvExportData desResult)
        {
            var upliftSituation = designResult.StabilityDesignResults.UpliftSituation;
            desResult.IsUplift = upliftSituation.IsUplift;
            if (desResult.IsUplift.Value)
            {
                desResult.Pl3MinUplift = upliftSituation.Pl3MinUplift;
                desResult.Pl3HeadAdjusted = upliftSituation.Pl3HeadAdjusted;
                desResult.Pl3LocalLocationXMinUplift =
                    upliftSituation.Pl3LocationXMinUplift;
                desResult.Pl4MinUplift =
                    upliftSituation.Pl4MinUplift;
                desResult.Pl4HeadAdjusted = upliftSituation.Pl4HeadAdjusted;
                desResult.Pl4LocalLocationXMinUplift =
                    upliftSituation.Pl4LocationXMinUplift;
            }
            else
            {
                ResetUpliftValues(desResult);
            }
        }

        /// <summary>
        /// Clears the six nullable PL3 and PL4 values to null. IsUplift is not changed, so callers
        /// set or leave it themselves.
        /// </summary>
        private static void ResetUpliftValues(CsvExportData desResult)
        {
            desResult.Pl3MinUplift = null;
            desResult.Pl3HeadAdjusted = null;
            desResult.Pl3LocalLocationXMinUplift = null;
            desResult.Pl4MinUplift = null;
            desResult.Pl4HeadAdjusted = null;
            desResult.Pl4LocalLocationXMinUplift = null;
        }

    }
}
