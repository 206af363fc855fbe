/*
 * Base class for design-point techniques. The public entry wraps the given stochasts and
 * evaluations in a seeded ModelRunner, stores the model, limit state function and runner in
 * fields, and passes control to the abstract GetDesignPoint. Subclasses reach the model only
 * through the protected helpers, which delegate to the stored runner, so CalculateDesignPoint must
 * set those fields before any helper is called. Stop and IsStopped share a locked flag for
 * cancellation from another thread, and ReportResult forwards progress to the runner and to
 * optional callbacks.
 */
using System;
using System.Collections.Generic;
using Quarovan.Standard;
using Quarovan.Standard.Extensions;

namespace Quarovan.Probabilistic.Calculation.Techniques
{
    public abstract class DesignPointCalculator
    {
        protected IModel model;
        protected ModelRunner modelRunner;

        /// <summary>
        /// This flag is only ever set to true; nothing in this class clears it, so a stopped
        /// instance stays stopped.
        /// </summary>
        private bool stopped;
        private LimitStateFunction responseLimitStateFunction;
        private ProgressDelegate progress;
        private TextualProgressDelegate textualProgress;

        public Realization CalculateDesignPoint(IModel model, LimitStateFunction responseLimitStateFunction, ProbabilisticSettings probabilisticInfo, List<Stochast> stochasts, IList<ZEvaluation> evaluations, ProgressDelegate progress, TextualProgressDelegate txetualProgress)
        {
            this.progress = progress;
            this.textualProgress = txetualProgress;

            IList<ReliabilityResult> reliabilityResults = new List<ReliabilityResult>();
            // Reliability results are gathered in a list given to the runner, then copied onto the
            // realization afterwards.
            var result = CalculateDesignPoint(model, responseLimitStateFunction, probabilisticInfo, new ModelRunner(probabilisticInfo.Seed, stochasts, evaluations, reliabilityResults));

            // If the realization is null, the copy is skipped and the collected results are
            // dropped.
            result?.ReliabilityResults.AddRange(reliabilityResults);

            return result;
        }

        public Realization CalculateDesignPoint(IModel model, LimitStateFunction responseLimitStateFunction, ProbabilisticSettings probabilisticInfo, ModelRunner modelRunner)
        {
            this.model = model;
            this.responseLimitStateFunction = responseLimitStateFunction;
            this.modelRunner = modelRunner;

            // Subclasses receive the runner's varying stochast count as the vector length.
            return GetDesignPoint(probabilisticInfo, modelRunner.VaryingStochastCount);
        }

        public void Stop()
        {
            // Locks on the instance so that a Stop called from another thread is seen by
            // IsStopped.
            lock (this)
            {
                stopped = true;
            }
        }

        public bool IsStopped()
        {
            lock (this)
            {
                return stopped;
            }
        }

        protected double GetZValue(double[] u)
        {
            return modelRunner.GetZValue(model, responseLimitStateFunction, u);
        }

        protected double[] GetZValues(List<double[]> upar)
        {
           return modelRunner.GetZValues(model, responseLimitStateFunction, upar);
        }

        protected int GetMaxParallelThreads()
        {
            return model.GetMaxParallelThreads();
        }

        /// <summary>
        /// Euclidean norm: {3, 4} gives 5, and an empty vector gives 0.
        /// </summary>
        protected double GetVectorLength(double[] vector)
        {
            double sum = 0.0;
            foreach (var t in vector)
            {
                sum += t * t;
            }
            return Math.Sqrt(sum);
        }

        protected Realization GetRealization(double beta, double[] u, double[] x, double[] alpha)
        {
            return modelRunner.GetRealization(beta, u, x, alpha);
        }

        protected void ReportResult(int step, int maxSteps, double reliability, double convergence)
        {
            this.modelRunner.ReportResult(reliability, convergence);

            if (progress != null)
            {
                // Progress is reported as a fraction, not a percentage: step 50 of 200 reports
                // 0.25.
                var progressPercentage = Convert.ToDouble(step) / Convert.ToDouble(maxSteps);
                progress(progressPercentage);
            }

            if (textualProgress != null)
            {
                // Reliability and convergence are shown with three decimals.
                var message = $"{step}/{maxSteps}, Reliability = {reliability:F3}, Convergence = {convergence:F3}";
                textualProgress(message);
            }
        }

        /// <summary>
        /// Receives the settings and the varying stochast count, and runs with model and
        /// modelRunner already set.
        /// </summary>
        protected abstract Realization GetDesignPoint(ProbabilisticSettings probdb, int nstochasts);
    }
}
