/*
 * Wraps one stability kernel model built from XML input and runs validation, the stability
 * calculation, waternet creation and stress queries against it. Validate and Calculate both rerun
 * preprocessing through HandlePreProcessing. That step updates the stability model from the
 * preprocessing model and copies the waternet, slip plane data and entry bounds into
 * KernelModel.StabilityOutputModel. Results are converted to XML types or strings through
 * XmlConversion and the serialization classes. The stress and yield-point queries keep a stress
 * calculation, a preprocessor and a stress model cached between calls, and ResetCalculations or a
 * change of construction stage drops all three.
 */
using System;
using System.Collections.Generic;
using System.IO;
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
using Quarovan.WaternetCreator.Creator;
using StressValueType = Quarovan.MacroStability.Io.XmlInput.StressValueType;

namespace Quarovan.MacroStability.Interface
{
    /// <summary>
    /// Entry point for all handling regarding stability models.
    /// </summary>
    public class MacroStabilityInterface
    {
        /// <summary>
        /// Cached between CalculateStressesOnVertical calls for the same stage. It is built from
        /// the stress models of stage 0 up to that stage.
        /// </summary>
        private Quarovan.SoilStress.Calculation.StressCalculation stressCalculation;
        /// <summary>
        /// Preprocessor reused by CalculateYieldStressPointPop. It is separate from the local one
        /// that HandlePreProcessing creates on every call.
        /// </summary>
        private Quarovan.MacroStability.Preprocessing.StabilityPreprocessor stabilityPreprocessor;
        /// <summary>
        /// Stress model of construction stage 0, cached for yield stress point updates.
        /// </summary>
        private Quarovan.SoilStress.Data.StressModel stressModel;
        /// <summary>
        /// Stage used by the last stress-on-vertical query. The value -1 means none yet, so the
        /// first call with any index of zero or more resets the caches.
        /// </summary>
        private int previousStageIndex = -1;

        /// <summary>
        /// Constructor, will build up a stability input model based on 'modelInput'
        /// </summary>
        /// <param name="modelInput">XML string with stability input data</param>
        /// <exception cref="ArgumentException">When <paramref name="modelInput"/> is empty.</exception>
        public MacroStabilityInterface(string modelInput)
        {
            // Both null and an empty string fail here. Whitespace or malformed XML passes this
            // check and fails later, in deserialization.
            if (string.IsNullOrEmpty(modelInput))
            {
                throw new ArgumentException(@"Error: empty input string");
            }

            // Parses the XML with DTD processing prohibited and no resolver.
            FullInputModelType fullInputModel =
                MacroStabilityXmlSerialization.LoadInputFromXmlString(modelInput);

            // The domain model is built once, and every later call works on this KernelModel.
            KernelModel = XmlConversion.FillDomainFromXmlInput.CreateKernelModel(fullInputModel);
        }

        /// <summary>
        /// Constructor, will build up a stability input model based on 'modelInput'
        /// </summary>
        /// <param name="modelInput">Stability input data</param>
        /// <exception cref="ArgumentException">When <paramref name="modelInput"/> is null.</exception>
        public MacroStabilityInterface(FullInputModelType modelInput)
        {
            // Only null is rejected here; the model's content is checked later by Validate.
            if (modelInput == null)
            {
                throw new ArgumentException(@"Error: empty input model");
            }

            KernelModel = XmlConversion.FillDomainFromXmlInput.CreateKernelModel(modelInput);
        }

        /// <summary>
        /// Gets the KernelModel used by the <see cref="MacroStabilityInterface"/>.
        /// </summary>
        /// <remarks>
        /// For internal testing purposes only.
        /// </remarks>
        public Kernel.KernelModel KernelModel { get; }

        /// <summary>
        /// Validates the stability input.
        /// </summary>
        /// <param name="validationMessagesXml">The XML of the validation messages.</param>
        /// <returns><c>True</c> if the stability input is valid, otherwise <c>False</c>.</returns>
        public bool Validate(out string validationMessagesXml)
        {
            // Delegates to the typed overload and then serializes its messages, so both overloads
            // agree on validity.
            var isValid = Validate(out ValidationOutputType validationOutput);

            validationMessagesXml =
                ValidationXmlSerialization.SaveValidationOutputAsXmlString(validationOutput);

            return isValid;
        }

