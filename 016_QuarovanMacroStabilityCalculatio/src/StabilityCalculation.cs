/*
 * Runs a macro-stability analysis on a StabilityModel and reports an outcome together with log
 * messages. It builds one stress model per construction stage and wraps them in a shared stress
 * calculation. A moments calculation is built from the last stage. A sliding curve calculation is
 * chosen by model option and handed, with a search algorithm and an optional final search, to a
 * sliding curves processor. The processor's result becomes the model's minimum safety curve.
 * Messages from the calculation and from every validator are gathered into LogMessages, and at the
 * end they are passed to the textual progress callback if one is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geo.Common.Standard;
using Quarovan.MacroStability.Data;
using Quarovan.SearchAlgorithms;
using Quarovan.SoilStress.Calculation;
using Quarovan.SoilStress.Data;
using SoilStress;

namespace Quarovan.MacroStability.Calculation
{
    public class StabilityCalculation
    {
        public CalculationResult RunCalculation(
            StabilityModel stabilityModel, DoProgress doProgress = null, DoTextualProgress doTextualProgress = null, DoBestResultProgress doBestResultProgress = null)
        {
            // result is set on every path: Succeeded or RunFailed inside the try, UnexpectedError
            // in the catch. Any exception in the try, such as NotImplementedException from
            // GetStabilityCalculation, becomes a single error message instead of escaping.
            CalculationResult result;
            try
            {
                // Clearing first keeps messages from an earlier run on the same instance from
                // being reported again.
                LogMessages.Clear();

                stabilityModel.Update();

                // Create a list of stress models
                List<StressModel> stressModels = new List<StressModel>();
                // Stage order is kept, so the last stress model in the list belongs to the last
                // stage.
                for (var i = 0; i < stabilityModel.ConstructionStages.Count; i++)
                {
                    stressModels.Add(stabilityModel.ConstructionStages[i].GetStressModel());
                }

                // Create the stress calculation class
                var stressCalculation = new StressCalculation(stressModels.ToArray());

                // Create the moments calculation
                var mc = new StressMomentsCalculation(
                    stabilityModel.LastStage.GetStressMomentsModel(), stressCalculation);

                SlidingCurveCalculation calculation = GetStabilityCalculation(stabilityModel.ModelOption);
                calculation.StressCalculation = stressCalculation;
                calculation.MomentsCalculation = mc;
                // The StressModel property of the calculation defaults to the last entry of this
                // list, so the list is filled here.
                calculation.StressModels.AddRange(stressModels);

                SlidingCurvesProcessor calcCaller = new SlidingCurvesProcessor();
                calcCaller.Initialize(stabilityModel);
                calcCaller.Calculation = calculation;
                calcCaller.SearchAlgorithm = GetSearchAlgorithm(stabilityModel);
                calcCaller.FinalSearchAlgorithm = GetFinalSearchAlgorithm(stabilityModel);
                // This is null when no valid curve was found, which is checked below.
                stabilityModel.MinimumSafetyCurve = calcCaller.Calculate(
                    doProgress, doTextualProgress, doBestResultProgress);
                LogMessages.AddRange(calculation.LogMessages);

                // Validator messages are logged as warnings, after the calculation's own messages.
                foreach (var validator in calcCaller.SlidingCurveValidators)
                {
                    foreach (string message in validator.GetLogMessages())
                    {
                        LogMessages.Add(new LogMessage(LogMessageType.Warning, this, message));
                    }
                }

                result = CalculationResult.Succeeded;
                // Finishing without a minimum curve throws nothing; it yields RunFailed with a
                // translated error message.
                if (stabilityModel.MinimumSafetyCurve == null)
                {
                    var message = new LogMessage(
                        LogMessageType.Error, this, LocalizationManager.GetTranslatedText(this, "NoValidSlipCircles"));
                    LogMessages.Add(message);
                    result = CalculationResult.RunFailed;
                }
            }
            catch (Exception exception)
            {
                var message = new LogMessage(LogMessageType.Error, this, exception.Message);
                LogMessages.Add(message);
                result = CalculationResult.UnexpectedError;
            }

            // Messages are sent only once the run ends, including any error from the catch, in the
            // order they were added.
            if (doTextualProgress != null)
            {
                foreach (var message in LogMessages)
                {
                    doTextualProgress(message.GetFullText());
                }
            }
            return result;
        }

        public List<LogMessage> LogMessages { get; } = new List<LogMessage>();

        /// <summary>
        /// Both Bishop options use BishopCalculation, with true passed only for
        /// BishopCurvedSlipPlanes. Any other option throws NotImplementedException, which
        /// RunCalculation turns into UnexpectedError.
        /// </summary>
        public SlidingCurveCalculation GetStabilityCalculation(ModelOptions option)
        {
            switch (option)
            {
                case ModelOptions.UpliftVan:
                    return new UpliftVanCalculation();
                case ModelOptions.Bishop:
                    return new BishopCalculation(false);
                case ModelOptions.BishopCurvedSlipPlanes:
                    return new BishopCalculation(true);
                case ModelOptions.Spencer:
                    return new SpencerCalculation();
                default:
                    throw new NotImplementedException(option.ToString());
            }
        }

        /// <summary>
        /// Genetic, Beeswarm and Levenberg-Marquardt searches take their options from the model. An
        /// unlisted value returns null, and that null is handed to the processor as is.
        /// </summary>
        private ExtremeSearchAlgorithm GetSearchAlgorithm(StabilityModel stabilityModel)
        {
            switch (stabilityModel.SearchAlgorithm)
            {
                case SearchAlgorithm.Single:
                    return new SingleSearch();
                case SearchAlgorithm.GridSearch:
                    return new GridSearch();
                case SearchAlgorithm.GeneticSearch:
                    return new GeneticAlgorithm
                    {
                        GeneticAlgorithmOptions = stabilityModel.GeneticAlgorithmOptions
                    };
                case SearchAlgorithm.BeeswarmSearch:
                    return new Beeswarm()
                    {
                        Options = stabilityModel.BeeswarmOptions
                    };
                case SearchAlgorithm.LevenbergSearch:
                    var result = new LevenbergMarquardtExtreme();
                    result.Options = stabilityModel.LevenbergMarquardtOptions;
                    return result;
            }
            return null;
        }

        /// <summary>
        /// The Levenberg-Marquardt final refinement is created only when the model flag is set;
        /// otherwise the final search is null.
        /// </summary>
        private ExtremeSearchAlgorithm GetFinalSearchAlgorithm(StabilityModel stabilityModel)
        {
            if (stabilityModel.FinalizeWithLevenbergMarquardt)
            {
                var result = new LevenbergMarquardtExtreme();
                result.Options = stabilityModel.LevenbergMarquardtOptions;
                return result;
            }
            return null;
        }
    }
}
