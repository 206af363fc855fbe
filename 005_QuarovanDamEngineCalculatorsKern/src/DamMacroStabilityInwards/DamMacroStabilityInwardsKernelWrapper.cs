/*
 * Runs an external slope-stability calculation for the inner slope of a dike and turns its output
 * into design results. Prepare writes an XML description of location and subsoil and converts it
 * into the calculator's input file, Execute runs the calculator and collects zone results, and
 * PostProcess builds design results from them. In Fixed mode each step works with two models: a
 * Default run that always happens, and a NoInterpretation run that is only prepared and run when
 * Prepare's uplift check finds uplift. PostProcess then also keeps the outcome with the lower
 * safety factor. The model type lives on the parameters object that Prepare passes into the input;
 * Prepare and Execute switch it for a while and set Fixed back in finally blocks. During design
 * loops PrepareDesign rewrites the input file per iteration and records the iteration index that
 * PostProcess reports.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Quarovan.DamEngine.Calculators.DikesDesign;
using Quarovan.DamEngine.Calculators.KernelWrappers.Common;
using Quarovan.DamEngine.Calculators.KernelWrappers.DamMacroStabilityCommon;
using Quarovan.DamEngine.Calculators.KernelWrappers.Interfaces;
using Quarovan.DamEngine.Calculators.KernelWrappers.MacroStabilityCommon;
using Quarovan.DamEngine.Calculators.Properties;
using Quarovan.DamEngine.Data;
using Quarovan.DamEngine.Data.Design;
using Quarovan.DamEngine.Data.General;
using Quarovan.DamEngine.Data.General.Results;
using Quarovan.DamEngine.Data.Geometry;
using Quarovan.DamEngine.Data.Geotechnics;
using Quarovan.DamEngine.Data.Standard;
using Quarovan.DamEngine.Data.Standard.Calculation;
using Quarovan.DamEngine.Data.Standard.Logging;
using Quarovan.DamMacroStability.Calculator;

namespace Quarovan.DamEngine.Calculators.KernelWrappers.DamMacroStabilityInwards
{
    /// <summary>
    /// One instance carries state across calls: the parameters object, the working path Prepare
    /// writes into it, and the last design iteration index. Execute, PostProcess and EvaluateDesign
    /// work on the input and output objects that Prepare built.
    /// </summary>
    public class DamMacroStabilityInwardsKernelWrapper : IKernelWrapper
    {
        /// <summary>
        /// Must be set before Prepare, which dereferences it without a check. It also writes the
        /// grid position and the project working path into it, and GetStabilityInputFileName reads
        /// that path again in PrepareDesign.
        /// </summary>
        public FailureMechanismParametersMStab FailureMechanismParametersMStab { get; set; }

        /// <summary>
        /// Written by PrepareDesign and reported by PostProcess as the number of iterations. It
        /// stays 0 when no design iteration ran on this instance.
        /// </summary>
        private int lastIterationIndex;

        /// <summary>
        /// Returns NotRelevant for scenarios whose segment type is neither inner stability nor
        /// unspecified. It returns Failed when an input file could not be produced and Successful
        /// otherwise. Exceptions from writing or converting the XML reach the caller after the
        /// model type has been restored.
        /// </summary>
        public PrepareResult Prepare(DamKernelInput damKernelInput, int iterationIndex, out IKernelDataInput kernelDataInput,
                                            out IKernelDataOutput kernelDataOutput)
            {
                // The output starts empty with result NotSet and is handed out before any check. A
                // NotRelevant or Failed preparation therefore still returns an output object, with
                // an empty item list.
                var damStabilityInwardsOutput = new DamMacroStabilityOutput
                {
                    StabilityOutputItems = new List<DamMacroStabilityOutputItem>(),
                    CalculationResult    = CalculationResult.NotSet
                };
                kernelDataOutput = damStabilityInwardsOutput;
                // A missing calculation specification is replaced by a new default one, because
                // the converter path is later read through it.
                if (damKernelInput.DamFailureMechanismeCalculationSpecification == null)
                {
                    damKernelInput.DamFailureMechanismeCalculationSpecification = new DamFailureMechanismeCalculationSpecification();
                }

                // The grid position is forced to Right on every call, whatever the settings held
                // before.
                FailureMechanismParametersMStab.MStabParameters.GridPosition = MStabGridPosition.Right;

                // The low river level is cleared before any XML is written, so
                // CreateMstabDamXmlDocument and PrepareDesign both hand null for it to the XML
                // builder.
                damKernelInput.RiverLevelLow = null;

                // Only inner-slope scenarios and scenarios without a specified mechanism are
                // calculated; every other segment type falls through to NotRelevant.
                if (damKernelInput.SubSoilScenario.SegmentFailureMechanismType.Value.In(
                        new[] {SegmentFailureMechanismType.StabilityInner, SegmentFailureMechanismType.NotSpecified}))
                {
                    // Fixed mode means a pair of calculations: one with the Default model and,
                    // when uplift occurs, one with the NoInterpretation model.
                    bool calculateInNonInterpretedMode = FailureMechanismParametersMStab.MStabParameters.Model ==
                                                         MStabModelType.StabilityInwardsWaternetFixedAndStabilityInwardsFixed;
                    // Local value used only to build file names. In Fixed mode it is switched to
                    // Default so that the first file name matches the Default run.
                    MStabModelType mStabModelType = FailureMechanismParametersMStab.MStabParameters.Model;
                    if (calculateInNonInterpretedMode)
                    {
                        mStabModelType = MStabModelType.StabilityInwardsWaternetFixedAndStabilityInwardsDefault;
                    }

                    // Stored on the settings because the file names built here and in
                    // PrepareDesign are derived from this path.
                    FailureMechanismParametersMStab.ProjectWorkingPath =
                        damKernelInput.CalculationDir;

                    // For 2D profiles the geometry file is resolved under the project directory;
                    // for example, project directory P, geometry folder G and file F give P/G/F.
                    if (damKernelInput.SubSoilScenario.SoilProfileType == SoilProfileType.SoilProfile2D)
                    {
                        damKernelInput.SubSoilScenario.FullStiFileName = Path.Combine(
                            damKernelInput.ProjectDir,
                            Path.Combine(damKernelInput.Location.StabilityOptions.SoilGeometries2DPath,
                                         damKernelInput.SubSoilScenario.StiFileName));
                    }

                    // Input for the calculator: executable path, first input file name and the
                    // settings object, whose model type Execute later switches.
                    var inputForOneK = new DamMacroStabilityInput
                    {
                        DGeoStabilityExePath = FailureMechanismParametersMStab.DGeoStabilityExePath,
                        DGeoStabilityInputFileName = DamMacroStabilityUtils.GetStabilityInputFileName(
                            damKernelInput,
                            iterationIndex,
                            mStabModelType,
                            FailureMechanismParametersMStab.ProjectWorkingPath),
                        FailureMechanismParametersMStab = FailureMechanismParametersMStab
                    };

                    // Uplift is determined once here and stored on the output. Execute reads it to
                    // decide on the second run, and PostProcess attaches it to each design result.
                    var upliftHelper = new UpliftHelper();
                    var upliftSituation = upliftHelper.DetermineStabilityUplift(damKernelInput, false);

                    damStabilityInwardsOutput.UpliftSituation = upliftSituation;
                    kernelDataOutput = damStabilityInwardsOutput;

                    // The second file name is only assigned in Fixed mode and only read in Fixed
                    // mode by Prepare and Execute.
                    if (calculateInNonInterpretedMode)
                    {
                        mStabModelType = MStabModelType.StabilityInwardsWaternetFixedAndStabilityInwardsNoInterpretation;
                        inputForOneK.DGeoStabilityInputFileNameSecondModel =
                            DamMacroStabilityUtils.GetStabilityInputFileName(
                                damKernelInput,
                                iterationIndex,
                                mStabModelType,
                                FailureMechanismParametersMStab.ProjectWorkingPath);
                    }

                    // The input is published before any file is written, so it is also set when
                    // the method returns Failed.
                    kernelDataInput = inputForOneK;

                    if (calculateInNonInterpretedMode)
                    {
                        // create a geometry file even if no uplift occurs
                        inputForOneK.FailureMechanismParametersMStab.MStabParameters.Model = MStabModelType.StabilityInwardsWaternetFixedAndStabilityInwardsDefault;
                    }

                    // In Fixed mode the settings hold Default while the first file is written. The
                    // finally block below sets Fixed back whether the writing succeeds, fails or
                    // throws.
                    try
                    {
                        // Returns the base file name, not XML content; the XML itself lies at that
                        // name plus ".xml".
                        var mstabDamXmlDocument = CreateMstabDamXmlDocument(damKernelInput, inputForOneK);
                        // The converter path comes from the calculation specification on the
                        // kernel input, not from the settings placed on the input.
                        string dGeoStabilityExePath = damKernelInput.DamFailureMechanismeCalculationSpecification.FailureMechanismParametersMStab.DGeoStabilityExePath;
                        var created = CreateStiFile(mstabDamXmlDocument, dGeoStabilityExePath);
                        if (!created)
                        {
                            return PrepareResult.Failed;
                        }

                        // The second file is written only when uplift was found; without uplift
                        // Fixed mode ends with a single input file.
                        if (calculateInNonInterpretedMode)
                        {
                            inputForOneK.FailureMechanismParametersMStab.MStabParameters.Model =
                                MStabModelType.StabilityInwardsWaternetFixedAndStabilityInwardsFixed;
                            if (upliftSituation.IsUplift)
                            {
                                // CreateMstabDamXmlDocument reads the file name from the input, so
                                // it is swapped to the second name for this write. The inner
                                // finally swaps it back, so Execute starts from the first file
                                // name.
                                string backup = inputForOneK.DGeoStabilityInputFileName;
                                inputForOneK.DGeoStabilityInputFileName =
                                    inputForOneK.DGeoStabilityInputFileNameSecondModel;
                                inputForOneK.FailureMechanismParametersMStab.MStabParameters.Model =
                                    MStabModelType.StabilityInwardsWaternetFixedAndStabilityInwardsNoInterpretation;
                                try
                                {
                                    mstabDamXmlDocument = CreateMstabDamXmlDocument(damKernelInput, inputForOneK);
                                    created = CreateStiFile(mstabDamXmlDocument, dGeoStabilityExePath);
                                    if (!created)
                                    {
                                        return PrepareResult.Failed;
                                    }
                                }
                                finally
                                {
                                    inputForOneK.DGeoStabilityInputFileName = backup;
                                }
                            }
                        }
                    }
                    finally
                    {
                        // Restores Fixed after the first and the optional second file, also when
                        // Failed is returned or conversion throws, so later readers of the
                        // settings see the original mode.
                        if (calculateInNonInterpretedMode)
                        {
                            inputForOneK.FailureMechanismParametersMStab.MStabParameters.Model =
                                MStabModelType.StabilityInwardsWaternetFixedAndStabilityInwardsFixed;
                        }
                    }

                    return PrepareResult.Successful;
                }

                // Non-relevant scenarios get no input, and the empty output created at the start
                // stays as it is.
                kernelDataInput = null;

                return PrepareResult.NotRelevant;
            }

        /// <summary>
        /// Performs no checks: the message list is always empty, so the result is always 0.
        /// </summary>
        public int Validate(IKernelDataInput kernelDataInput, IKernelDataOutput kernelDataOutput,
                                   out List<LogMessage> messages)
        {
            messages = new List<LogMessage>();
            return messages.Count;
        }

        /// <summary>
        /// Runs one calculation, or in Fixed mode up to two, and appends each non-null result to
        /// the output list in run order. Calculator errors do not throw here; they come back as a
        /// NoResultsAvailable item plus an error message.
        /// </summary>
        public void Execute(IKernelDataInput kernelDataInput, IKernelDataOutput kernelDataOutput,
                                   out List<LogMessage> messages)
        {
            // Direct casts, so an input or output of another type throws InvalidCastException
            // before anything runs.
            var damStabilityInwardsOutput = (DamMacroStabilityOutput) kernelDataOutput;
            messages = new List<LogMessage>();

            var input = (DamMacroStabilityInput) kernelDataInput;

            bool calculateInNonInterpretedMode =
                input.FailureMechanismParametersMStab.MStabParameters.Model ==
                MStabModelType.StabilityInwardsWaternetFixedAndStabilityInwardsFixed;

            // Switched to Default so that the first run's item is tagged with the Default model.
            if (calculateInNonInterpretedMode)
            {
                input.FailureMechanismParametersMStab.MStabParameters.Model =
                    MStabModelType.StabilityInwardsWaternetFixedAndStabilityInwardsDefault;
            }

            try
            {
                var result = ExecuteCalculation(kernelDataInput, messages);
                if (result != null)
                {
                    damStabilityInwardsOutput.StabilityOutputItems.Add(result);
                }

                // Second phase of Fixed mode. The model is switched first, so both the second
                // run's item and the placeholder below carry NoInterpretation.
                if (calculateInNonInterpretedMode)
                {
                    input.FailureMechanismParametersMStab.MStabParameters.Model =
                        MStabModelType.StabilityInwardsWaternetFixedAndStabilityInwardsNoInterpretation;
                    // Uses the uplift found in Prepare, which is also when the second input file
                    // was written. The file name is swapped in the same way as there and restored
                    // in finally.
                    if (damStabilityInwardsOutput.UpliftSituation.IsUplift)
                    {
                        string backup = input.DGeoStabilityInputFileName;
                        input.DGeoStabilityInputFileName = input.DGeoStabilityInputFileNameSecondModel;
                        try
                        {
                            var resultWithuplift = ExecuteCalculation(kernelDataInput, messages);
                            if (resultWithuplift != null)
                            {
                                damStabilityInwardsOutput.StabilityOutputItems.Add(resultWithuplift);
                            }

                            // Leaves without adding the placeholder below; the outer finally still
                            // sets Fixed back.
                            return;
                        }
                        finally
                        {
                            input.DGeoStabilityInputFileName = backup;
                        }
                    }

                    // Without uplift a NotSet placeholder stands in for the second run. A first
                    // run that returned an item therefore still yields two items, and PostProcess
                    // treats the NotSet one as having no usable second result.
                    result = new DamMacroStabilityOutputItem {CalculationResult = CalculationResult.NotSet};
                    result.StabilityModelType = input.FailureMechanismParametersMStab.MStabParameters.Model;
                    damStabilityInwardsOutput.StabilityOutputItems.Add(result);
                }
            }
            finally
            {
                if (calculateInNonInterpretedMode)
                {
                    // reset model type to original setting
                    input.FailureMechanismParametersMStab.MStabParameters.Model =
                        MStabModelType.StabilityInwardsWaternetFixedAndStabilityInwardsFixed;
                }
            }
        }

        /// <summary>
        /// Returns an item built from the first calculator result, or null when the calculator
        /// reports no results. On any exception it adds the exception message as an error and
        /// returns an item with NoResultsAvailable.
        /// </summary>
        private static DamMacroStabilityOutputItem ExecuteCalculation(
            IKernelDataInput kernelDataInput, List<LogMessage> messages)
        {
            // Blocks the calling thread for 40 ms before every run, so Fixed mode with uplift
            // spends 80 ms in these pauses per Execute.
            Thread.Sleep(40);

            var input = (DamMacroStabilityInput) kernelDataInput;
            // Built outside the try, so a failure while creating the calculator, such as a wrong
            // input type, propagates instead of becoming a log message.
            var stabilityCalculator = StabilityCalculator(kernelDataInput);
            try
            {
                stabilityCalculator.Calculate();
                var results = stabilityCalculator.GetResults();
                // Only the first result is used; any further results are ignored.
                if (results.Count > 0)
                {
                    var damMacroStabilityOutputItem = new DamMacroStabilityOutputItem();
                    damMacroStabilityOutputItem.StabilityModelType = input.FailureMechanismParametersMStab.MStabParameters.Model;
                    // This name later becomes the design result's base file name in
                    // NewDesignResult.
                    damMacroStabilityOutputItem.ProjectFileName = input.DGeoStabilityInputFileName;
                    damMacroStabilityOutputItem.Zone1Results = new DamMacroStabilityOutputItem.ResultsSingleZone
                        {
                            SafetyFactor = results[0].Zone1.SafetyFactor,
                            CircleSurfacePointLeftXCoordinate = results[0].Zone1.CircleSurfacePointLeftXCoordinate,
                            CircleSurfacePointRightXCoordinate = results[0].Zone1.CircleSurfacePointRightXCoordinate
                        };
                    // Zone 2 is optional; when absent Zone2Results stays without a value and
                    // FillDesignResult skips the zone-2 fields.
                    if (results[0].Zone2.HasValue)
                    {
                        var zone2 = results[0].Zone2.Value;
                        damMacroStabilityOutputItem.Zone2Results  = new DamMacroStabilityOutputItem.ResultsSingleZone()
                        {
                            SafetyFactor = zone2.SafetyFactor,
                            CircleSurfacePointLeftXCoordinate = zone2.CircleSurfacePointLeftXCoordinate,
                            CircleSurfacePointRightXCoordinate = zone2.CircleSurfacePointRightXCoordinate
                        };
                    }
                    return damMacroStabilityOutputItem;
                }

                // Zero results give null, which Execute does not add to the output list.
                return null;
            }
            catch (Exception e)
            {
                messages.Add(new LogMessage()
                {
                    MessageType = LogMessageType.Error,
                    Message = e.Message
                });
                // The failed item keeps the current model type, so PostProcess can still label the
                // design result built from it.
                return new DamMacroStabilityOutputItem()
                {
                    CalculationResult = CalculationResult.NoResultsAvailable,
                    StabilityModelType = input.FailureMechanismParametersMStab.MStabParameters.Model
                };
            }
        }


        /// <summary>
        /// Writes the XML for the input's current file name and returns that base name, which
        /// CreateStiFile expects. The messages from the XML builder are discarded.
        /// </summary>
        internal string CreateMstabDamXmlDocument(DamKernelInput damKernelInput, DamMacroStabilityInput kernelDataInput)
        {
            var stabilityXmlFile = kernelDataInput.DGeoStabilityInputFileName;

            // Scenario, location, river levels and required inner-slope factor come from the
            // kernel input, while the embankment design parameters come from this wrapper's
            // settings.
            SoilGeometryProbability soilGeometryProbability = damKernelInput.SubSoilScenario;
            double minimumRequiredSafetyFactor =
                damKernelInput.Location.ModelFactors.RequiredSafetyFactorStabilityInnerSlope;

            List<LogMessage> messages;
            var stabilityXmlDoc = MStabXmlDoc.CreateMStabXmlDoc(stabilityXmlFile, damKernelInput.Location,
                                                                      damKernelInput.RiverLevelHigh,
                                                                      damKernelInput.RiverLevelLow,
                                                                      soilGeometryProbability,
                                                                      FailureMechanismParametersMStab.EmbankmentDesignParameters,
                                                                      minimumRequiredSafetyFactor,
                                                                      kernelDataInput.FailureMechanismParametersMStab,
                                                                      damKernelInput.TimeStepDateTime,
                                                                      out messages);
            stabilityXmlDoc.Save(stabilityXmlFile + ".xml");
            // Pauses 10 ms after saving, before the caller starts the converter.
            Thread.Sleep(10);

            return stabilityXmlFile;
        }

        /// <summary>
        /// Runs the converter on name.xml and counts a file at the base name as success, returning
        /// true. It returns false only when the waiting thread is interrupted. It throws
        /// MacroStabilityException when the XML is missing, the process cannot run, or no output
        /// file appears.
        /// </summary>
        internal bool CreateStiFile(string stabilityXmlFile, string exePath)
        {
            // The XML must already exist under the same base name; the callers write it just
            // before.
            if (File.Exists(stabilityXmlFile + ".xml"))
            {
                var pathToXmlToStiConverter = Path.GetDirectoryName(exePath);
                // The path is quoted so that a name with spaces reaches the converter as one
                // argument, e.g. /f "a b.xml".
                var arguments = string.Format("/f \"{0}\"", stabilityXmlFile + ".xml");
                // The converter is expected next to the calculator executable. The path is joined
                // with the platform's separator.
                var fileName = Path.Combine(pathToXmlToStiConverter, "DDAMStiWriter.exe");

                // Both streams are collected by the handlers below as lines arrive. hadErrors
                // becomes true at the first non-empty error line and never goes back to false.
                var error = new StringBuilder ();
                var output = new StringBuilder();
                bool hadErrors = false;
                int exitCode;
                string outputAsString = "";
                string errorsAsString = "";
                // Setup executable and parameters
                var startInfo = new ProcessStartInfo
                {
                    WindowStyle = ProcessWindowStyle.Hidden,
                    CreateNoWindow = true,
                    RedirectStandardError = true,
                    RedirectStandardOutput = true,

                    FileName = fileName,
                    Arguments = arguments,
                    UseShellExecute = false,
                };

                var process = new Process { StartInfo = startInfo };

                try
                {
                    // The handlers are attached before Start, and reading begins after Start, as
                    // asynchronous reads on Process require.
                    process.EnableRaisingEvents = true;
                    process.OutputDataReceived += (s, d) =>
                        {
                            output.Append(d.Data);
                        };
                    process.ErrorDataReceived += (s, d) =>
                        {
                            if (!hadErrors)
                            {
                                hadErrors = !String.IsNullOrEmpty(d.Data);
                            }
                            error.Append(d.Data);
                        };
                    process.Start();

                    try
                    {
                        // Reading both streams before WaitForExit keeps the converter from
                        // stalling on a full pipe. WaitForExit has no timeout, so this waits for
                        // as long as the converter runs.
                        process.BeginErrorReadLine();
                        process.BeginOutputReadLine();
                        process.WaitForExit();
                        exitCode = process.ExitCode;
                        outputAsString = output.ToString();
                        errorsAsString = error.ToString();
                    }
                    catch (ThreadInterruptedException)
                    {
                        // An interrupt while waiting gives false instead of an exception; the
                        // converter process is not stopped here.
                        return false;
                    }
                }

                catch (Exception exception)
                {
                    // Any other failure, such as a missing executable at Start, is wrapped with
                    // its message in a MacroStabilityException.
                    throw new MacroStabilityException(string.Format(Resources.DamMacroStabilityKernelWrapper_ConvertStiXmlToStiError, exception.Message));
                }

                // Success is judged only by the output file; the exit code and error text are used
                // only to build the message when that file is missing.
                if (!File.Exists(stabilityXmlFile)) //when successful this is true
                {
                    string message = "no error";
                    // Exit code 0 with no error lines leaves the message as "no error"; a nonzero
                    // exit code or any error line puts the collected error text in.
                    if ((exitCode != 0) | hadErrors)
                    {
                        message = errorsAsString;
                    }
                    throw new MacroStabilityException(string.Format(Resources.DamMacroStabilityKernelWrapper_ConvertStiXmlToStiError,
                                                                              stabilityXmlFile + " exit code = " + exitCode + " error = " + message +
                                                                              " output = " + outputAsString));
                }

                return true;
            }
            // Reached when name.xml did not exist on entry.
            throw new MacroStabilityException(string.Format(Resources.DamMacroStabilityKernelWrapper_ConvertStiXmlToStiError,
                                                                         "The xml file is not there (yet) for : " + stabilityXmlFile));
        }

        /// <summary>
        /// Creates a calculator for the input's current file name and executable. The as-cast
        /// yields null for any other input type, and that null goes to the check helper.
        /// </summary>
        internal static StabilityCalculator StabilityCalculator(IKernelDataInput kernelDataInput)
        {
            var damStabilityInput = kernelDataInput as DamMacroStabilityInput;
            DamMacroStabilityUtils.ThrowWhenMacroStabilityKernelInputNull(damStabilityInput);

            var stabilityCalculator = new StabilityCalculator
                {
                    ProjectName = damStabilityInput.DGeoStabilityInputFileName,
                    DGeoStabilityExePath = damStabilityInput.DGeoStabilityExePath
                };
            return stabilityCalculator;
        }

        /// <summary>
        /// Turns output items into design results: one for the first item in every mode. In Fixed
        /// mode it adds one for the second item and a final one for whichever of the two has the
        /// lower safety factor, tagged with the Fixed model.
        /// </summary>
        public void PostProcess(DamKernelInput damKernelInput, IKernelDataOutput kernelDataOutput,
                                       DesignScenario designScenario, string resultMessage,
                                       out List<DesignResult> designResults)
        {
            DamMacroStabilityUtils.ThrowWhenMacroStabilityDamKernelInputNull(damKernelInput);

            var damStabilityOutput = kernelDataOutput as DamMacroStabilityOutput;
            DamMacroStabilityUtils.ThrowWhenMacroStabilityKernelOutputNull(damStabilityOutput);

            designResults = new List<DesignResult>();

            // An empty output list, as left after a NotRelevant preparation, gives no design
            // result from this block.
            if (damStabilityOutput.StabilityOutputItems.Count > 0)
            {
                var damMacroStabilityOutputItem = damStabilityOutput.StabilityOutputItems[0];
                if (damMacroStabilityOutputItem != null)
                {
                    var designResult = NewDesignResult(damKernelInput, designScenario, damMacroStabilityOutputItem);
                    FillDesignResult(damMacroStabilityOutputItem, designResult);
                    // The count is the index recorded by the last PrepareDesign call on this
                    // instance.
                    designResult.StabilityDesignResults.NumberOfIterations = lastIterationIndex;
                    designResult.StabilityDesignResults.UpliftSituation = damStabilityOutput.UpliftSituation;
                    designResults.Add(designResult);
                }
            }

            // At this point there is at most one design result, the one for the first item. With
            // MaximumIterationsReached on the scenario it is marked as such, loses its redesigned
            // surface line and uplift situation, and gets the scenario's message.
            if (designScenario != null && designScenario.CalculationResult == CalculationResult.MaximumIterationsReached &&
                designResults.Count > 0)
            {
                //when maximum iterations is reached, this is the worst case scenario
                //so no need to take the second model results: override them!
                var designResult = designResults[designResults.Count - 1];
                designResult.CalculationResult = CalculationResult.MaximumIterationsReached;
                designResult.StabilityDesignResults.RedesignedSurfaceLine = null;
                designResult.StabilityDesignResults.UpliftSituation = null;

                var subsoilScenario = damKernelInput.SubSoilScenario;
                designResult.StabilityDesignResults.ResultMessage = designScenario.GetResultMessage(subsoilScenario.SoilProfile1D,subsoilScenario.StiFileName);

            }

            //in the case of stabilityInwards, always take the outcome with the lowest safety factor
            if (FailureMechanismParametersMStab.MStabParameters.Model == MStabModelType.StabilityInwardsWaternetFixedAndStabilityInwardsFixed)
            {
                // Execute adds a second item in Fixed mode unless the first calculation returned
                // null. With fewer than two design results, the first output item is taken.
                if (damStabilityOutput.StabilityOutputItems.Count > 1)
                {
                    // The second item is either the NoInterpretation run's result or the NotSet
                    // placeholder from Execute.
                    var damMacroStabilityOutputItem = damStabilityOutput.StabilityOutputItems[1];
                    if (damMacroStabilityOutputItem != null)
                    {
                        var designResult = NewDesignResult(damKernelInput, designScenario,
                                                           damMacroStabilityOutputItem);
                        FillDesignResult(damMacroStabilityOutputItem, designResult);
                        designResult.StabilityDesignResults.NumberOfIterations = lastIterationIndex;
                        designResult.StabilityDesignResults.UpliftSituation =
                            damStabilityOutput.UpliftSituation;
                        designResults.Add(designResult);
                    }
                }

                // Worked examples: both Converged with 1.20 and 1.05 gives 1.20 <= 1.05 false, so
                // index 1; 1.05 and 1.20 gives index 0. If either factor has no value the
                // condition fails and index 1 is taken.
                int indexOfOutputItemWithLowestSafetyFactor = 0;
                if (designResults.Count < 2)
                {
                    indexOfOutputItemWithLowestSafetyFactor = 0;
                }
                else if (designResults[0].CalculationResult ==
                    CalculationResult.Converged && designResults[1].CalculationResult ==
                                                   CalculationResult.Converged)
                {
                    double? safetyFactor1 = designResults[0].StabilityDesignResults.SafetyFactor;
                    double? safetyFactor2 = designResults[1].StabilityDesignResults.SafetyFactor;
                    indexOfOutputItemWithLowestSafetyFactor =
                        safetyFactor1.GetValueOrDefault() <= safetyFactor2.GetValueOrDefault() &&
                        safetyFactor1.HasValue &&
                        safetyFactor2.HasValue
                            ? 0
                            : 1;
                } else if (designResults[0].CalculationResult != CalculationResult.Converged) {
                    // A first result that did not converge selects index 0, whatever the second
                    // holds.
                    indexOfOutputItemWithLowestSafetyFactor = 0;
                } else if (designResults[1].CalculationResult == CalculationResult.NotSet) {
                    // A converged first result is kept over the NotSet placeholder that Execute
                    // adds when there is no uplift.
                    indexOfOutputItemWithLowestSafetyFactor = 0;                    
                } else {
                    // Here the first converged and the second has another status than Converged or
                    // NotSet, for example NoResultsAvailable.
                    indexOfOutputItemWithLowestSafetyFactor = 1;
                }

                // The index counts design results but is used on the output items. The two lists
                // line up as long as neither of the first two output items is null.
                var outputItemWithLowestSafetyFactor =
                    damStabilityOutput.StabilityOutputItems[indexOfOutputItemWithLowestSafetyFactor];
                if (outputItemWithLowestSafetyFactor != null)
                {
                    // The combined result takes its status from the chosen output item, not from
                    // earlier design results, and no iteration count is set on it.
                    var designResult = NewDesignResult(damKernelInput, designScenario,
                                                       outputItemWithLowestSafetyFactor);
                    FillDesignResult(outputItemWithLowestSafetyFactor, designResult);
                    designResult.StabilityDesignResults.UpliftSituation =
                        damStabilityOutput.UpliftSituation;
                    // Tagged as Fixed whatever model the chosen item carries.
                    designResult.StabilityDesignResults.MStabModelType =
                        MStabModelType.StabilityInwardsWaternetFixedAndStabilityInwardsFixed;

                    designResults.Add(designResult);
                }
            }
        }

        public ShoulderDesign CalculateDesignAtPoint(DamKernelInput damKernelInput, IKernelDataInput kernelDataInput, IKernelDataOutput kernelDataOutput,
                                                            GeometryPoint point, out List<LogMessage> messages)
        {
            // Always throws: this wrapper offers no design at a given point.
            throw new NotSupportedException();
        }

        public bool EvaluateDesign(DamKernelInput damKernelInput, IKernelDataInput kernelDataInput, IKernelDataOutput kernelDataOutput,
                                          out DesignAdvise designAdvise, out string evaluationMessage)
        {
            // Judges only the first output item's zone 1. It returns true when that safety factor
            // reaches the required inner-slope factor; otherwise the advice depends on where the
            // slip circle leaves the surface.
            var damStabilityInput = kernelDataInput as DamMacroStabilityInput;
            var damStabilityOutput = kernelDataOutput as DamMacroStabilityOutput;

            DamMacroStabilityUtils.ThrowWhenMacroStabilityKernelInputNull(damStabilityInput);
            DamMacroStabilityUtils.ThrowWhenMacroStabilityKernelOutputNull(damStabilityOutput);
            DamMacroStabilityUtils.ThrowWhenMacroStabilityDamKernelInputNull(damKernelInput);

            double requiredSafetyFactor = damKernelInput.Location.ModelFactors.RequiredSafetyFactorStabilityInnerSlope;

            // Indexing the first item throws when the output list is empty.
            DamMacroStabilityOutputItem.ResultsSingleZone resultsZone1 = damStabilityOutput.StabilityOutputItems[0].Zone1Results;
            double calculatedSafetyFactor = resultsZone1.SafetyFactor;
            double circleSurfacePointRightXCoordinate = resultsZone1.CircleSurfacePointRightXCoordinate;
            GeometryPoint limitPoint = damKernelInput.Location.SurfaceLine.GetLimitPointForShoulderDesign();

            evaluationMessage = string.Format(Resources.FactorAchievedVsFactorRequired, calculatedSafetyFactor,
                                                                  requiredSafetyFactor);

            // Example: limit point at x = 40 and circle exit at x = 42 give ShoulderInwards; an
            // exit at x = 38 gives SlopeInwards.
            if (circleSurfacePointRightXCoordinate > limitPoint.X)
            {
                designAdvise = DesignAdvise.ShoulderInwards;
            }
            else
            {
                designAdvise = DesignAdvise.SlopeInwards;
            }

            // Example: required 1.30 and calculated 1.30 passes, since equality counts, and the
            // advice becomes None. A value of 1.29 fails and keeps the advice chosen above.
            var designIsOk = calculatedSafetyFactor >= requiredSafetyFactor;
            if (designIsOk)
            {
                designAdvise = DesignAdvise.None;
            }
            return designIsOk;
        }

        public DesignStrategy GetDesignStrategy(DamKernelInput damKernelInput)
        {
            // Any design method other than the two listed gives NoDesignPossible.
            switch (damKernelInput.Location.StabilityDesignMethod)
            {
                case StabilityDesignMethod.OptimizeSlopeAndShoulder:
                    return DesignStrategy.OptimizedSlopeAndShoulderAdaption;
                case StabilityDesignMethod.ShoulderFirst:
                    return DesignStrategy.SlopeAdaptionBeforeShoulderAdaption;
                default:
                    return DesignStrategy.NoDesignPossible;
            }
        }

        /// <summary>
        /// Do what is needed BEFORE commencing another iteration in a design
        /// </summary>
        public void PrepareDesign(IKernelDataInput kernelDataInput, IKernelDataOutput kernelDataOutput,
                                         DamKernelInput damKernelInput, int iterationIndex,
                                         out EmbankmentDesignParameters embankmentDesignParameters)
        {
            // Writes and converts the input file for one design iteration and points the input at
            // it. The returned embankment parameters are also kept on this wrapper's settings, so
            // that later iterations build on what iteration 0 stored.
            var damStabilityInput = kernelDataInput as DamMacroStabilityInput;
            DamMacroStabilityUtils.ThrowWhenMacroStabilityKernelInputNull(damStabilityInput);

            // Kept for PostProcess, which reports it as the number of iterations.
            lastIterationIndex = iterationIndex;
            var projectWorkingPath = FailureMechanismParametersMStab.ProjectWorkingPath;
            var modelType = FailureMechanismParametersMStab.MStabParameters.Model;

            // Only Default and NoInterpretation can be designed; every other model type, Fixed
            // included, reaches the default branch and throws.
            switch (modelType)
            {
                case MStabModelType.StabilityInwardsWaternetFixedAndStabilityInwardsDefault:
                case MStabModelType.StabilityInwardsWaternetFixedAndStabilityInwardsNoInterpretation:

                    // The name depends on the iteration index, so each iteration gets its own
                    // file, and iteration 2 can point back to iteration 1's file.
                    var stabilityXmlDocFileName = DamMacroStabilityUtils.GetStabilityInputFileName(damKernelInput, iterationIndex,
                                                                                                   modelType, projectWorkingPath);
                    var location = damKernelInput.Location;
                    var soilGeometryProbability = damKernelInput.SubSoilScenario;
                    var riverLevelHigh = damKernelInput.RiverLevelHigh;

                    //create xml file

                    EmbankmentDesignParameters embankmentDesignParametersForXml;
                    // An index below 1 starts a design. New parameters carry the dike embankment
                    // material and name this iteration's own file as previous geometry, while the
                    // XML is written without embankment parameters.
                    if (iterationIndex < 1)
                    {
                        // one to one model - create new embankment name that can be designed
                        embankmentDesignParameters = new EmbankmentDesignParameters
                            {
                                EmbankmentMaterialname = location.DikeEmbankmentMaterial,
                                PreviousGeometry2DFilename = stabilityXmlDocFileName
                            };
                        this.FailureMechanismParametersMStab.EmbankmentDesignParameters = embankmentDesignParameters;
                        embankmentDesignParametersForXml = null;
                    }
                    else
                    {
                        // Only iteration 2 switches to the shoulder material and iteration 1's
                        // file; iterations 1 and 3 onward reuse the stored parameters as they are.
                        if (iterationIndex == 2)
                        {
                            // go from slope to shoulder using slope design result as input
                            this.FailureMechanismParametersMStab.EmbankmentDesignParameters.EmbankmentMaterialname = location.ShoulderEmbankmentMaterial;
                            this.FailureMechanismParametersMStab.EmbankmentDesignParameters.PreviousGeometry2DFilename = DamMacroStabilityUtils.GetStabilityInputFileName(damKernelInput, iterationIndex - 1,
                                                                                                   modelType, projectWorkingPath);
                        }
                        // Reuses the parameters stored by an earlier call on this instance with an
                        // index below 1; they are both returned and written into the XML.
                        embankmentDesignParameters = this.FailureMechanismParametersMStab.EmbankmentDesignParameters;
                        embankmentDesignParametersForXml = embankmentDesignParameters;
                    }
                    
                    List<LogMessage> writingFileMessages;
                    var stabilityXmlDoc = MStabXmlDoc.CreateMStabXmlDoc(stabilityXmlDocFileName,
                                                                              location,
                                                                              riverLevelHigh,
                                                                              damKernelInput.RiverLevelLow,
                                                                              soilGeometryProbability,
                                                                              embankmentDesignParametersForXml,
                                                                              location.ModelFactors.RequiredSafetyFactorStabilityInnerSlope,
                                                                              damStabilityInput.FailureMechanismParametersMStab,
                                                                              damKernelInput.TimeStepDateTime,
                        out writingFileMessages);
                    // Unlike CreateMstabDamXmlDocument, there is no pause between saving and
                    // conversion here.
                    stabilityXmlDoc.Save(stabilityXmlDocFileName + ".xml");

                    // The input now names the new file, so a following Execute calculates this
                    // iteration.
                    damStabilityInput.DGeoStabilityInputFileName = stabilityXmlDocFileName;
                    string dGeoStabilityExePath = damKernelInput.DamFailureMechanismeCalculationSpecification.FailureMechanismParametersMStab.DGeoStabilityExePath;
                    // The boolean result is not checked; the existence check below turns a missing
                    // output file into an exception.
                    this.CreateStiFile(stabilityXmlDocFileName, dGeoStabilityExePath);

                    if (!File.Exists(stabilityXmlDocFileName))
                    {
                        throw new MacroStabilityException(Resources.DamMacroStabilityKernelWrapper_CannotCreateInitialGeometryFile);
                    }

                    break;

                default:
                    throw new MacroStabilityException(string.Format(Resources.DamMacroStabilityKernelWrapper_DesignNotSupportedForModel, modelType));
            }
        }


        /// <summary>
        /// Builds the skeleton of a design result for one output item. It sets the scenario text as
        /// profile name, the current surface line as redesigned line, and takes the base file name
        /// and calculation subfolder from the item. Its MaximumIterationsReached status is
        /// overwritten by FillDesignResult at every call in this class.
        /// </summary>
        private DesignResult NewDesignResult(DamKernelInput damKernelInput, DesignScenario designScenario, DamMacroStabilityOutputItem macroStabilityOutputItem)
        {
            var scenarioInfo = damKernelInput.SubSoilScenario.ToString();
            var designResult = new DesignResult(damKernelInput.DamFailureMechanismeCalculationSpecification,
                                                designScenario,
                                                damKernelInput.SubSoilScenario.SoilProfile1D, 
                                                scenarioInfo)
            {
                CalculationResult = CalculationResult.MaximumIterationsReached
            };
            var stabilityDesignResults = new StabilityDesignResults();
            stabilityDesignResults.RedesignedSurfaceLine = damKernelInput.Location.SurfaceLine;
            // Example: a project file name "a/b.c" gives base name "b".
            designResult.BaseFileName = Path.GetFileNameWithoutExtension(macroStabilityOutputItem.ProjectFileName);
            designResult.ProfileName = scenarioInfo;
            designResult.StabilityDesignResults = stabilityDesignResults;
            designResult.CalculationSubDir = DamMacroStabilityUtils.GetCalculationSubDir(macroStabilityOutputItem.StabilityModelType);
            return designResult;
        }

        /// <summary>
        /// Always copies status and model type, and copies safety factors and circle points only
        /// for Converged items. The overall safety factor is the zone-1 factor: zone 1 at 1.15 and
        /// zone 2 at 1.40 still gives 1.15.
        /// </summary>
        private static void FillDesignResult(
            DamMacroStabilityOutputItem damMacroStabilityOutputItem, DesignResult designResult)
        {
            designResult.CalculationResult = damMacroStabilityOutputItem.CalculationResult;
            designResult.StabilityDesignResults.MStabModelType =
                damMacroStabilityOutputItem.StabilityModelType;
            if (designResult.CalculationResult == CalculationResult.Converged)
            {
                designResult.StabilityDesignResults.Zone1SafetyFactor = damMacroStabilityOutputItem.Zone1Results.SafetyFactor;
                designResult.StabilityDesignResults.LocalZone1EntryPointX = damMacroStabilityOutputItem.Zone1Results.CircleSurfacePointLeftXCoordinate;
                designResult.StabilityDesignResults.LocalZone1ExitPointX = damMacroStabilityOutputItem.Zone1Results.CircleSurfacePointRightXCoordinate;
                designResult.StabilityDesignResults.SafetyFactor =
                    designResult.StabilityDesignResults.Zone1SafetyFactor;
                if (damMacroStabilityOutputItem.Zone2Results.HasValue)
                {
                    var zone2 = damMacroStabilityOutputItem.Zone2Results.Value;
                    designResult.StabilityDesignResults.Zone2SafetyFactor = zone2.SafetyFactor;
                    designResult.StabilityDesignResults.LocalZone2EntryPointX = zone2.CircleSurfacePointLeftXCoordinate;
                    designResult.StabilityDesignResults.LocalZone2ExitPointX = zone2.CircleSurfacePointRightXCoordinate;
                }
            }
        }
    }
}
