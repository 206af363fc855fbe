/*
 * Runs the macro-stability kernel and gathers its log messages. Run preprocesses a KernelModel's
 * stability model using its preprocessing model, then calculates it, and appends both stages'
 * messages to one list kept on this instance. The two stress-line queries share one cached
 * StressCalculation, built from the most recent stress model passed in, so the first query must
 * supply a stress model. The Update methods each pass their arguments to a new
 * StabilityPreprocessor and keep no state here.
 */
using System;
using System.Collections.Generic;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
using Quarovan.MacroStability.Calculation;
using Quarovan.MacroStability.Data;
using Quarovan.MacroStability.Preprocessing;
using Quarovan.SearchAlgorithms;
using Quarovan.SoilStress.Calculation;
using Quarovan.SoilStress.Data;

namespace Quarovan.MacroStability.Kernel
{
    public class KernelCalculation
    {
        /// <summary>
        /// Nothing here clears this list, so messages from repeated Run calls accumulate; Run also
        /// reports its failures here instead of throwing.
        /// </summary>
        private readonly List<LogMessage> logMessages = new List<LogMessage>();
        /// <summary>
        /// Null until a stress-line query receives a stress model; both stress-line methods read
        /// and replace this same instance.
        /// </summary>
        private StressCalculation stressCalculation;

        public List<LogMessage> LogMessages
        {
            get { return logMessages; }
        }

        public CalculationResult Run(KernelModel model, DoProgress doProgress = null,
                                     DoTextualProgress doTextualProgress = null, DoBestResultProgress doBestResultProgress = null)
        {
            try
            {
                // The calculation below receives the same StabilityModel instance, so whatever
                // preprocessing sets on it is in place before calculation starts.
                new StabilityPreprocessor().Update(model.StabilityModel, model.PreprocessingModel);
                logMessages.AddRange(model.PreprocessingModel.LogMessages);

                StabilityCalculation stabilityCalculation = new StabilityCalculation();
                var calculationResult = stabilityCalculation.RunCalculation(model.StabilityModel, doProgress,
                                                                            doTextualProgress, doBestResultProgress);

                logMessages.AddRange(stabilityCalculation.LogMessages);

                return calculationResult;
            }
            catch (Exception exception)
            {
                // Any exception from either stage becomes one Error entry holding only the
                // exception message, and the caller gets UnknownError; messages added before the
                // failure stay in the list.
                LogMessage logMessage = new LogMessage(LogMessageType.Error, this, exception.Message);
                logMessages.Add(logMessage);
                return CalculationResult.UnknownError;
            }
        }

        public StressPoint[] GetVerticalStressLine(double x, StressModel stressModel = null)
        {
            // For example, calling with a model for x = 0 and then with no model for x = 5 reads
            // both lines from that first model.
            if (stressCalculation == null && stressModel == null)
            {
                throw new ArgumentException("Stress model cannot be null in first call");
            }

            // A non-null model always rebuilds the cache, even when it is the same model, and the
            // next horizontal query also uses it.
            if (stressModel != null)
            {
                stressCalculation = new StressCalculation(new StressModel[] {stressModel});
            }

            return stressCalculation.GetVerticalStressLine(x);
        }

        public StressPoint[] GetHorizontalStressLine(double z, StressModel stressModel = null)
        {
            if (stressCalculation == null && stressModel == null)
            {
                throw new ArgumentException("Stress model cannot be null in first call");
            }

            if (stressModel != null)
            {
                // Same replacement rule as the vertical query, so a model passed here also serves
                // later vertical queries.
                stressCalculation = new StressCalculation(new StressModel[] {stressModel});
            }

            return stressCalculation.GetHorizontalStressLine(z);
        }

        /// <summary>
        /// Each update below builds a fresh preprocessor for one call, so these methods can be
        /// called in any order.
        /// </summary>
        public void UpdateSearchArea(StabilityModel stabilityModel, SurfaceLine2 surfaceLine,
                                     SearchAreaConditions searchAreaConditions)
        {
            new StabilityPreprocessor().UpdateSearchArea(stabilityModel, surfaceLine, searchAreaConditions);
        }

        public void UpdateSoil(Soil soil) 
        {
            new StabilityPreprocessor().UpdateSoil(soil);
        }

        public void UpdateGeneticAlgorithmOptions(ModelOptions model, GeneticAlgorithmOptions options) 
        {
            // The first argument is always true from this entry point.
            new StabilityPreprocessor().UpdateGeneticAlgorithm(true, model, options);
        }

        public void UpdateLevenbergMarquardtOptions(ModelOptions model, LevenbergMarquardtOptions options)
        {
            new StabilityPreprocessor().UpdateLevenbergMarquardt(true, model, options);
        }

        public void UpdateYieldStressField(YieldStressField yieldStressField, StressModel stressModel)
        {
            new StabilityPreprocessor().UpdateYieldStressPoints(yieldStressField, stressModel);
        }

        public void UpdateYieldStressPoint(YieldStressPoint yieldStressPoint, StressValueType stressValueType, StressModel stressModel)
        {
            new StabilityPreprocessor().UpdateYieldStressPoint(yieldStressPoint, stressValueType, stressModel);
        }
    }
}
