/*
 * Validates the last stage's soil profile geometry, then builds one stress model per construction
 * stage and feeds them to a shared stress calculation. It picks a sliding-curve calculation from
 * the model option and hands it, with the chosen search algorithms, to a SlidingCurvesProcessor
 * that searches for the curve with the minimum safety factor. Messages from geometry validation,
 * the sliding-curve calculation and the curve validators are collected in LogMessages. Any
 * exception during the run becomes an error log entry and an UnexpectedError result, so callers
 * get a result value rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.SearchAlgorithms;
using Quarovan.SoilStress.Calculation;
using Quarovan.SoilStress.Data;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
using Quarovan.MacroStability.Data;

namespace Quarovan.MacroStability.Calculation
{
    /// <summary>
    /// A StabilityCalculation object can be used to perform a stability calculation. The result of the
    /// calculation is a factor of safety.
    /// </summary>
    public class StabilityCalculation
    {
        /// <summary>
        /// The log messages.
        /// </summary>
        public List<LogMessage> LogMessages { get; } = new List<LogMessage>();

        /// <summary>
        /// Stays null until a run gets past the processor step; it is then replaced with the
        /// processor's list of calculated slip planes.
        /// </summary>
        public List<ICalculatedSlipPlane> CalculatedSlipPlanes { get; private set; }
        /// <summary>
        /// A Calculate method can be used to start a stability calculation using the Fellenius/Bishop methods, Spencer method or Uplift method.
        /// </summary>
        /// <param name="stabilityModel">stability model to use</param>
        /// <param name="doProgress">progress action</param>
        /// <param name="doTextualProgress">textual progress action</param>
        /// <param name="doBestResultProgress">delegate for best result found so far</param>
        /// <returns>success of calculation</returns>
        public CalculationResult RunCalculation(
            StabilityModel stabilityModel,
            DoProgress doProgress = null,
            DoTextualProgress doTextualProgress = null,
            DoBestResultProgress doBestResultProgress = null)
        {
            // Only the last construction stage's geometry is checked, and this check runs before
            // the try block, so invalid input returns without any stress or stability work.
            if (!ValidateGeometry(stabilityModel.LastStage.SoilProfile.Geometry))
            {
                return CalculationResult.InvalidInputData;
            }

            CalculationResult calculationResult;
            try
            {
                LogMessages.Clear();
                // The model is updated before any stage stress models or the stress-moments model
                // are taken from it.
                stabilityModel.Update();

                // StressCalculation 
                var stressModels = new List<StressModel>();

                // Stress models are added in construction stage order and passed as one array,
                // together with the minimum effective stress, to a single StressCalculation.
                for (var i = 0; i < stabilityModel.ConstructionStages.Count; i++)
                {
                    stressModels.Add(stabilityModel.ConstructionStages[i].GetStressModel());
                }

                var stressCalculation = new StressCalculation(stabilityModel.MinimumEffectiveStress, stressModels.ToArray());

                // Stability calculation
                stabilityModel.AdjustBottomForProfile();
                // The stress-moments model comes from the last stage only, while it uses the
                // stress calculation built from all stages.
                var stressMomentsCalculation = new StressMomentsCalculation(stabilityModel.LastStage.GetStressMomentsModel(), stressCalculation);
                // An unsupported model option throws NotImplementedException, which the general
                // catch below turns into UnexpectedError.
                SlidingCurveCalculation stabilityCalculation = GetStabilityCalculation(stabilityModel.ModelOption);

                stabilityCalculation.StressCalculation = stressCalculation;
                stabilityCalculation.MomentsCalculation = stressMomentsCalculation;
                stabilityCalculation.StressModels.AddRange(stressModels);

                var slidingSurface = new SlidingCurvesProcessor();
                slidingSurface.Initialize(stabilityModel);
                slidingSurface.Calculation = stabilityCalculation;
                // The main search algorithm can be null for an unmatched search option, and the
                // final algorithm is null unless Levenberg-Marquardt finalization is requested;
                // both are passed on as they are.
                slidingSurface.SearchAlgorithm = GetSearchAlgorithm(stabilityModel);
                slidingSurface.FinalSearchAlgorithm = GetFinalSearchAlgorithm(stabilityModel);
                // The curve with the lowest safety found is stored on the model; a null result is
                // handled below as a failed run.
                stabilityModel.MinimumSafetyCurve = slidingSurface.Calculate(doProgress, doTextualProgress, doBestResultProgress);
                CalculatedSlipPlanes = slidingSurface.CalculatedSlipPlanes;

                // The calculation's own messages come first, followed by every validator message,
                // each logged at Info level.
                LogMessages.AddRange(stabilityCalculation.LogMessages);
                foreach (ISlidingCurveValidator validator in slidingSurface.SlidingCurveValidators)
                {
                    foreach (string message in validator.GetLogMessages())
                    {
                        LogMessages.Add(new LogMessage(LogMessageType.Info, this, message));
                    }
                }

                calculationResult = CalculationResult.Succeeded;

                // Reaching this point without a minimum curve means no valid slip plane was found,
                // so the result is downgraded from Succeeded to RunFailed.
                if (stabilityModel.MinimumSafetyCurve == null)
                {
                    var logmessage = new LogMessage(LogMessageType.Error, this, LocalizationManager.GetTranslatedText(this, "NoValidSlipCircles"));
                    LogMessages.Add(logmessage);
                    calculationResult = CalculationResult.RunFailed;
                }
            }
            catch (OutOfMemoryException)
            {
                // OutOfMemoryException gets its own translated message; this handler must come
                // before the general Exception handler because it is the more specific type.
                var logmessage = new LogMessage(LogMessageType.Error, this, LocalizationManager.GetTranslatedText(this, "OutOfMemory"));
                LogMessages.Add(logmessage);
                calculationResult = CalculationResult.UnexpectedError;
            }
            catch (Exception ex)
            {
                // Any other failure is logged with the exception's own message text.
                var logmessage = new LogMessage(LogMessageType.Error, this, ex.Message);
                LogMessages.Add(logmessage);
                calculationResult = CalculationResult.UnexpectedError;
            }
            return calculationResult;
        }

        private SlidingCurveCalculation GetStabilityCalculation(ModelOptions option)
        {
            switch (option)
            {
                // Fellenius and Bishop share BishopCalculation, and the constructor flag selects
                // between them (false for Fellenius, true for Bishop).
                case ModelOptions.UpliftVan:
                    return new UpliftVanCalculation();
                case ModelOptions.Fellenius:
                    return new BishopCalculation(false);
                case ModelOptions.Bishop:
                    return new BishopCalculation(true);
                case ModelOptions.Spencer:
                    return new SpencerCalculation();
                default:
                    throw new NotImplementedException(option.ToString());
            }
        }

        private ExtremeSearchAlgorithm GetSearchAlgorithm(StabilityModel stabilityModel)
        {
            switch (stabilityModel.SearchAlgorithm)
            {
                case SearchAlgorithm.Single:
                    return new SingleSearch();
                case SearchAlgorithm.Grid:
                    return new GridSearch();
                case SearchAlgorithm.Genetic:
                    return new GeneticAlgorithm { GeneticAlgorithmOptions = stabilityModel.GeneticAlgorithmOptions };
                case SearchAlgorithm.Beeswarm:
                    return new Beeswarm() { Options = stabilityModel.BeeswarmOptions };
                case SearchAlgorithm.LevenbergMarquardt:
                    return new LevenbergMarquardtExtreme() { Options = stabilityModel.LevenbergMarquardtOptions };
                default:
                    // An unmatched search option yields null instead of an exception.
                    return null; 
            }
        }

        private ExtremeSearchAlgorithm GetFinalSearchAlgorithm(StabilityModel stabilityModel)
        {
            // Levenberg-Marquardt refinement is optional and reuses the same options object as the
            // main Levenberg-Marquardt search.
            if (stabilityModel.FinalizeWithLevenbergMarquardt)
            {
                return new LevenbergMarquardtExtreme() { Options = stabilityModel.LevenbergMarquardtOptions };
            }

            return null;
        }

        /// <summary>
        /// Each validation result is logged at the level matching its type, and results of any
        /// other type are skipped; only errors make the geometry invalid.
        /// </summary>
        private bool ValidateGeometry(GeometryData soilProfileGeometry)
        {
            GeometryValidator soilProfileGeometryValidator = new GeometryValidator(soilProfileGeometry);
            IValidationResult[] validationResults = soilProfileGeometryValidator.Validate();
            foreach (IValidationResult validationResult in validationResults)
            {
                switch (validationResult.MessageType)
                {
                    case ValidationResultType.Error:
                        LogMessages.Add(new LogMessage(LogMessageType.Error, this, validationResult.Text));
                        continue;
                    case ValidationResultType.Warning:
                        LogMessages.Add(new LogMessage(LogMessageType.Warning, this, validationResult.Text));         
                        continue;
                    case ValidationResultType.Info:
                        LogMessages.Add(new LogMessage(LogMessageType.Info, this, validationResult.Text));                    
                        continue;
                    default:
                        continue;
                }

            }

            // For example, two warnings and one info with no errors give a count of zero, so the
            // geometry is accepted.
            return validationResults.Where(m => m.MessageType == ValidationResultType.Error).ToList().Count == 0;
        }
    }


}