        /// <summary>
        /// Validates the stability input.
        /// </summary>
        /// <param name="validationOutput">The validation messages.</param>
        /// <returns><c>True</c> if the stability input is valid, otherwise <c>False</c>.</returns>
        public bool Validate(out ValidationOutputType validationOutput)
        {
            // Preprocessing runs first so the validators see the updated stability model. It also
            // overwrites the preprocessing fields of the current output model.
            HandlePreProcessing();

            var isValid = true;

            // ToList gives a mutable list, so waternet and geometry results can be appended to it.
            var stabilityModelValidationResults =
                Validator.Validate(KernelModel).ToList();

            // Validate waternet creator input also.
            var numberOfConstructionStages = KernelModel.PreprocessingModel.PreProcessingConstructionStages.Count;
            for (var constructionStageIndex = 0; constructionStageIndex < numberOfConstructionStages; constructionStageIndex++)
            {
                // Only the first location of each stage is checked for the waternet flag. Stages
                // without the flag add no waternet messages.
                var hasCreateWaternet = KernelModel
                    .PreprocessingModel.PreProcessingConstructionStages[constructionStageIndex]
                    .Locations[0].CreateWaternet;
                if (hasCreateWaternet)
                {
                    var waternetValidationResult =
                        GetWaternetCreatorInputValidationResults(constructionStageIndex);

                    stabilityModelValidationResults.AddRange(waternetValidationResult);
                }
            }

            // Validate the geometry explicitly since this should result in errors instead
            // of critical warnings when it is outside of 'ideal' boundaries.
            var geometryValidator = new Calculation.GeometryValidator(
                KernelModel.StabilityModel.LastStage.SoilProfile.Geometry);
            // Only the geometry of the last stage is checked here.
            var geometryValidationResults = geometryValidator.Validate();
            stabilityModelValidationResults.AddRange(geometryValidationResults);

            // A single Error makes the input invalid; messages of any other type leave it valid.
            if (stabilityModelValidationResults.Any(p => p.MessageType == ValidationResultType.Error))
            {
                isValid = false;
            }

            // All messages are returned, whatever their type, even when the input is valid.
            validationOutput = XmlConversion.FillValidationOutputFromDomain
                .CreateValidationOutput(stabilityModelValidationResults.ToArray());

            return isValid;
        }

        /// <summary>
        /// Calculates by this stability input.
        /// </summary>
        /// <param name="outputXml">The output in xml format</param>
        /// <returns>The output in <see cref="Result"/> format</returns>
        public Result Calculate(out string outputXml)
        {
            // Stays empty when the typed overload gives no output.
            outputXml = "";

            var resultCode = Calculate(out FullOutputModelType resultedStabilityOutput);
            if (resultedStabilityOutput != null)
            {
                outputXml = MacroStabilityXmlSerialization.SaveOutputAsXmlString(resultedStabilityOutput);
            }

            return resultCode;
        }

        /// <summary>
        /// Calculates by this stability input.
        /// </summary>
        /// <param name="output">The output</param>
        /// <returns>The output in <see cref="Result"/> format</returns>
        public Result Calculate(out FullOutputModelType output)
        {
            // A fresh output model per run keeps log messages from an earlier run from piling up
            // in the get-only list. It must exist before HandlePreProcessing, which writes into
            // it.
            output = null;
            KernelModel.StabilityOutputModel = new StabilityOutputModel();

            HandlePreProcessing();

            StabilityCalculation calculation = new StabilityCalculation();
            // The three null arguments are passed as they stand. FillStabilityOutput then reads
            // the stability model together with the calculation's log and slip planes.
            var calculationResult = calculation.RunCalculation(KernelModel.StabilityModel, null, null, null);
            StabilityModel stabilityModel = KernelModel.StabilityModel;
            FillStabilityOutput(stabilityModel, calculation);
            output = XmlConversion.FillXmlOutputFromDomain.CreateStabilityOutput
            (KernelModel.StabilityOutputModel);
            // The returned code comes from the calculation result, not from Succeeded. Output is
            // built whether or not a minimum curve was found.
            return XmlConversion.ConversionHelper.ConvertToOutputType(calculationResult);
        }

