/*
 * Base for band-width calculations. CalculateBandWidth keeps the progress callbacks and the
 * varying stochasts, then wraps the stochasts and evaluations in a new ModelRunner seeded from the
 * settings. The private overload stores the model, the limit state function and that runner, then
 * hands control to the subclass's GetBandWidth. GetZValue, GetZValues and GetMaxParallelThreads
 * read the stored fields, so they only work once a CalculateBandWidth call has set them. Stop and
 * IsStopped share one flag under a lock on the instance, so another thread can ask for a stop.
 */
using System;
using System.Collections.Generic;
using Quarovan.Standard;

namespace Quarovan.Probabilistic.Calculation
{
    public abstract class BandWidthCalculator
    {
        /// <summary>
        /// Stays null until SetCorrelationMatrix is called; CalculateBandWidth neither sets nor
        /// clears it.
        /// </summary>
        protected double[,] correlation;

        protected List<Stochast> varyingStochasts;

        private IModel model;

        protected ModelRunner modelRunner;
        
        private LimitStateFunction responseLimitStateFunction;
        
        private bool stopped;

        private ProgressDelegate progress;

        private TextualProgressDelegate textualProgress;


        /// <summary>
        /// nstochasts is the runner's VaryingStochastCount, not the length of the stochast list
        /// passed in.
        /// </summary>
        protected abstract Stochast GetBandWidth(ProbabilisticSettings probdb, int nstochasts);

        public Stochast CalculateBandWidth(IModel model, LimitStateFunction responseLimitStateFunction, ProbabilisticSettings probabilisticInfo, List<Stochast> stochasts, List
                                            <Stochast> varyingStochasts, IList<ZEvaluation> evaluations, ProgressDelegate progress, TextualProgressDelegate txetualProgress)
        {
            this.progress = progress;
            textualProgress = txetualProgress;

            this.varyingStochasts = varyingStochasts;         
            // Unlike the design-point path, no reliability result list is handed to the runner
            // here.
            return CalculateBandWidth(model, responseLimitStateFunction, probabilisticInfo, new ModelRunner(probabilisticInfo.Seed, stochasts, evaluations, null));
        }

        private Stochast CalculateBandWidth(IModel model, LimitStateFunction responseLimitStateFunction, ProbabilisticSettings probabilisticInfo, ModelRunner modelRunner)
        {
            this.model = model;
            this.responseLimitStateFunction = responseLimitStateFunction;
            this.modelRunner = modelRunner;
            Stochast stochast = GetBandWidth(probabilisticInfo, modelRunner.VaryingStochastCount);
            return stochast;
        }

        public void SetCorrelationMatrix(double[,] correlation)
        {
            this.correlation = correlation;
        }
       
        protected BandWidth GetBandWidth()
        {
            var bandWidth = new BandWidth();
            return bandWidth;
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
        /// Euclidean norm: [3, 4] gives 5, and an empty vector gives 0.
        /// </summary>
        protected double GetVectorLength(double[] vector)
        {
            double length = 0;
            foreach (var element in vector)
            {
                double number = element;
                length += number * number;
            }
            return Math.Sqrt(length);
        }

        public void Stop()
        {
            // Only sets the flag; nothing here interrupts a running GetBandWidth, which ends early
            // only if it polls IsStopped.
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

        /// <summary>
        /// Both callbacks are optional. The fraction is computed in double, so step 3 of 10 reports
        /// 0.3 and the text "3/10", and a maxSteps of 0 gives infinity or NaN rather than an
        /// exception.
        /// </summary>
        protected void ReportResult(int step, int maxSteps)
        {
            if (progress != null)
            {
                var progress2 = Convert.ToDouble(step)/Convert.ToDouble(maxSteps);
                progress(progress2);
            }
            if (textualProgress != null)
            {
                string prog = string.Format("{0}/{1}", step, maxSteps);
                textualProgress(prog);
            }            
        }
    }
}
