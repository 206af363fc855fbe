/*
 * Base for design-point calculations. The first CalculateDesignPoint overload keeps the progress
 * callbacks and builds a ModelRunner from the seed, the stochasts, the evaluations and a fresh
 * reliability-result list. The second overload stores the model, the limit state function and that
 * runner, then calls the subclass's GetDesignPoint. The protected helpers used to evaluate points,
 * build the realization and report progress all go through the stored runner. Stop and IsStopped
 * share one flag under a lock on the instance.
 */
using System;
using System.Collections.Generic;
using Quarovan.Standard;
using Quarovan.Standard.Extensions;

namespace Quarovan.Probabilistic.Calculation
{
    public abstract class DesignPointCalculator
    {
        protected IModel model;

        protected ModelRunner modelRunner;

        private bool stopped;
        
        private LimitStateFunction responseLimitStateFunction;

        private ProgressDelegate progress;

        private TextualProgressDelegate textualProgress;

        protected abstract Realization GetDesignPoint(ProbabilisticSettings probdb, int nstochasts);

        public Realization CalculateDesignPoint(IModel model, LimitStateFunction responseLimitStateFunction, ProbabilisticSettings probabilisticInfo, List<Stochast> stochasts, IList<ZEvaluation> evaluations, ProgressDelegate progress, TextualProgressDelegate txetualProgress)
        {
            this.progress = progress;
            textualProgress = txetualProgress;

            IList<ReliabilityResult> reliabilityResults = new List<ReliabilityResult>();
          
            Realization result =  CalculateDesignPoint(model, responseLimitStateFunction, probabilisticInfo, new ModelRunner(probabilisticInfo.Seed, stochasts, evaluations, reliabilityResults));
            // When GetDesignPoint returns null, the results gathered in reliabilityResults are not
            // attached anywhere.
            if(result!=null)
            {
                result.ReliabilityResults.AddRange(reliabilityResults);               
            }
            return result;
        }

        /// <summary>
        /// Can be called directly with an existing runner; it leaves the progress callbacks
        /// untouched, so they stay null unless the other overload ran earlier.
        /// </summary>
        public Realization CalculateDesignPoint(IModel model, LimitStateFunction responseLimitStateFunction, ProbabilisticSettings probabilisticInfo, ModelRunner modelRunner) 
        {
            this.model = model;
            this.responseLimitStateFunction = responseLimitStateFunction;
            this.modelRunner = modelRunner;
            Realization realization = GetDesignPoint(probabilisticInfo, modelRunner.VaryingStochastCount);
            return realization;
        }

        /// <summary>
        /// Only sets the flag; a GetDesignPoint implementation stops early only if it checks
        /// IsStopped, as CrudeMonteCarlo does on every step.
        /// </summary>
        public void Stop()
        {
            lock (this)
            {
                stopped = true;
            }
        }

        public bool IsStopped()
        {
            bool isStopped;
            lock (this)
            {
                isStopped = stopped;
            }
            return isStopped;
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
        /// Euclidean norm, e.g. [3, 4] gives 5; CrudeMonteCarlo uses it to find the candidate
        /// closest to the origin.
        /// </summary>
        protected double GetVectorLength(double[] vector)
        {
            double length = 0;
            foreach (var element in vector)
            {
                double number = element;
                length +=  number*number;
            }
            return Math.Sqrt(length);
        }

        protected Realization GetRealization(double beta, double[] u, double[] x, double[] alpha)
        {
            return modelRunner.GetRealization(beta, u, x, alpha);
        }

        /// <summary>
        /// The runner receives every report, even when no callbacks are set. Step 250 of 1000 with
        /// reliability 2.3263 and convergence 3.146 yields 0.25 and the text "250/1000, Reliability
        /// = 2.326, Convergence = 3.146".
        /// </summary>
        protected void ReportResult(int step, int maxSteps, double reliability, double convergence)
        {
            modelRunner.ReportResult(reliability, convergence);
            if(progress!=null)
            {
                var progress2 = Convert.ToDouble(step) / Convert.ToDouble(maxSteps);
                progress(progress2);
            }
            if(textualProgress!=null)
            {
                string prog = string.Format("{0}/{1}, Reliability = {2:F3}, Convergence = {3:F3}", step, maxSteps, reliability, convergence);
                textualProgress(prog);
            }
        }
    }
}