        /// <summary>
        /// Drops all three caches, and the next stress or yield query rebuilds them from the
        /// current KernelModel. Changes to that model reach those queries only after a reset.
        /// </summary>
        public void ResetCalculations()
        {
            stressCalculation = null;
            stabilityPreprocessor = null;
            stressModel = null;
        }

        /// <summary>
        /// Collects stresses along the vertical at xCoordinate for the given stage, in the reverse
        /// of the order GetVerticalStressLine gives. It always returns true.
        /// </summary>
        public bool CalculateStressesOnVertical(int constructionStageIndex, double xCoordinate, out StressesOnVertical stressesOnVertical)
        {
            stressesOnVertical = new StressesOnVertical();
            // A different stage needs a calculation built from a different set of stage stress
            // models. The reset also drops the yield-point caches.
            if (previousStageIndex != constructionStageIndex)
            {
                this.ResetCalculations();
                previousStageIndex = constructionStageIndex;
            }

            // Stress models of every stage up to and including the requested one, in stage order;
            // for example, index 2 takes stages 0, 1 and 2. They are built on every call but used
            // only when no calculation is cached.
            var stressModels = KernelModel.StabilityModel.ConstructionStages
                .Take(constructionStageIndex + 1)
                .Select(cs => cs.GetStressModel())
                .ToArray();

            var currentConstructionStage = KernelModel.StabilityModel.ConstructionStages[constructionStageIndex];
            var geometry = currentConstructionStage.SoilProfile.Geometry;

            if (stressCalculation == null)
            {
                // MinimumEffectiveStress is read only when the cache is empty, so a later change
                // has no effect until a reset.
                stressCalculation = new Quarovan.SoilStress.Calculation.StressCalculation(KernelModel.StabilityModel.MinimumEffectiveStress, stressModels);
            }
            var stressPoints = stressCalculation.GetVerticalStressLine(xCoordinate);

            // When the geometry bottom was adjusted, points are cut at the original bottom rather
            // than the adjusted one.
            var bottom = geometry.IsBottomAdjusted ? geometry.OriginalBottom : geometry.Bottom;
            // Points with a NaN depth or lying below the bottom are dropped, and a point exactly
            // at the bottom is kept. For example, with a bottom of -20, points at -19.5 and -20
            // pass and -20.1 does not.
            var filteredStressPoints = stressPoints.Where(p => !double.IsNaN(p.Z) && (p.Z >= bottom));
            foreach (var filteredStressPoint in filteredStressPoints)
            {

                var stressData = new StressData() {
                    ZCoordinate = filteredStressPoint.Z,
                    IsMeshPoint = filteredStressPoint.IsMeshPoint,
                    PorePressure = filteredStressPoint.TotalPorePressure,
                    TotalPressure = filteredStressPoint.TotalStress,
                    EffectiveStress = filteredStressPoint.EffectiveStress,
                    YieldStress = filteredStressPoint.YieldStress,
                    LoadStress = filteredStressPoint.LoadsPressure,
                    ExcessPorePressure = filteredStressPoint.ExcessPorePressure,
                    HydraulicPorePressure = filteredStressPoint.HydraulicPorePressure,
                    POP = filteredStressPoint.POP
                };
                stressesOnVertical.AddStressPoint(stressData);
            }

            // Reverses the collected list in place, after all points are added.
            stressesOnVertical.StressDataList.Reverse();
            return true;
        }

        /// <summary>
        /// Sets one stress value of the given kind on a domain copy of the point and lets the
        /// preprocessor update it against the stage 0 stress model. It then writes the resulting
        /// POP back into yieldStressPoint.Value and always returns true.
        /// </summary>
        public bool CalculateYieldStressPointPop(YieldStressPointType yieldStressPoint, StressValueType stressValueType, double minimumEffectiveStress = 0.0)
        {
            // Always uses stage 0, whatever stage CalculateStressesOnVertical last used, and stays
            // cached until ResetCalculations.
            if (stressModel == null)
            {
                stressModel = KernelModel.StabilityModel.ConstructionStages[0].GetStressModel();
            }

            if (stabilityPreprocessor == null)
            {
                stabilityPreprocessor = new Quarovan.MacroStability.Preprocessing.StabilityPreprocessor();
            }

            var domainYieldStressPoint = new YieldStressPoint()
            {
                X = yieldStressPoint.X,
                Z = yieldStressPoint.Z,
                AboveLine = yieldStressPoint.AboveLine,
                BelowLine = yieldStressPoint.BelowLine,
            };

            // Only the field that matches stressValueType is set, and an unknown type throws
            // before the preprocessor runs.
            SetYieldStressPointValue(domainYieldStressPoint, yieldStressPoint, stressValueType);
            stabilityPreprocessor.UpdateYieldStressPoint(domainYieldStressPoint, XmlConversion.ConversionHelper.ConvertToDomainType(stressValueType), stressModel, minimumEffectiveStress);

            // The input Value is replaced by the POP, whatever kind of value it held on entry.
            yieldStressPoint.Value = domainYieldStressPoint.POP;
            return true;
        }

