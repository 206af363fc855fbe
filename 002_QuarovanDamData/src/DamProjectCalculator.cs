/*
 * Runs a set of dike scenarios through the failure-mechanism calculators and gathers the rows they
 * produce for CSV export. Calculate first points each dike at its scenario's location and checks
 * that at least one specification exists. It then runs RunScenario for the scenarios in parallel;
 * each run works on an XML-cloned copy of its location with the scenario's PL-line overrides
 * applied, and puts the original location back at the end. Unless an advanced kernel is chosen,
 * each soil profile first gets an uplift check built from newly created PL lines, and a failing
 * check stops that scenario. Because every calculation run clears the scenario's rows and errors,
 * rows are saved between runs and merged back afterwards. When all scenarios are done, Bishop and
 * UpliftVan rows for the same location, scenario and profile are paired, and the normative row of
 * each pair goes into an extra result list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Runtime.CompilerServices;

using Quarovan.Geotechnics;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;

using Quarovan.MStab;
using Quarovan.Standard;

using SoilGeometryProbability = Quarovan.Dam.Data.SoilGeometryProbability;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// Holds the project data given at construction and the executable paths and directories that
    /// each scenario run passes on to DamFailureMechanismeCalculator.
    /// </summary>
    public class DamProjectCalculator
    {
        /// <summary>
        /// Project used for validation, dike lookup, specifications and the final
        /// UpdateCalculations call; Calculate's own damProjectData parameter is used only to update
        /// dike locations.
        /// </summary>
        private readonly DamProjectData damProjectData;

        /// <summary>
        /// Shared by all parallel scenario runs of this instance, so only one location clone is
        /// serialized and deserialized at a time.
        /// </summary>
        private readonly object lockObject = new object();

        public DamProjectCalculator(DamProjectData damProjectData)
        {
            this.damProjectData = damProjectData;
        }

        /// <summary>
        /// Root folder for 2D soil geometry files; it is combined with the geometry map and file
        /// name, and Path.Combine throws ArgumentNullException when it is null while a profile has
        /// a 2D geometry name.
        /// </summary>
        public string ProjectDataDirectory { get; set; }

        /// <summary>
        /// Handed to Parallel.Run in Calculate for progress reporting over the scenario list.
        /// </summary>
        public Quarovan.Standard.ProgressDelegate Progress { get; set; }

        /// <summary>
        /// Upper bound on scenarios run at once, passed to Parallel.Run; defaults to 255.
        /// </summary>
        private int maxCalculationCores = 255;

        #region Public Properties

        /// <summary>
        /// Passed to every DamFailureMechanismeCalculator created in
        /// CalculateOneCalculationTypeForScenario.
        /// </summary>
        private string calculationBaseDirectory = "";
        public string CalculationBaseDirectory
        {
            get { return calculationBaseDirectory; }
            set { calculationBaseDirectory = value; }
        }

        /// <summary>
        /// Checked by ValidateSpecification when the program type is MStab and passed to every
        /// failure-mechanism calculator.
        /// </summary>
        private string mStabProgramPath = "";

        public string MStabProgramPath
        {
            get { return mStabProgramPath; }
            set { mStabProgramPath = value; }
        }

        /// <summary>
        /// Checked by ValidateSpecification when the program type is SlopeW and passed to every
        /// failure-mechanism calculator.
        /// </summary>
        private string slopeWProgramPath = "";

        public string SlopeWProgramPath
        {
            get { return slopeWProgramPath; }
            set { slopeWProgramPath = value; }
        }

        public int MaxCalculationCores
        {
            get { return maxCalculationCores; }
            set { maxCalculationCores = value; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Throws ArgumentException when the project holds no calculation specifications;
        /// RunScenario relies on this so that First() on the list finds an element.
        /// </summary>
        public void ValidateGeneral()
        {
            ThrowHelper.ThrowWhenConditionIsTrue<ArgumentException>("No actual calculation specified.", () => damProjectData.DamProjectCalculationSpecification.DamCalculationSpecifications.Count == 0);
        }

        /// <summary>
        /// Checks the executable for the selected program type; any other program type passes
        /// without a check. Within a scenario run a missing file throws, and that run's catch
        /// records it as a scenario error instead of ending Calculate.
        /// </summary>
        public void ValidateSpecification()
        {
            if (damProjectData.ProgramType == ProgramType.MStab)
            {
                ThrowHelper.ThrowIfFileNotExist(MStabProgramPath, StringResourceNames.MStabExecutableFileNameNotFound);
            }
            if (damProjectData.ProgramType == ProgramType.SlopeW)
            {
                ThrowHelper.ThrowIfFileNotExist(SlopeWProgramPath, StringResourceNames.SlopeWExecutableFileNameNotFound);
            }
        }


        /// <summary>
        /// Performs a calculation based on the specified parameters.
        /// </summary>
        public List<List<CsvExportData>> Calculate(DamProjectData damProjectData, IList<Scenario> scenarios)
        {
            // Each scenario's location is handed to the first dike whose locations contain it;
            // scenarios whose location is in no dike are left as they are.
            foreach (var scenario in scenarios)
            {
                foreach (var dike in damProjectData.WaterBoard.Dikes)
                {
                    if (dike.Locations.Contains(scenario.Location))
                    {
                        dike.UpdateLocation(scenario.Location);
                        break;
                    }
                }
            }
            // Runs after the location updates and before any scenario starts; its exception is not
            // caught here, so it leaves Calculate.
            ValidateGeneral();
        
            // RunScenario is started for each scenario, up to MaxCalculationCores at a time. Each
            // run writes only to its own scenario, apart from the shared project data.
            Quarovan.Standard.Parallel.Run((System.Collections.IList)scenarios, RunScenario, Progress, MaxCalculationCores);

            // One list per scenario, in the order of the scenarios argument;
            // PostprocessForStabilityUpliftVanBishop may append one more list at the end.
            var results = scenarios.Select(scenario => scenario.CalculationResults).ToList();

            PostprocessForStabilityUpliftVanBishop(ref results); // after everything is calulated (incl. advanced PL lines), search and adjust outcomes for BishopUpliftVan

            this.damProjectData.UpdateCalculations();

            return results;
        }

        /// <summary>
        /// Returns the uplift factor at the point of the surface line where
        /// UpliftLocationDeterminator finds the lowest factor, using the location's soils,
        /// embankment material and 2D origin. Returns null when no such point is found.
        /// </summary>
        public double? GetLowestUpliftFactor(SurfaceLine2 surfaceLine, SoilProfile1D soilProfile, string soilGeometry2DName, PLLines plLines, Location location)
        {
            UpliftLocationDeterminator upliftLocationDeterminator = new UpliftLocationDeterminator
            {
                SurfaceLine = surfaceLine,
                SoilProfile = soilProfile,
                SoilGeometry2DName = soilGeometry2DName,
                SoilBaseDB = location.SoilbaseDB,
                SoilList = location.SoilList,
                DikeEmbankmentMaterial = location.GetDikeEmbankmentSoil(),
                PLLines = plLines,
                XSoilGeometry2DOrigin = location.XSoilGeometry2DOrigin
            };
            // A null result means no uplift location was determined, and the caller then treats
            // the profile as having no uplift.
            UpliftLocationAndResult upliftLocationAndResut = upliftLocationDeterminator.GetLocationAtWithLowestUpliftFactor();
            if (upliftLocationAndResut != null) return upliftLocationAndResut.UpliftFactor;
            else return null;
        }


        #endregion

        #region Private methods

        /// <summary>
        /// True for an inside-stability specification whose model, cast to MStabModelType, is
        /// BishopUpliftVan; such a specification is run as two separate calculations.
        /// </summary>
        private bool IsStabilityBishopLiftVanCalculation(DamFailureMechanismeCalculationSpecification calculationSpecification)
        {
            return calculationSpecification.FailureMechanismSystemType == FailureMechanismSystemType.StabilityInside
                   && ((MStabModelType)calculationSpecification.CalculationModel == MStabModelType.BishopUpliftVan);
        }

        /// <summary>
        /// Takes object because Parallel.Run hands each item of the untyped scenario list to this
        /// method.
        /// </summary>
        private void RunScenario(object scenarioTask)
        {
            var scenario = (Scenario)scenarioTask;

            var scenarioName = scenario.Location.Name;

            Standard.EventPublisher.DataEventPublisher.InvokeWithoutPublishingEvents(() =>
            {
                // Holds the scenario's original location so that the finally block can put it back
                // after the clone has been used; it stays null if reading the location throws.
                Location location = null;
                try
                {
                    location = scenario.Location;

                    // Rows and errors from an earlier Calculate call are dropped before this run
                    // adds its own.
                    scenario.ClearResults();
                    scenario.ClearErrors();

                    // From here on scenario.Location is a private copy, so the overrides below and
                    // the calculations change neither the shared location object nor other
                    // scenarios using it.
                    CloneLocationOnScenario(scenario);

                    // Each scenario value overrides the cloned location only when set; a null
                    // value keeps the location's own value.
                    if (scenario.PlLineOffsetBelowDikeToeAtPolder != null)
                    {
                        scenario.Location.PlLineOffsetBelowDikeToeAtPolder = scenario.PlLineOffsetBelowDikeToeAtPolder;
                    }
                    if (scenario.PlLineOffsetBelowDikeTopAtPolder != null)
                    {
                        scenario.Location.PlLineOffsetBelowDikeTopAtPolder = scenario.PlLineOffsetBelowDikeTopAtPolder;
                    }
                    if (scenario.PlLineOffsetBelowDikeTopAtRiver != null)
                    {
                        scenario.Location.PlLineOffsetBelowDikeTopAtRiver = scenario.PlLineOffsetBelowDikeTopAtRiver;
                    }
                    if (scenario.PlLineOffsetBelowShoulderBaseInside != null)
                    {
                        scenario.Location.PlLineOffsetBelowShoulderBaseInside = scenario.PlLineOffsetBelowShoulderBaseInside;
                    }
                    if (scenario.PlLineOffsetBelowDikeCrestMiddle != null)
                    {
                        scenario.Location.PlLineOffsetBelowDikeCrestMiddle = scenario.PlLineOffsetBelowDikeCrestMiddle;
                    }
                    if (scenario.PlLineOffsetFactorBelowShoulderCrest != null)
                    {
                        scenario.Location.PlLineOffsetFactorBelowShoulderCrest = scenario.PlLineOffsetFactorBelowShoulderCrest;
                    }
                    if (scenario.UsePlLineOffsetBelowDikeCrestMiddle != null)
                    {
                        scenario.Location.UsePlLineOffsetBelowDikeCrestMiddle = scenario.UsePlLineOffsetBelowDikeCrestMiddle;
                    }
                    if (scenario.UsePlLineOffsetFactorBelowShoulderCrest != null)
                    {
                        scenario.Location.UsePlLineOffsetFactorBelowShoulderCrest = scenario.UsePlLineOffsetFactorBelowShoulderCrest;
                    }

                    if (scenario.HeadPl3 != null)
                    {
                        scenario.Location.HeadPl3 = scenario.HeadPl3;
                    }

                    if (scenario.HeadPl4 != null)
                    {
                        scenario.Location.HeadPl4 = scenario.HeadPl4;
                    }

                    // The kernel type of the first specification decides for all specifications
                    // whether the uplift check below is done; DamClassic is used when that first
                    // entry is null.
                    var stabilityKernelType = StabilityKernelType.DamClassic;
                    var dps = damProjectData.DamProjectCalculationSpecification;
                    DamFailureMechanismeCalculationSpecification firstSpecification = dps.DamCalculationSpecifications.First();
                    if (firstSpecification != null)
                    {
                    	stabilityKernelType = firstSpecification.StabilityKernelType;
                    }
                    
                    // For the classic kernel this stores an uplift situation per soil profile on
                    // the scenario and returns false if any profile failed. In that case no
                    // specification is calculated, and the error rows it added stay in the
                    // scenario's results.
                    var calculateStabilityUplift = DetermineStabilityUpliftForScenarios(scenario, stabilityKernelType);

                    if (calculateStabilityUplift)
                    {
                        // Collects the rows of all specifications, since each calculation clears
                        // scenario.CalculationResults before writing its own rows.
                        var totalResults = new List<CsvExportData>();

                        foreach (var damFailureMechanismeCalculationSpecification in dps.DamCalculationSpecifications)
                        {
                            var probabilisticType = dps.SelectedProbabilisticType;
                            var analysisType = DamProjectCalculationSpecification.SelectedAnalysisType;
                            // Validated per specification and per scenario, so a missing
                            // executable is recorded as this scenario's error instead of stopping
                            // the whole calculation.
                            ValidateSpecification();
                            try
                            {
                                if (IsStabilityBishopLiftVanCalculation(damFailureMechanismeCalculationSpecification))
                                {
                                    CalculateStabilityBishopUpliftvanForScenario(scenario, damFailureMechanismeCalculationSpecification, probabilisticType, analysisType);
                                }
                                else
                                {
                                    CalculateOneCalculationTypeForScenario(scenario, damFailureMechanismeCalculationSpecification, probabilisticType, analysisType);
                                }
                            }
                            catch
                            {
                                // The rows of the specifications calculated before are put back
                                // ahead of this one's error rows before the scenario is stopped
                                // (those of the last one are still there when it threw before
                                // clearing them).
                                scenario.CalculationResults.InsertRange(0, totalResults.Where(row => !scenario.CalculationResults.Contains(row)).ToList());
                                throw;
                            }
                            // Saved right after each specification, before the next one clears the
                            // scenario's rows.
                            totalResults.AddRange(scenario.CalculationResults);
                        }
                        // Replaces the rows of the last specification with the merged rows of all
                        // specifications, in specification order.
                        scenario.CalculationResults.Clear();
                        scenario.CalculationResults.AddRange(totalResults);
                    }
                }
                catch (Exception ex)
                {
                    // Any failure in this scenario ends up here as a message, so one scenario's
                    // failure never stops Parallel.Run or the other scenarios.
                    scenario.Errors.Add(ex.Message);
                }
                finally
                {
                    // Puts the original location object back in place of the clone, also after a
                    // failure.
                    if (location != null)
                    {
                        scenario.Location = location;
                    }
                }
            });
        }

        /// <summary>
        /// Makes a deep copy of the scenario's location by serializing it to an XML string and
        /// reading it back, then sets that copy on the scenario.
        /// </summary>
        private void CloneLocationOnScenario(Scenario scenario)
        {
            lock (lockObject)
            {
                var serializer = new Standard.IO.Xml.XmlSerializer();
                var text = serializer.SerializeToString(scenario.Location);
                var deserializer = new Standard.IO.Xml.XmlDeserializer();
                var location = deserializer.XmlDeserializeFromString<Location>(text);
                scenario.Location = location;
            }
        }

        /// <summary>
        /// Runs a combined specification as a Bishop calculation followed by an UpliftVan
        /// calculation, each on its own copy of the specification made with Assign, and leaves the
        /// rows of both on the scenario, Bishop rows first.
        /// </summary>
        private void CalculateStabilityBishopUpliftvanForScenario(Scenario scenario, DamFailureMechanismeCalculationSpecification calculationSpecification, ProbabilisticType probabilisticType, AnalysisType analysisType)
        {
            DamFailureMechanismeCalculationSpecification bishopCalculationSpecification = new DamFailureMechanismeCalculationSpecification();
            bishopCalculationSpecification.Assign(calculationSpecification);
            bishopCalculationSpecification.CalculationModel = MStabModelType.Bishop;

            DamFailureMechanismeCalculationSpecification upliftvanCalculationSpecification = new DamFailureMechanismeCalculationSpecification();
            upliftvanCalculationSpecification.Assign(calculationSpecification);
            upliftvanCalculationSpecification.CalculationModel = MStabModelType.UpliftVan;
            // Only the UpliftVan copy gets the uplift check flag; the Bishop copy keeps the
            // setting of the combined specification.
            upliftvanCalculationSpecification.FailureMechanismeParamatersMStab.IsStabilityCheckOnUplift = true;

            // An exception from the Bishop run propagates at once, and the UpliftVan run is then
            // skipped.
            CalculateOneCalculationTypeForScenario(scenario, bishopCalculationSpecification, probabilisticType, analysisType);

            // The Bishop rows are saved here because the UpliftVan run clears
            // scenario.CalculationResults first.
            var totalResults = new List<CsvExportData>();
            totalResults.AddRange(scenario.CalculationResults);
            try
            {
                CalculateOneCalculationTypeForScenario(scenario, upliftvanCalculationSpecification, probabilisticType, analysisType);
            }
            catch
            {
                // The Bishop rows are kept ahead of the UpliftVan error rows.
                scenario.CalculationResults.InsertRange(0, totalResults);
                throw;
            }
            // Bishop rows followed by UpliftVan rows; RunScenario then saves this merged list as
            // the rows of the combined specification.
            totalResults.AddRange(scenario.CalculationResults);
            scenario.CalculationResults.Clear();
            scenario.CalculationResults.AddRange(totalResults);
        }

        /// <summary>
        /// Calculates one specification for the scenario and turns the outcome into CSV rows on
        /// scenario.CalculationResults, logging errors through LogManager. On failure it writes
        /// error rows for the matching profiles, marks the scenario RunFailed and rethrows.
        /// </summary>
        private void CalculateOneCalculationTypeForScenario(Scenario scenario, DamFailureMechanismeCalculationSpecification damFailureMechanismeCalculationSpecification, ProbabilisticType probabilisticType, AnalysisType analysisType)
        {
            // Only a single dike is accepted; with no dikes at all, the Dikes[0] lookup below
            // throws instead.
            if (damProjectData.WaterBoard.Dikes.Count > 1)
            {
                throw new Exception("Not possible to calculate with more than one dike");
            }

            Dike dike = damProjectData.WaterBoard.Dikes[0];

            DamProjectCalculatorCsvExportDataBuilder csvExportDataBuilder = new DamProjectCalculatorCsvExportDataBuilder(dike, scenario, damFailureMechanismeCalculationSpecification, analysisType, probabilisticType);

            // Callers must copy any rows they want to keep before calling, since this wipes the
            // scenario's rows and errors.
            scenario.ClearResults();
            scenario.ClearErrors();

            // A new calculator for each specification and scenario, so no calculator state is
            // shared between parallel runs.
            var calculator = new DamFailureMechanismeCalculator(damProjectData.ProgramType, damFailureMechanismeCalculationSpecification, MStabProgramPath, SlopeWProgramPath, dike.MapForSoilGeometries2D, probabilisticType);

            calculator.CalculationBaseDirectory = CalculationBaseDirectory;
            if (analysisType == AnalysisType.AdaptNWO)
            {
                // Design with non-water-retaining objects always uses the first object of the
                // dike.
                calculator.NonWaterRetainingObject = dike.NonWaterRetainingObjects[0];
            }
            
            if (damFailureMechanismeCalculationSpecification.FailureMechanismSystemType == FailureMechanismSystemType.StabilityInside
            	|| damFailureMechanismeCalculationSpecification.FailureMechanismSystemType == FailureMechanismSystemType.StabilityOutside)
            {
            	// Per thread: each scenario running in parallel keeps its own model subdirectory.
            	StabilityCalculator.ModelSubDirectory = damFailureMechanismeCalculationSpecification.FailureMechanismeParamatersMStab.MStabParameters.Model.ToString();
            }

            try
            {
                // perform the calculation
                calculator.Calculate(analysisType, scenario);

                // log the results
                foreach (var error in scenario.Errors)
                {
                    var logMessage = new Standard.Logging.LogMessage(Standard.Logging.LogMessageType.Error, null, error);
                    calculator.ErrorMessages.Add(logMessage);
                }

                // Scenario errors were added to the calculator's messages just above, so this one
                // loop sends both to the shared log.
                foreach (var message in calculator.ErrorMessages)
                {
                    Standard.Logging.LogManager.Messages.Add(message);
                }

                // translate calculation results into csv export data
                var i = 0;
                // In AdaptNWO mode the NWO rows for all profiles are written during the first
                // profile only; this flag turns that off afterwards.
                var calculateAllResults = true;
                // Limits the rows to the soil profiles that apply to this specification's failure
                // mechanism.
                var selectedSoilProfileProbabilities = DamFailureMechanismeCalculator.SelectProbabilitiesForFailureMechanism(
                                                                                      damFailureMechanismeCalculationSpecification.FailureMechanismSystemType, 
                                                                                      scenario.Location.Segment.SoilProfileProbabilities
                                                                                      );
                foreach (var selectedSoilProfileProbability in selectedSoilProfileProbabilities)
                {
                    // Rows are numbered through i, giving texts such as "1 - message"; in AdaptNWO
                    // mode an NWO row adds the NWO id, start x and calculation name.
                    if (analysisType == AnalysisType.AdaptNWO)
                    {
                        if (calculateAllResults)
                        {
                            // Each NWO result gets a row built with its own profile and its
                            // position in NwoResults, whatever profile the outer loop is on.
                            foreach (var nwoResult in scenario.NwoResults)
                            {
                                var message = scenario.GetResultMessage(nwoResult.SoilProfileProbability.SoilProfile, nwoResult.SoilProfileProbability.SoilGeometry2DName);
                                csvExportDataBuilder.Append("\"", (++i), " - ", message, " - ", nwoResult.NwoId, " - ", nwoResult.LocationXrdStart, " - ", nwoResult.MStabResults.CalculationName, "\"");
                                scenario.CalculationResults.Add(csvExportDataBuilder.Build(nwoResult.SoilProfileProbability, scenario.NwoResults.IndexOf(nwoResult)));
                                scenario.CalculationResult = CalculationResult.NoRun;
                            }
                            // Error rows are built with the first selected profile and the
                            // DamClassic kernel.
                            foreach (var error in scenario.Errors)
                            {
                                csvExportDataBuilder.Append(error);
                                scenario.CalculationResults.Add(csvExportDataBuilder.Build(selectedSoilProfileProbability, StabilityKernelType.DamClassic));
                                scenario.CalculationResult = CalculationResult.NoRun;
                            }
                            calculateAllResults = false;
                        }
                        else
                        {
                            // After the first profile a row is written only while
                            // CalculationResult is not NoRun, and it is set to NoRun after each
                            // profile. So when the first pass left it at, say, a success value,
                            // the second profile gets one row and later profiles none.
                            if (scenario.CalculationResult != CalculationResult.NoRun)
                            {
                                var message = scenario.GetResultMessage(selectedSoilProfileProbability.SoilProfile, selectedSoilProfileProbability.SoilGeometry2DName);
                                csvExportDataBuilder.Append("\"", (++i), " - ", message, "\"");
                                scenario.CalculationResults.Add(csvExportDataBuilder.Build(selectedSoilProfileProbability, StabilityKernelType.DamClassic));
                            }
                            scenario.CalculationResult = CalculationResult.NoRun;
                        }
                        
                    }
                    else
                    {
                        // Without AdaptNWO there is one row per selected profile, built with the
                        // kernel type of this specification.
                        var message = scenario.GetResultMessage(selectedSoilProfileProbability.SoilProfile, selectedSoilProfileProbability.SoilGeometry2DName);
                        csvExportDataBuilder.Append("\"", (++i), " - ", message, "\"");
                        scenario.CalculationResults.Add(csvExportDataBuilder.Build(selectedSoilProfileProbability,
                                                                                   damFailureMechanismeCalculationSpecification
                                                                                       .StabilityKernelType));
                        scenario.CalculationResult = CalculationResult.NoRun;
                    }
                }
            }
            catch (Exception exception)
            {
                // The message is followed by each inner exception's message; for an exception "A"
                // wrapping "B" the text is "Error: A: B".
                csvExportDataBuilder.Append("Error: ", exception.Message);
                var innerException = exception.InnerException;
                while (innerException != null)
                {
                    csvExportDataBuilder.Append(": ", innerException.Message);
                    innerException = innerException.InnerException;
                }

                foreach (var error in scenario.Errors)
                {
                    var logMessage = new Standard.Logging.LogMessage(Standard.Logging.LogMessageType.Error, null, error);
                    Standard.Logging.LogManager.Messages.Add(logMessage);
                }

                foreach (var message in calculator.ErrorMessages)
                {
                    Standard.Logging.LogManager.Messages.Add(message);
                }

                // Every profile whose segment mechanism is unset or equal to this specification's
                // mechanism gets an error row, and the scenario is marked RunFailed.
                foreach (var selectedSoilProfileProbability in scenario.Location.Segment.SoilProfileProbabilities)
                {
                    if (selectedSoilProfileProbability.SegmentFailureMechanismType.HasValue && 
                        selectedSoilProfileProbability.SegmentFailureMechanismType != damFailureMechanismeCalculationSpecification.FailureMechanismSystemType)
                    {
                        continue;
                    }                    
                    
                    scenario.CalculationResults.Add(csvExportDataBuilder.Build(selectedSoilProfileProbability, StabilityKernelType.DamClassic));
                    scenario.CalculationResult = CalculationResult.RunFailed;
                }
                
                // Rethrown so that RunScenario can keep the rows of earlier specifications and
                // record the failure as a scenario error.
                throw;
            }
        }

        /// <summary>
        /// Computes, per stability soil profile, the PL lines and the lowest uplift factor and
        /// stores on the scenario whether uplift occurs. Returns false if any profile failed; the
        /// other profiles are still processed.
        /// </summary>
        private bool DetermineStabilityUpliftForScenarios(Scenario scenario, StabilityKernelType stabilityKernelType)
        {
            // The advanced kernels do not use this uplift check, so all profiles are treated as
            // ready for calculation.
            if (stabilityKernelType == StabilityKernelType.AdvancedWti || stabilityKernelType == StabilityKernelType.AdvancedDotNet)
            {
                return true;
            }
            bool calculateAllResults = true;
            Dike dike = damProjectData.WaterBoard.Dikes[0];
            // The criterion is derived by the scenario from the location's model factor; a profile
            // has uplift when its lowest factor falls below it.
            var upliftCriterionStability = scenario.GetUpliftCriterionStability(scenario.Location.ModelFactors.UpliftCriterionStability);
            foreach (var soilProfileProbability in scenario.Location.Segment.SoilProfileProbabilities)
            {
                // Profiles assigned to a non-stability mechanism are skipped; unassigned profiles
                // and stability profiles are checked.
                if (soilProfileProbability.SegmentFailureMechanismType != null &&
                    soilProfileProbability.SegmentFailureMechanismType != FailureMechanismSystemType.StabilityInside &&
                    soilProfileProbability.SegmentFailureMechanismType != FailureMechanismSystemType.StabilityOutside
                    )
                {
                    continue;
                }
                try
                {
                    // The surface line is adapted for inside stability even when the profile is
                    // assigned to outside stability.
                    var surfaceLine = DamFailureMechanismeCalculator.RedesignSurfaceLineHeight(
                        FailureMechanismSystemType.StabilityInside,
                        scenario,
                        scenario.Location.LocalXZSurfaceLine2);
                    UpliftSituation upliftSituation;

                    // The scenario's river level is used when set, otherwise the location's; the
                    // low river level comes from the scenario only.
                    var plLines = CreateAllPLLines(out upliftSituation,
                                                   scenario.RiverLevel ?? scenario.Location.RiverLevel,
                                                   scenario.RiverLevelLow,
                                                   scenario.Location,
                                                   soilProfileProbability, 
                                                   surfaceLine
                                                   );

                    // Null PL lines come from methods that do not build lines here, and such
                    // profiles count as having no uplift.
                    if (plLines != null)
                    {

                        // Full path ProjectDataDirectory/map/name, using the dike's geometry map;
                        // null when the profile has no 2D geometry.
                        var soilGeometryPath = soilProfileProbability.SoilGeometry2DName == null
                            ? null
                            : Path.Combine(ProjectDataDirectory, Path.Combine(dike.MapForSoilGeometries2D, soilProfileProbability.SoilGeometry2DName));

                        var upliftFactor = GetLowestUpliftFactor(surfaceLine, soilProfileProbability.SoilProfile, soilGeometryPath, plLines,
                                                                 scenario.Location);
                        // A null factor never counts as uplift. With factor 1.10 and criterion
                        // 1.20 the result is true; with 1.25 it is false.
                        upliftSituation.IsUplift = upliftFactor < upliftCriterionStability && upliftFactor != null;
                    }
                    else
                    {
                        upliftSituation.IsUplift = false;
                    }
                    // Stored per profile and 2D geometry name so that the later stability
                    // calculations can look the situation up.
                    scenario.SetStabilityUpliftSituation(soilProfileProbability.SoilProfile,
                                                         soilProfileProbability.SoilGeometry2DName, upliftSituation);
                }
                catch (Exception exception)
                {
                    // Error text for the scenario log; the CSV row below gets only the bare
                    // exception message.
                    var errorTest = string.Format("{0} in location '{1}' scenario '{2}' soilprofile '{3}'",
                                                  exception.Message, scenario.Location.Name,
                                                  scenario.LocationScenarioID, soilProfileProbability.SoilGeometryName);
                    scenario.SetResultMessage(soilProfileProbability.SoilProfile,
                                              soilProfileProbability.SoilGeometry2DName, exception.Message);
                    // The error row is tied to the first specification, since no particular
                    // specification is being calculated at this point.
                    var calculationResult = new CsvExportData("Error: " + exception.Message,
                                                              dike,
                                                              damProjectData.DamProjectCalculationSpecification
                                                                            .DamCalculationSpecifications[0],
                                                              scenario,
                                                              soilProfileProbability.SoilProfile,
                                                              soilProfileProbability.SoilGeometry2DName,
                                                              DamProjectCalculationSpecification.SelectedAnalysisType,
                                                              0,
                                                              damProjectData.DamProjectCalculationSpecification.
                                                                             SelectedProbabilisticType);
                    scenario.CalculationResults.Add(calculationResult);
                    scenario.Errors.Add(errorTest);
                    scenario.CalculationResult = CalculationResult.InvalidInputData;
                    // Only this profile fails; the loop goes on, but the whole scenario will then
                    // skip all specifications.
                    calculateAllResults = false;
                }
            }

            // All errors on the scenario so far are written to the shared log, including any added
            // before this method.
            foreach (var error in scenario.Errors)
            {
                var logMessage = new Standard.Logging.LogMessage(Standard.Logging.LogMessageType.Error, null, error);
                Standard.Logging.LogManager.Messages.Add(logMessage);
            }
            return calculateAllResults;
        }

        /// <summary>
        /// Matches inside-stability rows whose MStab model is Bishop;
        /// PostprocessForStabilityUpliftVanBishop pairs them with UpliftVan rows.
        /// </summary>
        private bool IsBishopResult(CsvExportData calculationResult)
        {
            return calculationResult.DamProjectCalculationSpecification.FailureMechanismSystemType == FailureMechanismSystemType.StabilityInside &&
                   calculationResult.DamProjectCalculationSpecification.FailureMechanismeParamatersMStab.MStabParameters.Model ==
                   MStabModelType.Bishop;
        }

        /// <summary>
        /// Matches inside-stability rows whose MStab model is UpliftVan, the other half of a
        /// Bishop/UpliftVan pair.
        /// </summary>
        private bool IsUpliftVanResult(CsvExportData calculationResult)
        {
            return calculationResult.DamProjectCalculationSpecification.FailureMechanismSystemType == FailureMechanismSystemType.StabilityInside &&
                   calculationResult.DamProjectCalculationSpecification.FailureMechanismeParamatersMStab.MStabParameters.Model ==
                   MStabModelType.UpliftVan;
        }

        /// <summary>
        /// Collects the Bishop and UpliftVan rows of all scenarios and, for each Bishop row, picks
        /// the normative row from it and its matching UpliftVan row. The copies go into one new
        /// list appended to the results and are also added to their scenarios' rows.
        /// </summary>
        private void PostprocessForStabilityUpliftVanBishop(ref List<List<CsvExportData>> allCalculationResults)
        {
            var bishopUpliftVanResults = new List<CsvExportData>();

            var bishopCalculations = new List<CsvExportData>();
            var upliftVanCalculations = new List<CsvExportData>();

            foreach (var calculationResults in allCalculationResults)
            {
                // Scenarios without rows add nothing to either list.
                if (calculationResults.Count > 0)
                {
                    foreach (var calculationResult in calculationResults)
                    {
                        if (IsBishopResult(calculationResult))
                        {
                            bishopCalculations.Add(calculationResult);
                        }
                        if (IsUpliftVanResult(calculationResult))
                        {
                            upliftVanCalculations.Add(calculationResult);
                        }
                    }
                }
            }
            // Nothing is added unless both kinds of rows exist somewhere in the results.
            if (bishopCalculations.Any() && upliftVanCalculations.Any())
            {
                // One cloned specification, taken from the first Bishop row and set to
                // BishopUpliftVan, is shared by all combined rows.
                DamFailureMechanismeCalculationSpecification damCalculationSpecification = bishopCalculations[0].DamProjectCalculationSpecification.Clone();
                damCalculationSpecification.FailureMechanismeParamatersMStab.MStabParameters.Model = MStabModelType.BishopUpliftVan;
                foreach (var bishopCalculationRecord in bishopCalculations)
                {
                    // The first UpliftVan row with the same location, scenario and stability
                    // profile names; null when there is none, in which case the Bishop row is
                    // chosen in the deterministic cases. UpliftVan rows without a Bishop match are
                    // left out.
                    var upliftVanCalculationResult =
                    upliftVanCalculations.ToList()
                                         .Where(
                                             calculationResult =>
                                             calculationResult.LocationName.Equals(bishopCalculationRecord.LocationName) &&
                                             calculationResult.ScenarioName.Equals(bishopCalculationRecord.ScenarioName) &&
                                             calculationResult.StabilityProfileName.Equals(
                                                 bishopCalculationRecord.StabilityProfileName)).FirstOrDefault();

                    // Analysis and probabilistic types are taken from the Bishop row.
                    var calculationResult = SelectStabilityNormativeResult(bishopCalculationRecord, upliftVanCalculationResult, bishopCalculationRecord.AnalysisType, bishopCalculationRecord.ProbabilisticType);
                    // Cloned so that setting the combined specification leaves the original Bishop
                    // or UpliftVan row unchanged.
                    calculationResult = calculationResult.Clone();
                    calculationResult.DamProjectCalculationSpecification = damCalculationSpecification;
                    bishopUpliftVanResults.Add(calculationResult);
                    // The combined row is also added to its scenario's own row list, next to the
                    // Bishop and UpliftVan rows.
                    calculationResult.Scenario.CalculationResults.Add(calculationResult);
                }
                // Appended as one extra list after all per-scenario lists, not split per scenario.
                allCalculationResults.Add(bishopUpliftVanResults);
            }
        }


        /// <summary>
        /// Picks the selection rule by analysis type and probabilistic type; values that no case
        /// covers throw ArgumentOutOfRangeException.
        /// </summary>
        private CsvExportData SelectStabilityNormativeResult(CsvExportData bishopCalculationRecord, CsvExportData liftVanCalculationResult, AnalysisType analysisType, ProbabilisticType probabilisticType)
        {
            switch (analysisType)
            {
                case AnalysisType.NoAdaption:
                    {
                        switch (probabilisticType)
                        {
                            case ProbabilisticType.Deterministic:
                                return SelectStabilityNormativeResultDeterministicNormal(liftVanCalculationResult, bishopCalculationRecord);
                            case ProbabilisticType.Probabilistic:
                            case ProbabilisticType.ProbabilisticFragility:
                                return SelectStabilityNormativeResultProbabilisticNormal(liftVanCalculationResult, bishopCalculationRecord);
                            default:
                                throw new ArgumentOutOfRangeException("probabilisticType");
                        }
                    }
                case AnalysisType.AdaptGeometry:
                case AnalysisType.AdaptNWO:
                    {
                        switch (probabilisticType)
                        {
                            case ProbabilisticType.Deterministic:
                                return SelectStabilityNormativeResultDeterministicDesign(liftVanCalculationResult, bishopCalculationRecord);
                            case ProbabilisticType.Probabilistic:
                            case ProbabilisticType.ProbabilisticFragility:
                                return SelectStabilityNormativeResultProbabilisticDesign(liftVanCalculationResult, bishopCalculationRecord);
                            default:
                                throw new ArgumentOutOfRangeException("probabilisticType");
                        }
                    }
                default:
                    throw new ArgumentOutOfRangeException("analysisType");
            }
        }

        /// <summary>
        /// Without design, the lower safety factor is normative. With UpliftVan 0.95 and Bishop
        /// 1.02 the UpliftVan row is chosen; on a tie, or when UpliftVan has no factor, the Bishop
        /// row is returned.
        /// </summary>
        private CsvExportData SelectStabilityNormativeResultDeterministicNormal(CsvExportData liftVanCalculationResult, CsvExportData bishopCalculationRecord)
        {
            if (liftVanCalculationResult != null && liftVanCalculationResult.StabilitySafetyFactor != null)
            {
                if (bishopCalculationRecord != null && bishopCalculationRecord.StabilitySafetyFactor != null)
                {
                    // Strict comparison, so equal safety factors give the Bishop row.
                    return liftVanCalculationResult.StabilitySafetyFactor.Value < bishopCalculationRecord.StabilitySafetyFactor.Value ? liftVanCalculationResult : bishopCalculationRecord;
                }
                return liftVanCalculationResult;
            }
            // Reached when UpliftVan is missing or has no factor; the Bishop row is returned even
            // if its own factor is null.
            return bishopCalculationRecord;
        }

        private CsvExportData SelectStabilityNormativeResultProbabilisticDesign(CsvExportData liftVanCalculationResult, CsvExportData bishopCalculationRecord)
        {
            throw new ApplicationException("Not implemented yet");
        }

        /// <summary>
        /// With design, dike length decides first. Lengths within 0.001 of each other count as
        /// equal, and the safety factors then decide as in the normal case; otherwise the longer
        /// design is normative.
        /// </summary>
        private CsvExportData SelectStabilityNormativeResultDeterministicDesign(CsvExportData liftVanCalculationResult, CsvExportData bishopCalculationRecord)
        {
            if (liftVanCalculationResult != null && liftVanCalculationResult.StabilitySafetyFactor != null)
            {
                if (bishopCalculationRecord != null && bishopCalculationRecord.StabilitySafetyFactor != null)
                {
                    // For example, 12.5000 and 12.5004 count as the same length, so the lower
                    // safety factor wins and a tie gives Bishop.
                    if (liftVanCalculationResult.DikeLength != null && bishopCalculationRecord.DikeLength != null && Math.Abs(liftVanCalculationResult.DikeLength.Value - bishopCalculationRecord.DikeLength.Value) < 0.001)
                    {
                        return (liftVanCalculationResult.StabilitySafetyFactor < bishopCalculationRecord.StabilitySafetyFactor) ? liftVanCalculationResult : bishopCalculationRecord;
                    }
                    // With 14.0 against 12.5 the UpliftVan row wins; when either length is null
                    // the comparison is false and the Bishop row is returned.
                    return liftVanCalculationResult.DikeLength > bishopCalculationRecord.DikeLength ? liftVanCalculationResult : bishopCalculationRecord;
                }
                return liftVanCalculationResult;
            }
            return bishopCalculationRecord;
        }

        private CsvExportData SelectStabilityNormativeResultProbabilisticNormal(CsvExportData liftVanCalculationResult, CsvExportData bishopCalculationRecord)
        {
            throw new ApplicationException("Not implemented yet");
        }

        /// <summary>
        /// Builds the PL lines for one soil profile with the location's creation method and returns
        /// the uplift data through the out parameter; a null result means no lines were made here.
        /// </summary>
        private PLLines CreateAllPLLines(out UpliftSituation upliftSituation,
                                                double waterLevel, 
                                                double? waterLevelLow, 
                                                Location location, 
                                                SoilGeometryProbability soilProfileProbability, 
                                                SurfaceLine2 surfaceLine)
        {
            // The out parameter is set first so that every branch, including the throwing one,
            // leaves it assigned.
            upliftSituation = new UpliftSituation();
            switch (location.PLLineCreationMethod)
            {
                case PLLineCreationMethod.ExpertKnowledgeRRD:
                case PLLineCreationMethod.ExpertKnowledgeLinearInDike:
                case PLLineCreationMethod.GaugesWithFallbackToExpertKnowledgeRRD:
                    return CreateAllPLLinesExpertKnowledge(out upliftSituation, waterLevel, waterLevelLow, location, soilProfileProbability, surfaceLine);
                case PLLineCreationMethod.DupuitStatic:
                    // The Dupuit geometry files are looked up in the project working path, not in
                    // ProjectDataDirectory.
                    string geometryDirectory = DamProject.ProjectWorkingPath;
                    return CreateAllPLLinesDupuit(out upliftSituation, location, soilProfileProbability, surfaceLine, geometryDirectory, waterLevel); 
                case PLLineCreationMethod.DupuitDynamic:
                    throw new DamFailureMechanismeCalculatorException("PL-Line creation with DupuitDynamic not yet implemented");
                default:
                    // Any other method gives a zeroed uplift situation without uplift and no PL
                    // lines, so the caller records no uplift for the profile.
                    upliftSituation.Pl3HeadAdjusted = 0.0;
                    upliftSituation.Pl3LocationXMinUplift = 0.0;
                    upliftSituation.Pl3MinUplift = 0.0;
                    upliftSituation.Pl4HeadAdjusted = 0.0;
                    upliftSituation.Pl4LocationXMinUplift = 0.0;
                    upliftSituation.Pl4MinUplift = 0.0;
                    upliftSituation.IsUplift = false;
                    return null;
            }
        }

        /// <summary>
        /// Sets up a Dupuit PL-line creator from the location's 2D geometry data, soils and polder
        /// level with reversed layer order, and gives a zeroed uplift situation without uplift.
        /// </summary>
        private PLLines CreateAllPLLinesDupuit(out UpliftSituation upliftSituation, Location location, SoilGeometryProbability soilProfileProbability, Quarovan.Geotechnics.SurfaceLines.SurfaceLine2 surfaceLine, string geometryDirectory, double waterLevel)
        {
            upliftSituation = new UpliftSituation();
            // A static Dupuit run gets a series with one entry: the given water level, stamped
            // with the current time.
            var waterLevelTimeserie = new TimeSerie();
            waterLevelTimeserie.Entries.Add(new TimeSerieEntry(DateTime.Now, waterLevel));
            PLLinesCreatorDupuit creator = new PLLinesCreatorDupuit
            {
                Geometry2DData = Geometry2DDataCreator.CreateGeometry2DData(location, soilProfileProbability, surfaceLine, geometryDirectory),
                SurfaceLine = surfaceLine,
                WaterLevelTimeserie = waterLevelTimeserie,
                SoilList = location.SoilList,
                PolderLevel = location.PolderLevel,
                IsReverseLayerOrder = true
            };
            
            
            upliftSituation.Pl3HeadAdjusted = 0.0;
            upliftSituation.Pl3LocationXMinUplift = 0.0;
            upliftSituation.Pl3MinUplift = 0.0;
            upliftSituation.Pl4HeadAdjusted = 0.0;
            upliftSituation.Pl4LocationXMinUplift = 0.0;
            upliftSituation.Pl4MinUplift = 0.0;
            upliftSituation.IsUplift = false;

            creator.CreateAllPlLines();

            return null;
        }

        private PLLines CreateAllPLLinesExpertKnowledge(out UpliftSituation upliftSituation, 
                                                                 double waterLevel, 
                                                                 double? waterLevelLow, 
                                                                 Location location,
                                                                 SoilGeometryProbability soilProfileProbability, 
                                                                 SurfaceLine2 surfaceLine)
        {
            // Expert-knowledge PL lines for one soil profile; the creator may lower the PL3 and
            // PL4 heads so that no uplift occurs, and those adjusted heads and minimum-uplift
            // points are returned in the uplift situation.
            upliftSituation = new UpliftSituation();
            var plLinesCreator = new PLLinesCreator();
            SoilGeometryType soilGeometryType = soilProfileProbability.SoilGeometryType;

            var mapForSoilGeometries2D = location.MapForSoilGeometries2D;
            var soilProfile = soilProfileProbability.SoilProfile;
            var soilGeometry2DName = soilProfileProbability.SoilGeometry2DName;
            // The 2D geometry name becomes ProjectDataDirectory/map/name only when both the name
            // and the location's map are set; otherwise it is passed on unchanged. This path uses
            // the location's map, not the dike's.
            if (soilProfileProbability.SoilGeometry2DName != null && mapForSoilGeometries2D != null)
            {
                soilGeometry2DName = Path.Combine(mapForSoilGeometries2D, soilGeometry2DName);
                soilGeometry2DName = Path.Combine(ProjectDataDirectory, soilGeometry2DName);
            }

            plLinesCreator.WaterLevelRiverHigh = waterLevel;
            plLinesCreator.WaterLevelRiverLow = waterLevelLow;

            // Decided by the project's current specification, not by the profile being processed:
            // true only for outside stability.
            plLinesCreator.IsUseLowWaterLevel = damProjectData.DamProjectCalculationSpecification.CurrentSpecification.FailureMechanismSystemType == FailureMechanismSystemType.StabilityOutside;
            plLinesCreator.SurfaceLine = surfaceLine;
            plLinesCreator.WaterLevelPolder = location.PolderLevel;
            plLinesCreator.HeadInPLLine2 = location.HeadPL2;
            plLinesCreator.HeadInPLLine3 = location.HeadPl3;
            plLinesCreator.HeadInPLLine4 = location.HeadPl4;
            plLinesCreator.ModelParametersForPLLines = location.CreateModelParametersForPLLines();
            plLinesCreator.SoilProfile = soilProfile;
            plLinesCreator.SoilGeometry2DName = soilGeometry2DName;
            plLinesCreator.SoilGeometryType = soilGeometryType;
            plLinesCreator.GaugePLLines = location.GaugePLLines;
            plLinesCreator.Gauges = location.Gauges;
            plLinesCreator.GaugeMissVal = location.GaugeMissVal;
            // Lets the creator adjust the PL3 and PL4 heads to prevent uplift; the adjusted values
            // are read back after CreateAllPLLines.
            plLinesCreator.IsAdjustPL3AndPL4SoNoUpliftWillOccurEnabled = true;
            plLinesCreator.SoilBaseDB = location.SoilbaseDB;
            plLinesCreator.SoilList = location.SoilList;
            // The embankment material is stored on the location by name and looked up in its soil
            // list.
            plLinesCreator.DikeEmbankmentMaterial = location.SoilList.GetSoilByName(location.DikeEmbankmentMaterial);
            plLinesCreator.PlLineOffsetBelowDikeTopAtRiver = location.PlLineOffsetBelowDikeTopAtRiver;
            plLinesCreator.PlLineOffsetBelowDikeTopAtPolder = location.PlLineOffsetBelowDikeTopAtPolder;
            plLinesCreator.PlLineOffsetBelowShoulderBaseInside = location.PlLineOffsetBelowShoulderBaseInside;
            plLinesCreator.PlLineOffsetBelowDikeToeAtPolder = location.PlLineOffsetBelowDikeToeAtPolder;
            plLinesCreator.PlLineOffsetBelowDikeCrestMiddle = location.PlLineOffsetBelowDikeCrestMiddle;
            plLinesCreator.PlLineOffsetFactorBelowShoulderCrest = location.PlLineOffsetFactorBelowShoulderCrest;
            plLinesCreator.UsePlLineOffsetBelowDikeCrestMiddle = location.UsePlLineOffsetBelowDikeCrestMiddle;
            plLinesCreator.UsePlLineOffsetFactorBelowShoulderCrest = location.UsePlLineOffsetFactorBelowShoulderCrest;
            plLinesCreator.XSoilGeometry2DOrigin = location.XSoilGeometry2DOrigin;

            var plLines = plLinesCreator.CreateAllPLLines(location);

            // These outputs exist only after CreateAllPLLines has run, so they are copied
            // afterwards.
            upliftSituation.Pl3HeadAdjusted = plLinesCreator.Pl3HeadAdjusted;
            upliftSituation.Pl3LocationXMinUplift = plLinesCreator.Pl3LocationXMinUplift;
            upliftSituation.Pl3MinUplift = plLinesCreator.Pl3MinUplift;
            upliftSituation.Pl4HeadAdjusted = plLinesCreator.Pl4HeadAdjusted;
            upliftSituation.Pl4LocationXMinUplift = plLinesCreator.Pl4LocationXMinUplift;
            upliftSituation.Pl4MinUplift = plLinesCreator.Pl4MinUplift;
            // Uplift is left false here; DetermineStabilityUpliftForScenarios sets it afterwards
            // from the lowest uplift factor.
            upliftSituation.IsUplift = false;
            return plLines;
        }
        #endregion
    }
}
