/*
 * Runs a stability kernel model in two steps, preprocessing through a StabilityPreprocessor and
 * then the calculation through a StabilityCalculation, and gathers the log messages of both into
 * one list. The three update methods each create a fresh preprocessor to change the search area,
 * genetic algorithm options or Levenberg-Marquardt options of a model without running it.
 */
using System;
using System.Collections.Generic;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
using Quarovan.MacroStability.Calculation;
using Quarovan.MacroStability.Data;
using Quarovan.MacroStability.Preprocessing;
using Quarovan.SearchAlgorithms;

namespace Quarovan.MacroStability.Kernel
{
    public class KernelCalculation
    {
        /// <summary>
        /// Messages are appended on every Run and never cleared, so reusing one instance keeps the
        /// messages of earlier runs.
        /// </summary>
        public List<LogMessage> LogMessages { get; } = new List<LogMessage>();

        public CalculationResult Run(KernelModel model, DoProgress doProgress = null, DoTextualProgress doTextualProgress = null, DoBestResultProgress doBestResultProgress = null)
        {
            try
            {
                // First do the preprocessing
                var preprocessing = new StabilityPreprocessor();
                // The calculation below works on the same StabilityModel passed here, so
                // preprocessing has to happen first.
                preprocessing.Update(model.StabilityModel, model.PreprocessingModel);
                // Preprocessing messages are read from the preprocessing model, not from the
                // preprocessor.
                LogMessages.AddRange(model.PreprocessingModel.LogMessages);

                // Now do the actual calculation
                var calculation = new StabilityCalculation();
                var result = calculation.RunCalculation(model.StabilityModel, doProgress, doTextualProgress, doBestResultProgress);
                LogMessages.AddRange(calculation.LogMessages);

                return result;
            }
            catch (Exception e)
            {
                // An exception from either step lands here, is logged as an error, and is turned
                // into UnexpectedError instead of being rethrown, so callers must check the result
                // and LogMessages.
                var logMessage = new LogMessage(LogMessageType.Error, this, e.Message);
                LogMessages.Add(logMessage);
                return CalculationResult.UnexpectedError;
            }
        }

        public void UpdateSearchArea(StabilityModel stabilityModel, SurfaceLine2 surfaceLine, SearchAreaConditions searchAreaConditions)
        {
            var stabilityPreprocessor = new StabilityPreprocessor();
            stabilityPreprocessor.UpdateSearchArea(stabilityModel, surfaceLine, searchAreaConditions);
            return;
        }

        public void UpdateGeneticAlgorithmOptions(ModelOptions model, GeneticAlgorithmOptions options)
        {
            var stabilityPreprocessor = new StabilityPreprocessor();
            stabilityPreprocessor.UpdateGeneticAlgorithm(true, model, options);
            return;
        }

        public void UpdateLevenbergMarquardtOptions(ModelOptions model, LevenbergMarquardtOptions options)
        {
            var stabilityPreprocessor = new StabilityPreprocessor();
            stabilityPreprocessor.UpdateLevenbergMarquardt(true, model, options);

            return;
        }
    }
}