        /// <summary>
        /// Serializes the output whatever flag the typed overload returns, so the log messages
        /// reach the caller.
        /// </summary>
        public bool CalculateWaternet(int constructionStageIndex, out string waternetOutputXml)
        {
            var calculationResult = CalculateWaternet
                (constructionStageIndex, out WaternetCreatorOutputType waternetOutput);

            waternetOutputXml = WaternetCreatorOutputXmlSerialization
                .SaveWaternetCreatorOutputAsXmlString(waternetOutput);

            return calculationResult;
        }

        /// <summary>
        /// Builds a new waternet for the stage from the first location's preprocessing input. The
        /// stage's current waternet supplies only its name.
        /// </summary>
        public bool CalculateWaternet(int constructionStageIndex, out WaternetCreatorOutputType waternetOutput)
        {
            var returnValue = false;

            // Create the Waternet which will become the output.
            var outputWaternet = new Waternet();
            
            // Get waternet input from the construction stages.
            var waternetModelInput = KernelModel.PreprocessingModel.
                PreProcessingConstructionStages[constructionStageIndex].Locations[0];

            // Use name from the input waternet, if available.
            var inputWaternet = KernelModel.StabilityModel.ConstructionStages[constructionStageIndex]
                .GeotechnicsData.CurrentWaternet;
            // The name stays empty when the stage has no current waternet.
            outputWaternet.Name = inputWaternet != null ? inputWaternet.Name : "";

            // Create an instance of the waternet creator.
            var waternetCreator = new WaternetCreator.Creator.WaternetCreator();
            // An exception becomes an Error log message and leaves returnValue false, so the
            // caller gets output instead of an exception.
            try
            {
                // Try to update the waternet.
                waternetCreator.TryToUpdateWaterNet(outputWaternet, waternetModelInput);

                // The calculation was only successful if there were no errors in the log messages.
                returnValue =
                    waternetCreator.LogMessages.FindAll(lm => lm.MessageType == LogMessageType.Error)
                        .Count == 0;
            }
            catch (Exception e)
            {
                // Add exceptions to the logmessages.
                waternetCreator.LogMessages.Add(
                    new LogMessage
                    {
                        MessageType = LogMessageType.Error,
                        Message = e.Message
                    });
            }

            // Converts the waternet, even if only partly filled, together with all log messages.
            waternetOutput = XmlConversion.FillWaternetCreatorOutputFromDomain
                .CreateWaternetCreatorOutput(outputWaternet, waternetCreator.LogMessages);

            // True only when no Error was logged, no exception occurred and the conversion gave
            // output.
            return returnValue && waternetOutput != null;
        }

        /// <summary>
        /// String form of the typed overload below.
        /// </summary>
        public bool ValidateWaternetCreatorInput(int constructionStageIndex, out string validationMessagesXml)
        {
            var isValid = ValidateWaternetCreatorInput
                (constructionStageIndex, out ValidationOutputType validationOutput);
            validationMessagesXml =
                ValidationXmlSerialization.SaveValidationOutputAsXmlString(validationOutput);

            return isValid;
        }

        public bool ValidateWaternetCreatorInput
            (int constructionStageIndex, out ValidationOutputType validationOutput)
        {
            var isValid = true;
            var waternetValidationResult =
                GetWaternetCreatorInputValidationResults(constructionStageIndex);

            // A single Error fails validation; other messages are returned but do not change the
            // result.
            if (waternetValidationResult.Any(p => p.MessageType == ValidationResultType.Error))
            {
                isValid = false;
            }

            var validationResults = waternetValidationResult.ToArray();
            validationOutput = XmlConversion.FillValidationOutputFromDomain.CreateValidationOutput(validationResults);

            return isValid;
        }

