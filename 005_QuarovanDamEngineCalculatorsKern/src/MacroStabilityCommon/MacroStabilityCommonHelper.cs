/*
 * Prepares, runs and collects the results of one macro-stability kernel calculation for a dam
 * location. The soil scenario is first turned into a 2D profile fitted to the surface line.
 * Traffic load, Bishop or Uplift-Van search grids and the waternet are then derived from the
 * location and its settings, and the input file path is built. Validate and
 * PerformStabilityCalculation drive the kernel, write the XML and stix files, and fill the last
 * output item. NewDesignResult and FillDesignResult copy that output into a DesignResult. Several
 * helpers change their inputs in place: the soil scenario, the surface line points and
 * characteristic points, and the shared slip circle definition.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using Quarovan.DamEngine.Calculators.KernelWrappers.Common;
using Quarovan.DamEngine.Calculators.KernelWrappers.Interfaces;
using Quarovan.DamEngine.Calculators.KernelWrappers.MacroStabilityCommon.MacroStabilityIo;
using Quarovan.DamEngine.Calculators.KernelWrappers.MacroStabilityInwards;
using Quarovan.DamEngine.Data.Design;
using Quarovan.DamEngine.Data.General;
using Quarovan.DamEngine.Data.General.PlLines;
using Quarovan.DamEngine.Data.General.Results;
using Quarovan.DamEngine.Data.Geometry;
using Quarovan.DamEngine.Data.Geotechnics;
using Quarovan.DamEngine.Data.Standard.Calculation;
using Quarovan.DamEngine.Data.Standard.Logging;
using Quarovan.MacroStability.CSharpWrapper;
using Quarovan.MacroStability.Data;
using Quarovan.MacroStability.Interface;
using Quarovan.MacroStability.Io;
using Quarovan.MacroStability.Io.XmlOutput;
using Quarovan.MacroStability.Io.XmlValidationOutput;
using StabilityModel = Quarovan.MacroStability.Data.StabilityModel;
using TrafficLoad = Quarovan.MacroStability.Data.TrafficLoad;
using MessagesTypeMessage = Quarovan.MacroStability.Io.XmlValidationOutput.MessagesTypeMessage;
using MessageType = Quarovan.MacroStability.Io.XmlValidationOutput.MessageType;
using Point2D = Quarovan.DamEngine.Data.Geometry.Point2D;

namespace Quarovan.DamEngine.Calculators.KernelWrappers.MacroStabilityCommon
{
    /// <summary>
    /// Holds no state of its own; every method works only through its arguments, and some of them
    /// change those arguments in place.
    /// </summary>
    public static class MacroStabilityCommonHelper
    {
        /// <summary>
        /// Combines the surface line with the soil profile to generate a soil profile 2d 
        /// Required order Soil scenario, surfaceline, than this method
        /// </summary>
        /// <param name="subSoilScenario"></param>
        /// <param name="surfaceLine2"></param>
        /// <param name="dikeEmbankmentSoil"></param>
        public static SoilProfile2D CombineSoilProfileWithSurfaceLine(SoilGeometryProbability subSoilScenario, SurfaceLine2 surfaceLine2, Soil dikeEmbankmentSoil)
        {
            // Both branches update subSoilScenario in place, so the method reads its result back
            // from the scenario rather than from a return value. Any profile type other than 1D or
            // 2D throws.
            switch (subSoilScenario.SoilProfileType)
            {
                case SoilProfileType.SoilProfile1D:
                    // A 1D scenario without a 2D profile is converted and switched to the 2D type.
                    // One that already has a 2D profile is left untouched.
                    CombineSoilProfile1DWithSurfaceLine(subSoilScenario, surfaceLine2, dikeEmbankmentSoil);
                    break;
                case SoilProfileType.SoilProfile2D:
                    CombineSoilProfile2DWithSurfaceLine(subSoilScenario, surfaceLine2, dikeEmbankmentSoil);
                    break;
                default:
                    throw new System.NotImplementedException();
            }

            return subSoilScenario.SoilProfile2D;
        }

        /// <summary>
        /// Returns null when there are no stability options, when no traffic load value is set, or
        /// when the load's absolute value is below 0.000001. For example, a load of 0.0000005
        /// yields null, while a load of 13 yields a load object.
        /// </summary>
        public static TrafficLoad FillTrafficLoad(DamKernelInput damKernelInput)
        {

            TrafficLoad trafficLoad = null;
            if (damKernelInput.Location.StabilityOptions != null
                && damKernelInput.Location.StabilityOptions.TrafficLoad.HasValue && !(Math.Abs(damKernelInput.Location.StabilityOptions.TrafficLoad.Value) < 0.000001))
            {
                // A missing distribution angle becomes 0 instead of leaving the angle unset.
                double distributionAngle = damKernelInput.Location.StabilityOptions.TrafficLoadDistributionAngle ?? 0;
                // The loaded strip runs from the land-side berm bottom or ditch-bottom point
                // (XStart) to the land-side berm top or dike-crest point (XEnd). Both points must
                // exist on the location's surface line.
                trafficLoad = new TrafficLoad
                {
                    Pressure = damKernelInput.Location.StabilityOptions.TrafficLoad.Value,
                    XEnd = damKernelInput.Location.SurfaceLine.CharacteristicPoints.GetPoint2D(CharacteristicPointType.BermLandSideTopOrDikeCrestLandSide).X,
                    XStart = damKernelInput.Location.SurfaceLine.CharacteristicPoints.GetPoint2D(CharacteristicPointType.BermLandSideBottomOrBottomDitchLandSide).X,
                    DistributionAngle = distributionAngle
                };
            }
            return trafficLoad;
        }

        /// <summary>
        /// Builds the grid from the MStab settings and then fills its tangent lines from a 1D soil
        /// column taken at one x-coordinate.
        /// </summary>
        public static BishopCalculationGrid DetermineBishopCalculationGrid(DamKernelInput damKernelInput)
        {
            var slipCircleDefinition = damKernelInput.DamFailureMechanismeCalculationSpecification.FailureMechanismParametersMStab.MStabParameters.SlipCircleDefinition;
            BishopCalculationGrid bishopCalculationGrid = BishopGridCreator.DetermineGridsFromSettings(damKernelInput.DamFailureMechanismeCalculationSpecification.FailureMechanismParametersMStab.MStabParameters.GridPosition, slipCircleDefinition, damKernelInput.Location.SurfaceLine);
            // Starts from the grid's horizontal midpoint. For example, GridXLeft 10 and GridXRight
            // 30 give x = 20.
            double xCoordinate = ((bishopCalculationGrid.GridXLeft + bishopCalculationGrid.GridXRight) * 0.5);

            // With an automatic search area the midpoint is replaced by a characteristic point.
            // The outer-slope mechanism uses the outer toe of the phreatic line; every other
            // mechanism uses the water line at 0.
            if (bishopCalculationGrid.IsSearchAreaAutomatic)
            {
                if (damKernelInput.DamFailureMechanismeCalculationSpecification.FailureMechanismSystemType == FailureMechanismSystemType.Stability_Outer_slope)
                {
                    xCoordinate = damKernelInput.Location.SurfaceLine.CharacteristicPoints.GetPoint2D(CharacteristicPointType.OuterToePhreaticLine).X;
                }
                else
                {
                    xCoordinate = damKernelInput.Location.SurfaceLine.CharacteristicPoints.GetPoint2D(CharacteristicPointType.WaterLineAt0).X;
                }
            }

            // The tangent line levels come from the layer boundaries of this single 1D column, so
            // the chosen x decides which layers the slip circles can touch.
            SoilProfile1D soilProfile1DAtX = damKernelInput.SubSoilScenario.DetermineSoilProfile1DAtX(xCoordinate, damKernelInput.Location.SurfaceLine, damKernelInput.Location.GetDikeEmbankmentSoil());
            BishopGridCreator.DetermineTangentLines(bishopCalculationGrid, slipCircleDefinition, soilProfile1DAtX);
            return bishopCalculationGrid;

        }

        /// <summary>
        /// The last-uplift x-coordinate is written into the slip circle definition before the grids
        /// are built, because the grid creator reads it from there.
        /// </summary>
        public static UpliftVanCalculationGrid DetermineUpliftVanCalculationGrid(DamKernelInput damKernelInput, double xCoordinateLastUpliftPoint)
        {
            var slipCircleDefinition = damKernelInput.DamFailureMechanismeCalculationSpecification.FailureMechanismParametersMStab.MStabParameters.SlipCircleDefinition;
            // This changes the definition held by the calculation specification itself. Later
            // calls that read the same definition see this value.
            slipCircleDefinition.XCoordinateLowestUpliftFactorPoint = xCoordinateLastUpliftPoint;
            UpliftVanCalculationGrid upliftVanCalculationGrid = UpliftVanGridCreator.DetermineGridsFromSettings(slipCircleDefinition, damKernelInput.Location.SurfaceLine);
            // The soil column for the tangent lines is taken at the midpoint of the left grid. For
            // example, LeftGridXLeft 20 and LeftGridXRight 26 give x = 23.
            double xCoordinate = ((upliftVanCalculationGrid.LeftGridXLeft + upliftVanCalculationGrid.LeftGridXRight) * 0.5);

            SoilProfile1D soilProfile1DAtX = damKernelInput.SubSoilScenario.DetermineSoilProfile1DAtX(
                xCoordinate,
                damKernelInput.Location.SurfaceLine,
                damKernelInput.Location.GetDikeEmbankmentSoil());
            UpliftVanGridCreator.DetermineTangentLines(upliftVanCalculationGrid, slipCircleDefinition, soilProfile1DAtX);
            return upliftVanCalculationGrid;

        }


        /// <summary>
        /// Builds the full .skx path under the calculation directory, in a subfolder named after
        /// the stability model. The directory is created if it does not exist yet.
        /// </summary>
        public static string GetStabilityInputFileName(DamKernelInput damKernelInput, int iterationIndex, StabilityModelType model)
        {
            SoilGeometryProbability subSoilScenario = damKernelInput.SubSoilScenario;
            string calcName = subSoilScenario.SoilProfile2DName;
            // The extension is appended after sanitising, so its dot survives while dots in the
            // prefix or profile name become underscores.
            string calculationFilename = DetermineCalculationFilename(damKernelInput.FilenamePrefix, calcName, iterationIndex) + ".skx";

            string fullname = Path.Combine(GetStabilityCalculationDirectory(model, damKernelInput.CalculationDir), calculationFilename);
            return fullname;
        }

        /// <summary>
        /// These guards use NoNullAllowedException with resource messages, so callers can tell
        /// which object was missing.
        /// </summary>
        public static void ThrowWhenMacroStabilityKernelInputNull(MacroStabilityKernelDataInput macroStabilityKernelDataInput)
        {
            if (macroStabilityKernelDataInput == null)
            {
                throw new NoNullAllowedException(Properties.Resources.MacroStabilityKernelWrapper_NoMacroStabilityInputObjectDefined);
            }
        }

        public static void ThrowWhenMacroStabilityKernelOutputNull(MacroStabilityOutput macroStabilityOutput)
        {
            if (macroStabilityOutput == null)
            {
                throw new NoNullAllowedException(Properties.Resources.MacroStabilityKernelWrapper_NoMacroStabilityOutputObjectDefined);
            }
        }

        public static void ThrowWhenMacroStabilityDamKernelInputNull(DamKernelInput damKernelInput)
        {
            if (damKernelInput == null)
            {
                throw new NoNullAllowedException(Properties.Resources.MacroStabilityKernelWrapper_NoDamInputObjectDefinedForMacroStability);
            }
        }

        /// <summary>
        /// The profile name is the scenario's ToString text, and only the scenario's 1D profile is
        /// passed to the result.
        /// </summary>
        public static DesignResult NewDesignResult(DamKernelInput damKernelInput, DesignScenario designScenario )
        {
            string profileName = damKernelInput.SubSoilScenario.ToString();
            
            // The result state comes from the design scenario when one is given; with a null
            // scenario it starts as Undefined.
            DesignResult designResult = new DesignResult(damKernelInput.DamFailureMechanismeCalculationSpecification, designScenario, damKernelInput.SubSoilScenario.SoilProfile1D, profileName)
            {
                CalculationResult = designScenario?.CalculationResult ?? CalculationResult.Undefined,
                StabilityDesignResults = new StabilityDesignResults()
            };
            // add redesigned surface line to output
            StabilityDesignResults stabilityDesignResults = new StabilityDesignResults()
            {
                RedesignedSurfaceLine = damKernelInput.Location.SurfaceLine
            };
            // The StabilityDesignResults set in the initializer is replaced here by the one
            // holding the current surface line as the redesigned line.
            designResult.ProfileName = profileName;
            designResult.StabilityDesignResults = stabilityDesignResults;
            designResult.CalculationSubDir = damKernelInput.CalculationDir;
            return designResult;
        }

        /// <summary>
        /// Intended to run after NewDesignResult, because it writes into the StabilityDesignResults
        /// object created there.
        /// </summary>
        public static void FillDesignResult(MacroStabilityOutputItem macroStabilityOutputItem, DesignResult designResult, int lastIterationIndex = 0)
        {
            // save file name in the Results
            designResult.BaseFileName = Path.GetFileNameWithoutExtension(macroStabilityOutputItem.ProjectName);
            // The file name and path are copied whatever the calculation outcome, so a failed run
            // still points at its files.
            designResult.CalculationSubDir = macroStabilityOutputItem.CalculationPath;
            designResult.StabilityDesignResults.StabilityModelType = macroStabilityOutputItem.StabilityModelType;
            if (macroStabilityOutputItem.CalculationResult == CalculationResult.Ok)
            {
                designResult.StabilityDesignResults.SafetyFactor = macroStabilityOutputItem.SafetyFactor;
                // The number of iterations is taken from the caller's lastIterationIndex, not from
                // the kernel output. It defaults to 0.
                designResult.StabilityDesignResults.NumberOfIterations = lastIterationIndex;
                designResult.StabilityDesignResults.ActiveCenterPoint = macroStabilityOutputItem.ActiveCenterPoint;
                designResult.StabilityDesignResults.ActiveCenterPointRadius = macroStabilityOutputItem.ActiveCenterPointRadius;
                designResult.StabilityDesignResults.ResultSlices = macroStabilityOutputItem.ResultSlices;
                // Only Uplift-Van models have a passive circle, so Bishop results leave the
                // passive centre and radius unset.
                if (macroStabilityOutputItem.StabilityModelType == StabilityModelType.UpliftVanModel ||
                    macroStabilityOutputItem.StabilityModelType == StabilityModelType.UpliftVanPlLineOffsetSearch)
                {
                    designResult.StabilityDesignResults.PassiveCenterPoint = macroStabilityOutputItem.PassiveCenterPoint;
                    designResult.StabilityDesignResults.PassiveCenterPointRadius = macroStabilityOutputItem.PassiveCenterPointRadius;
                }
            }

            // The outcome is copied only while the result is still Ok. An earlier failure is
            // therefore never overwritten by a later Ok.
            if (designResult.CalculationResult == CalculationResult.Ok)
            {
                designResult.CalculationResult = macroStabilityOutputItem.CalculationResult;
            }
        }

        /// <summary>
        /// Reports Successful only when the kernel model's string form is longer than ten
        /// characters. A shorter string, or any exception while reading the model, gives Failed.
        /// </summary>
        public static PrepareResult PrepareKernel(MacroStabilityInterface calculator, string fileName)
        {
            try
            {
                if(calculator.KernelModel.ToString().Length > 10)
                {
                    return PrepareResult.Successful;
                }
            }
            catch
            {
                return PrepareResult.Failed;
            }

            return PrepareResult.Failed;
        }

        /// <summary>
        /// Returns 0 when the kernel accepts the input and 1 otherwise. The messages list is always
        /// created, even when validation succeeds.
        /// </summary>
        public static int Validate(IKernelDataInput kernelDataInput, IKernelDataOutput kernelDataOutput, out List<LogMessage> messages)
        {
            // The direct cast throws InvalidCastException when the input is not a
            // MacroStabilityKernelDataInput.
            var macroStabilityKernelDataInput = (MacroStabilityKernelDataInput) kernelDataInput;
            messages = new List<LogMessage>();

            // Without a stability model or preprocessing input the kernel is not asked at all. A
            // single error is logged, stating that the stability kernel input is incomplete.
            if (macroStabilityKernelDataInput.Input.StabilityModel == null ||
                macroStabilityKernelDataInput.Input.PreprocessingInput == null)
            {
                var errorMsg = new LogMessage()
                {
                    Message = "De invoer voor de berekening met de stabiliteits kernel is incompleet.",
                    MessageType = LogMessageType.ErrorMessage
                };

                messages.Add(errorMsg);
                // The output is optional. When it is given, every failing path marks it
                // InputIncorrect.
                if(kernelDataOutput != null)
                {
                    ((MacroStabilityOutput) kernelDataOutput).CalculationResult = CalculationResult.InputIncorrect;
                }

                return 1;
            }

            // A new kernel interface is built just for validation; it is not the calculator that
            // PerformStabilityCalculation later uses.
            var macroStabilityCalculator = new MacroStabilityInterface(macroStabilityKernelDataInput.Input);

            try
            {
                ValidationOutputType validationMessages;
                if (macroStabilityCalculator.Validate(out validationMessages))
                {
                    return 0;
                }

                if(kernelDataOutput != null)
                {
                    ((MacroStabilityOutput) kernelDataOutput).CalculationResult = CalculationResult.InputIncorrect;
                }

                // Each kernel message is turned into a log message. Types other than Error, Info
                // and Warning keep LogMessage's default MessageType.
                foreach (MessagesTypeMessage msg in validationMessages.Messages)
                {
                    var logmsg = new LogMessage() {Message = msg.Message};

                    switch (msg.MessageType)
                    {
                        case MessageType.Error:
                            logmsg.MessageType = LogMessageType.ErrorMessage;
                            break;
                        case MessageType.Info:
                            logmsg.MessageType = LogMessageType.InformationMessage;
                            break;
                        case MessageType.Warning:
                            logmsg.MessageType = LogMessageType.WarningMessage;
                            break;
                    }

                    messages.Add(logmsg);
                }

                return 1;
            }
            catch (Exception e)
            {
                // An exception raised while validating is turned into a single exception log entry
                // and return value 1 instead of being passed to the caller.
                var logMsg = new LogMessage() {MessageType = LogMessageType.ExceptionMessage, Message = e.Message};
                messages.Add(logMsg);

                if (kernelDataOutput != null)
                {
                    ((MacroStabilityOutput) kernelDataOutput).CalculationResult = CalculationResult.InputIncorrect;
                }

                return 1;
            }
        }

        /// <summary>
        /// Runs the kernel and converts its output. The output is expected to hold at least one
        /// output item afterwards, because the last item receives the grid and file data.
        /// </summary>
        public static void PerformStabilityCalculation(MacroStabilityKernelDataInput macroStabilityKernelDataInput, MacroStabilityOutput macroStabilityOutput, string fileName, MacroStabilityInterface calculator, out List<LogMessage> errorMessages)
        {
            // Reset to Undefined so that an earlier result cannot leak into this run if the
            // conversion fails part way.
            macroStabilityOutput.CalculationResult = CalculationResult.Undefined;
            if(macroStabilityOutput.StabilityOutputItems == null)
            {
                macroStabilityOutput.StabilityOutputItems = new List<MacroStabilityOutputItem>();
            }

            // Created before the try block so that the catch block can add to it.
            errorMessages = new List<LogMessage>();

            try
            {
                FullOutputModelType fullOutput;
                // The outcome is kept here and converted only after the output has been filled, so
                // the final result reflects the kernel's verdict.
                Result result = calculator.Calculate(out fullOutput);

                // Write an output file
                MacroStabilityXmlSerialization.SaveOutputAsXmlFile(fileName.Replace(".skx", ".out.xml"), fullOutput);

                // Convert the output to a Dam output
                List<LogMessage> warningMessages;
                // Any output item is added by this conversion step. The code that follows then
                // indexes Count - 1, so the last item must belong to this run.
                FillEngineFromMacroStabilityKernelOutput.FillDamProjectDataFromKernelModel(fullOutput, macroStabilityOutput, out warningMessages);

                StabilityModel kernelModelStabilityModel = calculator.KernelModel.StabilityModel;

                // Records the grid that the kernel actually used, read back from its model, in the
                // latest output item.
                CreateCalculationGridInOutputItem(kernelModelStabilityModel, macroStabilityOutput.StabilityOutputItems[macroStabilityOutput.StabilityOutputItems.Count - 1]);

                // Replace swaps every ".skx" in the path with ".out.xml", for example "calc.skx"
                // becomes "calc.out.xml".
                macroStabilityOutput.CalculationResult = ConversionHelper.ConvertToDamResultType(result);

                // Path and project name are split so that FillDesignResult can later copy them
                // separately.
                macroStabilityOutput.StabilityOutputItems[macroStabilityOutput.StabilityOutputItems.Count - 1].CalculationPath = Path.GetDirectoryName(fileName);
                macroStabilityOutput.StabilityOutputItems[macroStabilityOutput.StabilityOutputItems.Count - 1].ProjectName = Path.GetFileName(fileName);

                // Only error-level messages from the conversion are passed on. Its warnings and
                // information messages are dropped here.
                errorMessages = warningMessages.Where(logMessage => logMessage.MessageType == LogMessageType.ErrorMessage).ToList();
            }
            catch (Exception e)
            {
                // Any exception from calculating, saving XML or converting ends up here. It marks
                // the run failed and keeps only the exception message.
                macroStabilityOutput.CalculationResult = CalculationResult.ExceptionDuringCalculation;
                errorMessages.Add(new LogMessage(LogMessageType.ErrorMessage, null, e.Message));
            }

            // Stix files are written for every outcome except an exception. Results such as
            // InputIncorrect or a failed kernel result still get them.
            if (macroStabilityOutput.CalculationResult != CalculationResult.ExceptionDuringCalculation)
            {
                // The first file holds input only, and its log list is thrown away. The second
                // adds the results and receives the collected error messages.
                StixFileWriterConnector.WriteStixFileWithInput(macroStabilityKernelDataInput.DamKernelInput, macroStabilityKernelDataInput.MStabParameters,
                    macroStabilityKernelDataInput.WaterNet, macroStabilityKernelDataInput.XCoordinateLowestUpliftFactorPoint,
                    macroStabilityOutput, fileName, new List<LogMessage>());

                StixFileWriterConnector.WriteStixFileWithInputAndResults(macroStabilityKernelDataInput.DamKernelInput, macroStabilityKernelDataInput.MStabParameters,
                    macroStabilityKernelDataInput.WaterNet, macroStabilityKernelDataInput.XCoordinateLowestUpliftFactorPoint,
                    macroStabilityOutput, fileName, errorMessages);
            }
        }

        /// <summary>
        /// Requires a 2D profile even when a 1D profile exists. The 1D profile is preferred when
        /// present, and the 2D profile is used only when there is no 1D profile.
        /// </summary>
        public static Waternet CreateWaternet(DamKernelInput damKernelInput, PlLines plLines)
        {
            double penetrationLength = damKernelInput.Location.ModelParametersForPlLines.PenetrationLength;
            IntrusionVerticalWaterPressureType? intrusionVerticalWaterPressureType = damKernelInput.Location.IntrusionVerticalWaterPressure;
            ThrowWhenSoilProfile2DIsNull(damKernelInput.SubSoilScenario);

            SurfaceLine2 surfaceLine = damKernelInput.Location.SurfaceLine;

            var soilProfile1D = damKernelInput.SubSoilScenario.SoilProfile1D;
            if (soilProfile1D != null)
            {
                return PlLinesToWaternetConverter.CreateWaternetBasedOnPlLines(plLines, soilProfile1D, surfaceLine, penetrationLength, intrusionVerticalWaterPressureType);
            }

            var soilProfile2D = damKernelInput.SubSoilScenario.SoilProfile2D;
            return PlLinesToWaternetConverter.CreateWaternetBasedOnPlLines(plLines, soilProfile2D, surfaceLine, penetrationLength, intrusionVerticalWaterPressureType);
        }

        /// <summary>
        /// Any model option other than Bishop or UpliftVan throws InvalidEnumArgumentException,
        /// which is then caught as a calculation exception in PerformStabilityCalculation.
        /// </summary>
        private static void CreateCalculationGridInOutputItem(StabilityModel kernelModelStabilityModel, MacroStabilityOutputItem stabilityOutputItem)
        {
            switch (kernelModelStabilityModel.ModelOption)
            {
                case ModelOptions.Bishop:
                    CreateCalculationGridBishop(kernelModelStabilityModel, stabilityOutputItem);
                    break;
                case ModelOptions.UpliftVan:
                    CreateCalculationGridUpliftVan(kernelModelStabilityModel, stabilityOutputItem);
                    break;
                default:
                    throw new InvalidEnumArgumentException("ModelOption", (int)kernelModelStabilityModel.ModelOption, typeof(ModelOptions));
            }
        }

        private static void CreateCalculationGridBishop(StabilityModel kernelModelStabilityModel, MacroStabilityOutputItem stabilityOutputItem)
        {
            // Grid bounds and point counts are copied one to one. The kernel's X and Z number
            // values become the count fields.
            stabilityOutputItem.InputBishopCalculationGrid = new BishopCalculationGrid
            {
                GridXLeft = kernelModelStabilityModel.SlipCircle.SlipCircleGrid.GridXLeft,
                GridXRight = kernelModelStabilityModel.SlipCircle.SlipCircleGrid.GridXRight,
                GridZTop = kernelModelStabilityModel.SlipCircle.SlipCircleGrid.GridZTop,
                GridZBottom = kernelModelStabilityModel.SlipCircle.SlipCircleGrid.GridZBottom,
                GridXCount = kernelModelStabilityModel.SlipCircle.SlipCircleGrid.GridXNumber,
                GridZCount = kernelModelStabilityModel.SlipCircle.SlipCircleGrid.GridZNumber,
                TangentLineLevels = new List<double>()
            };

            // Tangent levels are copied in the kernel's boundary height order.
            foreach (TangentLine tangentLine in kernelModelStabilityModel.SlipCircle.SlipCircleTangentLine.BoundaryHeights)
            {
                stabilityOutputItem.InputBishopCalculationGrid.TangentLineLevels.Add(tangentLine.Height);
            }
        }

        private static void CreateCalculationGridUpliftVan(StabilityModel kernelModelStabilityModel, MacroStabilityOutputItem stabilityOutputItem)
        {
            // Uplift-Van has two grids, one for the left circle and one for the right. Each is
            // copied field by field, and the two share one list of tangent levels.
            stabilityOutputItem.InputUpliftVanCalculationGrid = new UpliftVanCalculationGrid
            {
                LeftGridXLeft = kernelModelStabilityModel.SlipPlaneUpliftVan.SlipPlaneLeftGrid.GridXLeft,
                LeftGridXRight = kernelModelStabilityModel.SlipPlaneUpliftVan.SlipPlaneLeftGrid.GridXRight,
                LeftGridZTop = kernelModelStabilityModel.SlipPlaneUpliftVan.SlipPlaneLeftGrid.GridZTop,
                LeftGridZBottom = kernelModelStabilityModel.SlipPlaneUpliftVan.SlipPlaneLeftGrid.GridZBottom,
                LeftGridXCount = kernelModelStabilityModel.SlipPlaneUpliftVan.SlipPlaneLeftGrid.GridXNumber,
                LeftGridZCount = kernelModelStabilityModel.SlipPlaneUpliftVan.SlipPlaneLeftGrid.GridZNumber,

                RightGridXLeft = kernelModelStabilityModel.SlipPlaneUpliftVan.SlipPlaneRightGrid.GridXLeft,
                RightGridXRight = kernelModelStabilityModel.SlipPlaneUpliftVan.SlipPlaneRightGrid.GridXRight,
                RightGridZTop = kernelModelStabilityModel.SlipPlaneUpliftVan.SlipPlaneRightGrid.GridZTop,
                RightGridZBottom = kernelModelStabilityModel.SlipPlaneUpliftVan.SlipPlaneRightGrid.GridZBottom,
                RightGridXCount = kernelModelStabilityModel.SlipPlaneUpliftVan.SlipPlaneRightGrid.GridXNumber,
                RightGridZCount = kernelModelStabilityModel.SlipPlaneUpliftVan.SlipPlaneRightGrid.GridZNumber,
                TangentLineLevels = new List<double>()
            };

            // The tangent lines are read from the Uplift-Van slip plane, not from the Bishop slip
            // circle.
            foreach (TangentLine tangentLine in kernelModelStabilityModel.SlipPlaneUpliftVan.SlipCircleTangentLine.BoundaryHeights)
            {
                stabilityOutputItem.InputUpliftVanCalculationGrid.TangentLineLevels.Add(tangentLine.Height);
            }
        }

        /// <summary>
        /// Three steps in a fixed order: the combined geometry is built first, so that the surface
        /// line points can be snapped onto it, and the layers are checked only afterwards.
        /// </summary>
        private static void CombineSoilProfile2DWithSurfaceLine(SoilGeometryProbability subSoilScenario, SurfaceLine2 surfaceLine2, Soil dikeEmbankmentSoil)
        {
            ValidateForCombineSoilProfile2DWithSurfaceLine(subSoilScenario, surfaceLine2, dikeEmbankmentSoil);

            // The scenario's 2D profile is replaced by the combined profile, which takes
            // dikeEmbankmentSoil as its embankment material.
            subSoilScenario.SoilProfile2D = SoilProfile2DSurfaceLineHelper.CombineSurfaceLineWithSoilProfile2D(surfaceLine2.Geometry, subSoilScenario.SoilProfile2D, dikeEmbankmentSoil);

            // Snapping the surface line onto the new geometry means the check below compares
            // levels taken from the same coordinates.
            CorrectSurfaceLinePointsForGeometryCoordinates(subSoilScenario.SoilProfile2D.Geometry, surfaceLine2);

            CheckIfAllLayersWereCorrectlyGenerated(subSoilScenario.SoilProfile2D, surfaceLine2);
        }

        private static void CorrectSurfaceLinePointsForGeometryCoordinates(GeometryData geometry, SurfaceLine2 surfaceLine)
        {
            foreach (Point2D point in surfaceLine.Geometry.Points)
            {
                // Points within 0.0015 of a geometry point take that point's exact X and Z. Points
                // with no nearby geometry point keep their coordinates.
                Point2D profilePoint = geometry.GetPointAtLocation(point, 0.0015);
                if (profilePoint != null)
                {
                    // This changes the surface line's own point objects, so callers holding the
                    // surface line see the snapped coordinates.
                    point.X = profilePoint.X;
                    point.Z = profilePoint.Z;
                }
            }

            // Snapping can bring two characteristic points onto almost the same x, so these
            // duplicates are removed afterwards.
            RemovePointsAtSameXLocation(surfaceLine);
        }

        /// <summary>
        /// CheckIfAllLayersWereCorrectlyGenerated is required because sometimes a soil profile 2D layer line seems to have almost identical points next to each other.
        /// Those almost identical points are deleted when the combination of the surfaceline and soilprofile2d is made.
        /// Because two points with (almost) the same xcoordinate where in the surfaceline this caused upperlayer to be missing
        /// If a soilprofile1d has a missing upperlayer the bottom level os shifted upwards
        /// With this method this problem can be detected
        /// </summary>
        /// <param name="soilProfile2D"></param>
        private static void CheckIfAllLayersWereCorrectlyGenerated(SoilProfile2D soilProfile2D, SurfaceLine2 surfaceLine)
        {
            // Each surface line point is checked against the 1D column of the 2D profile at that
            // x.
            for (int index = 0; index < surfaceLine.Geometry.Points.Count; index++)
            {
                var surfaceLinePoint = surfaceLine.Geometry.Points[index];
                double x = surfaceLinePoint.X;
                double surfacelineZ = surfaceLinePoint.Z;
                // Dealing with points whichings on the boundery are really unstable, so we create artificial point just inside of the profile
                // That is the only way the code is known to behave
                if (index == 0)
                {
                    // The first point is moved 0.001 inward, and its Z is taken from the surface
                    // line at the new x. For example, a first point at x = 0 is checked at x =
                    // 0.001.
                    x = surfaceLinePoint.X + 0.001;
                    surfacelineZ = surfaceLine.Geometry.GetZatX(x);
                }

                // The last point is likewise moved 0.001 inward, to the left.
                if (index == surfaceLine.Geometry.Points.Count - 1)
                {
                    x = surfaceLinePoint.X - 0.001;
                    surfacelineZ = surfaceLine.Geometry.GetZatX(x);
                }

                SoilProfile1D soilProfile1DToCheck = soilProfile2D.GetSoilProfile1D(x);
                // A layer without a soil counts as missing.
                bool missingLayers = soilProfile1DToCheck.Layers.Any(layer => layer.Soil == null);
                // The profile's top must match the surface line within 0.002. For example, a top
                // of 5.000 against a surface of 4.997 differs by 0.003 and throws.
                bool missingUpperLayer = Math.Abs(soilProfile1DToCheck.TopLevel - surfacelineZ) > 0.002;

                if (missingLayers || missingUpperLayer)
                {
                    throw new InvalidOperationException(Properties.Resources.MacroStabilityKernelWrapper_SoilProfile2DHasMissingLayers);
                }
            }
        }

        /// <summary>
        /// Remove points at surfaceline with same x coordinates because they cause additional layers
        /// (are cause rounding differences between surfaceline and soilprofile2d points)
        /// </summary>
        /// <param name="surfaceLine"></param>
        private static void RemovePointsAtSameXLocation(SurfaceLine2 surfaceLine)
        {
            // Deletions are collected first and removed after the loops, because removing inside
            // the loop would change the array being compared.
            var charPointsToDelete = new List<CharacteristicPoint>();

            CharacteristicPoint[] charPoints = surfaceLine.CharacteristicPoints.ToArray();
            for (int index = 0; index < charPoints.Length; index++)
            {
                for (int i = index; i < charPoints.Length; i++)
                {
                    // A pair counts as conflicting when the x values are within 0.001 and the z
                    // values differ by more than 0.001. For example, (10.0004, 2.0) and (10.0,
                    // 3.0) conflict. Points that match in both x and z are left alone.
                    if (index != i && Math.Abs(charPoints[index].Point.X - charPoints[i].Point.X) < 0.001 &&
                        Math.Abs(charPoints[index].Point.Z - charPoints[i].Point.Z) > 0.001 && !charPointsToDelete.Contains(charPoints[i]))
                    {
                        // internal points can overlap due to discontinuities from schematisation. Remove from internal points.
                        if (charPoints[i].CharacteristicPointType == CharacteristicPointType.None)
                        {
                            charPointsToDelete.Add(charPoints[i]);
                        }
                        else if (charPoints[index].CharacteristicPointType == CharacteristicPointType.None)
                        {
                            charPointsToDelete.Add(charPoints[index]);
                        }
                    }
                }
            }

            foreach (CharacteristicPoint characteristicPoint in charPointsToDelete)
            {
                surfaceLine.CharacteristicPoints.Remove(characteristicPoint);
            }
        }

        /// <summary>
        /// The checks run in a fixed order: 2D profile present, surface line with at least two
        /// geometry entries, embankment soil present, surface line above the profile bottom,
        /// x-coordinates ascending. The first failure throws.
        /// </summary>
        private static void ValidateForCombineSoilProfile2DWithSurfaceLine(SoilGeometryProbability subSoilScenario, SurfaceLine2 surfaceLine2, Soil dikeEmbankmentSoil)
        {
            ThrowWhenSoilProfile2DIsNull(subSoilScenario);

            // A null surface line, a missing geometry and a geometry with fewer than two entries
            // all raise the same ArgumentNullException.
            if (surfaceLine2 == null || surfaceLine2.Geometry == null || surfaceLine2.Geometry.Count < 2)
            {
                throw new ArgumentNullException(nameof(surfaceLine2), "SurfaceLine cannot be null and must have a valid geometry.");
            }

            if (dikeEmbankmentSoil == null)
            {
                throw new ArgumentNullException(nameof(dikeEmbankmentSoil), "DikeEmbankmentSoil cannot be null.");
            }

            if (!SoilProfile2DSurfaceLineHelper.IsSurfaceLineAboveBottomSoilProfile2D(surfaceLine2, subSoilScenario.SoilProfile2D))
            {
                throw new InvalidOperationException("SurfaceLine is (partly) below the bottom of the SoilProfile2D.");
            }

            if (!SurfaceLine2Validator.AreAllPointsXCoordinatesAscending(surfaceLine2))
            {
                throw new InvalidOperationException("SurfaceLine points are not strictly ascending");
            }
        }

        /// <summary>
        /// Builds a 2D profile by extruding the 1D profile under the surface line, using the
        /// embankment soil above it. This happens only when the scenario has no 2D profile yet.
        /// </summary>
        private static void CombineSoilProfile1DWithSurfaceLine(SoilGeometryProbability subSoilScenario, SurfaceLine2 surfaceLine2, Soil dikeEmbankmentSoil)
        {
            if (subSoilScenario.SoilProfile1D == null)
            {
                throw new ArgumentNullException(nameof(subSoilScenario), @"SoilProfile1D cannot be null.");
            }

            if (subSoilScenario.SoilProfile2D == null)
            {
                var soilSurfaceProfile = new SoilSurfaceProfile()
                {
                    SoilProfile = subSoilScenario.SoilProfile1D,
                    SurfaceLine2 = surfaceLine2,
                    Name = subSoilScenario.SoilProfile1D.Name,
                    DikeEmbankmentMaterial = dikeEmbankmentSoil
                };
                
                // The converted profile's name becomes the scenario's 2D profile name, which
                // GetStabilityInputFileName later uses in the file name.
                SoilProfile2D soilProfile2D = soilSurfaceProfile.ConvertToSoilProfile2D();

                subSoilScenario.SoilProfile2D = soilProfile2D;
                subSoilScenario.SoilProfile2DName = soilProfile2D.Name;
                // Switching the type means later code treats the scenario as 2D, and a second
                // combine call goes through the 2D path.
                subSoilScenario.SoilProfileType = SoilProfileType.SoilProfile2D;
                // The geometry bounds are recomputed after conversion.
                subSoilScenario.SoilProfile2D.Geometry.Rebox();
            }
        }

        /// <summary>
        /// Adds the iteration only when it is above 0. For example, prefix "Loc1", name "Seg.A" and
        /// iteration 2 give "Loc1_Pro(Seg_A)_Ite(2)", while iteration 0 gives "Loc1_Pro(Seg_A)".
        /// </summary>
        private static string DetermineCalculationFilename(string filenamePrefix, string soilGeometryName, int iterationIndex)
        {
            string result;
            if (iterationIndex > 0)
            {
                result = filenamePrefix + "_Pro(" + soilGeometryName + ")" + "_Ite(" + iterationIndex + ")";
            }
            else
            {
                result = filenamePrefix + "_Pro(" + soilGeometryName + ")";
            }
            // Path separators, colon, star, question mark, both quote marks, angle brackets, pipe
            // and dot become underscores. Parentheses stay.
            return System.Text.RegularExpressions.Regex.Replace(result, @"[\\\/:\*\?""'<>|.]", "_");
        }

        /// <summary>
        /// Creates the folder on first use, so callers receive a path that already exists.
        /// </summary>
        private static string GetStabilityCalculationDirectory(StabilityModelType model, string projectWorkingPath)
        {
            string calculationSubDir = GetCalculationSubDir(model);

            string strCalculationDirectory = Path.Combine(projectWorkingPath, calculationSubDir);
            if (!Directory.Exists(strCalculationDirectory))
            {
                Directory.CreateDirectory(strCalculationDirectory);
            }
            return strCalculationDirectory;
        }

        private static string GetCalculationSubDir(StabilityModelType model)
        {
            // The subfolder is the model's enum name under "Stability", for example
            // "Stability\UpliftVanModel".
            string result = model.ToString();
            result = Path.Combine(@"Stability\", result);
            return result;
        }

        /// <summary>
        /// Shared by CreateWaternet and the 2D combine validation. It reports the scenario argument
        /// as the one at fault.
        /// </summary>
        private static void ThrowWhenSoilProfile2DIsNull(SoilGeometryProbability subSoilScenario)
        {
            if (subSoilScenario.SoilProfile2D == null)
            {
                throw new ArgumentNullException(nameof(subSoilScenario), @"SoilProfile2D cannot be null.");
            }
        }
    }
}
