/*
 * Wraps a kernel model built from XML input, given either as a string or as a parsed object, and
 * runs validation, stability calculation, vertical stress queries, yield stress POP and waternet
 * creation on it. Most operations have an object-returning overload and a string overload that
 * serializes that object to XML and returns the same status. Validate and Calculate both run
 * preprocessing first, which updates the stability model from the preprocessing model and copies
 * waternet, slip plane and entry range into the stability output model. Calculate installs a new
 * output model before that step, while Validate writes into the output model already present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
using Quarovan.MacroStability.Calculation;
using Quarovan.MacroStability.Data;
using Quarovan.MacroStability.Io;
using Quarovan.MacroStability.Io.XmlInput;
using Quarovan.MacroStability.Io.XmlOutput;
using Quarovan.MacroStability.Io.XmlValidationOutput;
using Quarovan.MacroStability.Io.XmlWaternetCreatorOutput;
using Quarovan.MacroStability.Kernel;
using Quarovan.MacroStability.Preprocessing;
using Quarovan.SoilStress.Calculation;
using Quarovan.SoilStress.Data;

namespace Quarovan.MacroStability.Interface
{
    public class MacroStabilityInterface
    {
        public MacroStabilityInterface(string modelInput)
        {
            // Null and empty strings are both rejected before any XML parsing.
            if (string.IsNullOrEmpty(modelInput))
            {
                throw new ArgumentException("Error: empty input string");
            }

            // The string is parsed to the XML input type first, and the kernel model is then built
            // from it the same way as in the object constructor.
            FullInputModelType inputModel = MacroStabilityXmlSerialization.LoadInputFromXmlString(modelInput);
            KernelModel = FillDomainFromXmlInput.CreateKernelModel(inputModel);
        }

        public MacroStabilityInterface(FullInputModelType modelInput)
        {
            if (modelInput == null)
            {
                throw new ArgumentException("Error: empty input model");
            }

            KernelModel = FillDomainFromXmlInput.CreateKernelModel(modelInput);
        }

        /// <summary>
        /// Set only by a constructor. Every operation reads this model and changes its sub-models,
        /// so the results of one call remain visible to later calls.
        /// </summary>
        public KernelModel KernelModel { get; }

        public bool Validate(out string validationMessagesXml)
        {
            ValidationOutputType validationOutput;
            bool validate = Validate(out validationOutput);
            validationMessagesXml = ValidationXmlSerialization.SaveValidationOutputAsXmlString(validationOutput);
            return validate;
        }

        /// <summary>
        /// Returns false only when at least one result has Error severity. Warnings and information
        /// still give true, and every message is still placed in validationOutput.
        /// </summary>
        public bool Validate(out ValidationOutputType validationOutput)
        {
            // Preprocessing runs first so the validator checks the stability model after it has
            // been updated from the preprocessing model.
            HandlePreProcessing();

            bool validate = true;
            IValidationResult[] validationResults = Validator.Validate(KernelModel);
            if (validationResults.Any(p => p.MessageType == ValidationResultType.Error))
            {
                validate = false;
            }

            validationOutput = FillValidationOutputFromDomain.CreateValidationOutput(validationResults);
            return validate;
        }

        public Result Calculate(out string outputXml)
        {
            // Stays empty when no output object was produced.
            outputXml = "";
            FullOutputModelType output;
            Result result = Calculate(out output);
            if (output != null)
            {
                outputXml = MacroStabilityXmlSerialization.SaveOutputAsXmlString(output);
            }

            return result;
        }

        public Result Calculate(out FullOutputModelType output)
        {
            output = null;
            // This must come before HandlePreProcessing, because preprocessing writes its output
            // into this model. In the reverse order those results would go to the old model and be
            // lost when it is replaced.
            KernelModel.StabilityOutputModel = new StabilityOutputModel();
            HandlePreProcessing();

            var calculator = new StabilityCalculation();
            // The calculation result only decides the returned code. The output values come from
            // the stability model, which the run updates.
            CalculationResult calculationResult = calculator.RunCalculation(KernelModel.StabilityModel);
            StabilityModel stabilityModel = KernelModel.StabilityModel;
            // This runs after the calculation so that MinimumSafetyCurve holds the result of this
            // run.
            FillStabilityOutput(stabilityModel, calculator);

            output = FillXmlOutputFromDomain.CreateStabilityOutput(KernelModel.StabilityOutputModel);
            
            return ConversionHelper.ConvertToOutputType(calculationResult);
        }

        /// <summary>
        /// A new preprocessor is created on each call. The output copy has to follow Update so it
        /// picks up the updated slip planes.
        /// </summary>
        private void HandlePreProcessing()
        {
            var stabilityPreprocessor = new StabilityPreprocessor();
            stabilityPreprocessor.Update(KernelModel.StabilityModel, KernelModel.PreprocessingModel);
            FillStabilityPreProcessingOutput();
        }

        public bool CalculateStressesOnVertical(int constructionStageIndex, double xCoordinate, out StressesOnVertical stressesOnVertical)
        {
            stressesOnVertical = new StressesOnVertical();
            // Uses stages 0 through constructionStageIndex inclusive. For example, index 1 takes
            // the first two stages, and a negative index gives an empty array because Take returns
            // nothing for a count of zero or less.
            var stressModels = KernelModel.StabilityModel.ConstructionStages.Take(constructionStageIndex + 1).Select(cs => cs.GetStressModel()).ToArray();

            var calculator = new StressCalculation(stressModels);
            // Points whose Z is NaN are dropped, so the result can hold fewer points than the
            // calculator returned.
            IEnumerable<StressPoint> queryL1 = calculator.GetVerticalStressLine(xCoordinate).Where(p => !double.IsNaN(p.Z));
            foreach (StressPoint stressPoint in queryL1)
            {
                var stressData = new StressData
                {
                    ZCoordinate = stressPoint.Z,
                    PorePressure = stressPoint.TotalPorePressure,
                    TotalPressure = stressPoint.TotalStress,
                    EffectiveStress = stressPoint.EffectiveStress,
                    YieldStress = stressPoint.YieldStress,
                    LoadStress = stressPoint.LoadsPressure,
                    ExcessPorePressure = stressPoint.ExcessPorePressure,
                    HydraulicPorePressure = stressPoint.HydraulicPorePressure,
                    POP = stressPoint.POP
                };
                stressesOnVertical.AddStressPoint(stressData);
            }

            // The list is reversed in place after filling, so its order is the opposite of the
            // order returned by GetVerticalStressLine. The method always returns true.
            stressesOnVertical.StressDataList.Reverse();
            return true;
        }

        public bool CalculateYieldStressPointPop(YieldStressPointType yieldStressPoint, StressValueType stressValueType)
        {
            // Only the first construction stage's stress model is used, whatever other stages
            // exist.
            var stressModel = KernelModel.StabilityModel.ConstructionStages[0].GetStressModel();

            var calculator = new StabilityPreprocessor();
            var yieldStressPointConverted = new YieldStressPoint
            {
                X = yieldStressPoint.X,
                Z = yieldStressPoint.Z,
                AboveLine = yieldStressPoint.AboveLine,
                BelowLine = yieldStressPoint.BelowLine
            };
            // The caller's value is written into the single field that stressValueType selects. An
            // unknown type throws before any calculation.
            SetYieldStressPointValue(yieldStressPointConverted, yieldStressPoint, stressValueType);

            calculator.UpdateYieldStressPoint(yieldStressPointConverted, ConversionHelper.ConvertToDomainType(stressValueType), stressModel);
            
            // The computed POP overwrites the caller's input value on the same object. The method
            // always returns true.
            yieldStressPoint.Value = yieldStressPointConverted.POP;
            return true;
        }

        public bool CalculateWaternet(int constructionStageIndex, out string waternetOutputXml)
        {
            WaternetCreatorOutputType waternetOutput;
            bool succeeded = CalculateWaternet(constructionStageIndex, out waternetOutput);
            // The output is serialized even when creation failed, so the error messages reach the
            // caller.
            waternetOutputXml = WaternetCreatorOutputXmlSerialization.SaveWaternetCreatorOutputAsXmlString(waternetOutput);
            return succeeded;
        }

        public bool CalculateWaternet(int constructionStageIndex, out WaternetCreatorOutputType waternetOutput)
        {
            bool succeeded = false;
            var waternet = new Waternet();
            // Only the first location of the chosen preprocessing stage feeds the waternet
            // creator.
            MacroStabilityWaternetModelInput input = KernelModel.PreprocessingModel.PreProcessingConstructionStages[constructionStageIndex].Locations[0];
            var creator = new WaternetCreator.Creator.WaternetCreator();
            try
            {
                creator.TryToUpdateWaterNet(waternet, input);
                // Success means the creator logged no Error messages. If it throws, this line is
                // skipped and succeeded stays false.
                succeeded = creator.LogMessages.FindAll(lm => lm.MessageType == LogMessageType.Error).Count == 0;
            }
            catch (Exception exception)
            {
                // The exception is turned into an Error log entry, so it is reported in the output
                // instead of leaving the method.
                creator.LogMessages.Add(new LogMessage
                {
                    MessageType = LogMessageType.Error,
                    Message = exception.Message
                });
            }

            waternetOutput = FillWaternetCreatorOutputFromDomain.CreateWaternetCreatorOutput(waternet, creator.LogMessages);

            // True only when the creator logged no error and an output object was built.
            return succeeded && waternetOutput != null;
        }

        public bool ValidateWaternetCreatorInput(int constructionStageIndex, out ValidationOutputType validationOutput)
        {
            bool validate = true;

            // Validates the preprocessing stage directly, without running preprocessing first,
            // unlike Validate.
            IValidationResult[] validationResults = Validator.Validate(KernelModel.PreprocessingModel.PreProcessingConstructionStages[constructionStageIndex]);
            if (validationResults.Any(p => p.MessageType == ValidationResultType.Error))
            {
                validate = false;
            }

            validationOutput = FillValidationOutputFromDomain.CreateValidationOutput(validationResults);
            return validate;
        }

        public bool ValidateWaternetCreatorInput(int constructionStageIndex, out string validationMessagesXml)
        {
            ValidationOutputType validationOutput;
            bool validate = ValidateWaternetCreatorInput(constructionStageIndex, out validationOutput);
            validationMessagesXml = ValidationXmlSerialization.SaveValidationOutputAsXmlString(validationOutput);
            return validate;
        }

        /// <summary>
        /// Saves the kernel model as an xml input file.
        /// </summary>
        /// <param name="kernelModel">The input model to save.</param>
        /// <param name="filename">Filename. The extension will be set to skx.</param>
        public static void SaveKernelModelAsXml(KernelModel kernelModel, string filename)
        {
            MacroStabilityInterfaceHelper.SaveKernelModelAsXml(kernelModel, filename);
        }

        /// <summary>
        /// Exactly one of the five stress fields receives the value, and the others are left
        /// unchanged.
        /// </summary>
        private void SetYieldStressPointValue(StressValue stressPoint, YieldStressPointType yieldStressPoint, StressValueType stressValueType)
        {
            switch (stressValueType)
            {
                case StressValueType.YieldStress:
                    stressPoint.YieldStress = yieldStressPoint.Value;
                    break;
                case StressValueType.MeasuredStress:
                    stressPoint.MeasuredStress = yieldStressPoint.Value;
                    break;
                case StressValueType.POP:
                    stressPoint.POP = yieldStressPoint.Value;
                    break;
                case StressValueType.OCR:
                    stressPoint.OCR = yieldStressPoint.Value;
                    break;
                case StressValueType.Qt:
                    stressPoint.Qt = yieldStressPoint.Value;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(stressValueType), stressValueType, null);
            }
        }

        private void FillStabilityPreProcessingOutput()
        {
            // The waternet comes from the first location of the last construction stage, whatever
            // stage count the model has.
            KernelModel.StabilityOutputModel.PreProcessingOutput.Waternet = KernelModel.PreprocessingModel.PreProcessingConstructionStages.Last().Locations.First().Waternet;

            switch (KernelModel.StabilityModel.ModelOption)
            {
                case ModelOptions.Bishop:
                case ModelOptions.Fellenius:
                    // Bishop and Fellenius both report the single slip circle.
                    KernelModel.StabilityOutputModel.PreProcessingOutput.BishopCalculationCircle = KernelModel.StabilityModel.SlipCircle;
                    break;
                case ModelOptions.Uplift:
                    KernelModel.StabilityOutputModel.PreProcessingOutput.SlipPlaneUpliftVan = KernelModel.StabilityModel.SlipPlaneUpliftVan;
                    break;
                case ModelOptions.Spencer:
                    // The planes are appended, so each preprocessing pass into the same output
                    // model adds them again. Calculate avoids this by starting from a new output
                    // model.
                    KernelModel.StabilityOutputModel.PreProcessingOutput.SpencerSlipPlanes.AddRange(KernelModel.StabilityModel.SpencerSlipPlanes);
                    break;
                default:
                    // The waternet has already been copied when this throws.
                    throw new ArgumentException(string.Format("Model '{0}' is not supported", KernelModel.StabilityModel.ModelOption));
            }

            // The entry range is taken from the left-side slip plane limits.
            KernelModel.StabilityOutputModel.PreProcessingOutput.XEntryMin = KernelModel.StabilityModel.SlipPlaneConstraints.XLeftMin;
            KernelModel.StabilityOutputModel.PreProcessingOutput.XEntryMax = KernelModel.StabilityModel.SlipPlaneConstraints.XLeftMax;
        }

        private void FillStabilityOutput(StabilityModel stabilityModel, StabilityCalculation calculation)
        {
            KernelModel.StabilityOutputModel.VersionInfo = KernelModel.ModelVersionInfo;
            KernelModel.StabilityOutputModel.ModelOption = stabilityModel.ModelOption;
            KernelModel.StabilityOutputModel.MinimumSlidingCurve = stabilityModel.MinimumSafetyCurve;
            // SafetyFactor and ZValue are NaN when no minimum curve was found.
            KernelModel.StabilityOutputModel.SafetyFactor = stabilityModel.MinimumSafetyCurve != null ? stabilityModel.MinimumSafetyCurve.SafetyFactor : double.NaN;
            // ZValue is the safety factor minus one. For example, 1.25 gives 0.25, and any factor
            // below 1 gives a negative value.
            KernelModel.StabilityOutputModel.ZValue = stabilityModel.MinimumSafetyCurve != null ? stabilityModel.MinimumSafetyCurve.SafetyFactor - 1 : double.NaN;
            // Succeeded depends only on whether a minimum curve exists, not on the calculation
            // result that Calculate returns.
            KernelModel.StabilityOutputModel.Succeeded = stabilityModel.MinimumSafetyCurve != null;
            if (calculation.LogMessages.Count > 0)
            {
                KernelModel.StabilityOutputModel.LogMessages.AddRange(calculation.LogMessages);
            }
        }
    }
}