        /// <summary>
        /// Builds a second kernel model from the XML input form of this one, as if it were loaded
        /// from that input.
        /// </summary>
        public Kernel.KernelModel CreateKernelModelBasedOnInputOfGivenModel()
        {
            var kernelModelBasedOnInputOfGivenModel = XmlConversion.FillDomainFromXmlInput.CreateKernelModel(
            XmlConversion.FillXmlInputFromDomain.CreateStabilityInput(this.KernelModel));

            return kernelModelBasedOnInputOfGivenModel;
        }

        /// <summary>
        /// Static shortcut to the helper; the extension of filename is replaced by .skx.
        /// </summary>
        public static void SaveKernelModelAsXml(
            Kernel.KernelModel kernelModel, string filename)
        {
            MacroStabilityInterfaceHelper.SaveKernelModelAsXml(kernelModel, filename);
        }

        /// <summary>
        /// Creates a new preprocessor on each call, unlike the cached one used for yield points.
        /// The output fill writes into whatever StabilityOutputModel the kernel model holds at that
        /// moment.
        /// </summary>
        internal void HandlePreProcessing()
        {
            var stabilityPreprocessor = new Quarovan.MacroStability.Preprocessing.StabilityPreprocessor();

            stabilityPreprocessor.Update(KernelModel.StabilityModel, KernelModel.PreprocessingModel);

            FillStabilityPreProcessingOutput();
        }

        /// <summary>
        /// Validates only the first location of the stage.
        /// </summary>
        private ValidationResult[] GetWaternetCreatorInputValidationResults(int constructionStageIndex)
        {
            var waternetInputValidator = new WaternetModelInputValidator(
                    KernelModel.PreprocessingModel.PreProcessingConstructionStages[constructionStageIndex]
                        .Locations[0]);
            return waternetInputValidator.Validate();
        }

        /// <summary>
        /// Maps the XML stress kind onto the matching domain field. For example, OCR with a Value
        /// of 1.5 sets stressPoint.OCR to 1.5 and leaves the other fields as initialized.
        /// </summary>
        private void SetYieldStressPointValue(StressValue stressPoint, YieldStressPointType yieldStressPoint, StressValueType stressValueType)
        {
            switch (stressValueType)
            {
                case StressValueType.Yield:
                    stressPoint.YieldStress = yieldStressPoint.Value;
                    break;
                case StressValueType.Measured:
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

        /// <summary>
        /// Copies the last stage's waternet and the slip plane definition for the current model
        /// option into the output. Any option other than the four listed throws.
        /// </summary>
        private void FillStabilityPreProcessingOutput()
        {
            // Copy the waternet of the last construction stage to the output object.
            KernelModel.StabilityOutputModel.PreProcessingOutput.Waternet =
                KernelModel.PreprocessingModel.PreProcessingConstructionStages.Last().Locations.First().Waternet;

            switch (KernelModel.StabilityModel.ModelOption)
            {
                // Bishop and Fellenius share the same slip circle definition.
                case ModelOptions.Bishop:
                case ModelOptions.Fellenius:
                    KernelModel.StabilityOutputModel.PreProcessingOutput.BishopCalculationCircle =
                        KernelModel.StabilityModel.SlipCircle;
                    break;
                case ModelOptions.UpliftVan:
                    KernelModel.StabilityOutputModel.PreProcessingOutput.SlipPlaneUpliftVan =
                        KernelModel.StabilityModel.SlipPlaneUpliftVan;
                    break;
                case ModelOptions.Spencer:
                    // Appends to the existing list, where the other cases replace a reference.
                    KernelModel.StabilityOutputModel.PreProcessingOutput.SpencerSlipPlanes.
                        AddRange(KernelModel.StabilityModel.SpencerSlipPlanes);
                    break;
                default:
                    throw new ArgumentException($"Model '{KernelModel.StabilityModel.ModelOption}' is not supported");
            }

            // Only the left-side limits of the slip plane constraints are copied, as the entry
            // bounds.
            KernelModel.StabilityOutputModel.PreProcessingOutput.XEntryMin =
                KernelModel.StabilityModel.SlipPlaneConstraints.XLeftMin;
            KernelModel.StabilityOutputModel.PreProcessingOutput.XEntryMax =
                KernelModel.StabilityModel.SlipPlaneConstraints.XLeftMax;
        }

        private void FillStabilityOutput(StabilityModel stabilityModel, StabilityCalculation calculation)
	    {
		    // Replaces the default VersionInfo instance created with the output model.
		    KernelModel.StabilityOutputModel.VersionInfo = KernelModel.ModelVersionInfo;

		    KernelModel.StabilityOutputModel.ModelOption = stabilityModel.ModelOption;

		    KernelModel.StabilityOutputModel.MinimumSlidingCurve = stabilityModel.MinimumSafetyCurve;

		    // Without a minimum curve, the safety factor and Z are both NaN and Succeeded is
		    // false.
		    KernelModel.StabilityOutputModel.SafetyFactor =
			    stabilityModel.MinimumSafetyCurve != null
				    ? stabilityModel.MinimumSafetyCurve.SafetyFactor
				    : double.NaN;

		    // Z is the safety factor minus one. For example, a safety factor of 1.25 gives Z =
		    // 0.25, and 0.9 gives -0.1.
		    KernelModel.StabilityOutputModel.ZValue =
			    stabilityModel.MinimumSafetyCurve != null
				    ? stabilityModel.MinimumSafetyCurve.SafetyFactor - 1
				    : double.NaN;

		    KernelModel.StabilityOutputModel.Succeeded = stabilityModel.MinimumSafetyCurve != null;

		    // Appends, so messages already in the output list are kept.
		    if (calculation.LogMessages.Count > 0)
		    {
			    KernelModel.StabilityOutputModel.LogMessages.AddRange(calculation.LogMessages);
		    }
            // When the calculation gives no slip planes, CalculatedSlipPlanes keeps its earlier
            // value, which is null for the new output model made in Calculate.
            if (calculation.CalculatedSlipPlanes != null)
            {
                switch (stabilityModel.ModelOption)
                {
                    case ModelOptions.Bishop:
                        KernelModel.StabilityOutputModel.CalculatedSlipPlanes = new List<ICalculatedSlipPlane>();
                        foreach (var csp in calculation.CalculatedSlipPlanes)
                        {
                            // A plane of another type becomes a null entry, because as yields null
                            // on a mismatch. In each of these three cases the list length equals
                            // the calculation's count.
                            var cspBishop = csp as BishopCalculatedSlipPlane;
                            KernelModel.StabilityOutputModel.CalculatedSlipPlanes.Add(cspBishop);
                        }
                        break;
                    case ModelOptions.UpliftVan:
                        KernelModel.StabilityOutputModel.CalculatedSlipPlanes = new List<ICalculatedSlipPlane>();
                        foreach (var csp in calculation.CalculatedSlipPlanes)
                        {
                            var cspUVL = csp as UpliftVanCalculatedSlipPlane;
                            KernelModel.StabilityOutputModel.CalculatedSlipPlanes.Add(cspUVL);
                        }
                        break;
                    case ModelOptions.Spencer:
                        KernelModel.StabilityOutputModel.CalculatedSlipPlanes = new List<ICalculatedSlipPlane>();
                        foreach (var csp in calculation.CalculatedSlipPlanes)
                        {
                            var cspSpencer = csp as SpencerCalculatedSlipPlane;
                            KernelModel.StabilityOutputModel.CalculatedSlipPlanes.Add(cspSpencer);
                        }
                        break;
                    // Fellenius and any other option leave CalculatedSlipPlanes unset.
                    default:
                        break;
                }

            }
	    }
    }

    /// <summary>
    /// Converts a kernel model back to the XML input type and writes it to disk.
    /// </summary>
    public static class MacroStabilityInterfaceHelper
    {
        public static void SaveKernelModelAsXml(
            Kernel.KernelModel kernelModel, string filename)
        {
            // ChangeExtension replaces or adds the extension, so model.xml becomes model.skx. The
            // variable holds the full path, not just the extension.
            string extension = Path.ChangeExtension(filename, ".skx");
            var fullInputModel = XmlConversion.FillXmlInputFromDomain.CreateStabilityInput(kernelModel);
            MacroStabilityXmlSerialization.SaveInputAsXmlFile(extension, fullInputModel);
        }
    }
}
