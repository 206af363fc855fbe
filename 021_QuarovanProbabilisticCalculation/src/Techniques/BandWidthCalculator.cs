/*
 * Base for techniques that return a band width as a Stochast. The public CalculateBandWidth stores
 * the progress callbacks and varying stochasts, builds a ModelRunner from the settings' seed, the
 * stochasts and the recorded evaluations, and then hands control to the subclass's GetBandWidth.
 * GetZValue and GetZValues reuse the model and limit state function stored during that call, so
 * they only work once it has started. Stop and IsStopped share one flag under a lock, so another
 * thread can request a halt.
 */
using System;
using System.Collections.Generic;
using Quarovan.Standard;
using Quarovan.Standard.Logging;

namespace Quarovan.Probabilistic.Calculation.Techniques {
	public abstract class BandWidthCalculator {
		protected double[,] correlation;
		protected List<Stochast> varyingStochasts;
		private IModel model;
		private LimitStateFunction responseLimitStateFunction;
		protected ModelRunner modelRunner;
		private bool stopped;
		private ProgressDelegate progress;
		private TextualProgressDelegate textualProgress;

		public Stochast CalculateBandWidth(IModel model, LimitStateFunction responseLimitStateFunction, ProbabilisticSettings probabilisticInfo, List<Stochast> stochasts, List<Stochast> varyingStochasts, IList<ZEvaluation> evaluations, ProgressDelegate progress, TextualProgressDelegate txetualProgress) {
			this.progress = progress;
			this.textualProgress = txetualProgress;
			this.varyingStochasts = varyingStochasts;

			return CalculateBandWidth(model, responseLimitStateFunction, probabilisticInfo, new ModelRunner(probabilisticInfo.Seed, stochasts, evaluations, null));
		}

		/// <summary>
		/// Fills the fields that the Z-value helpers read before the subclass runs. The stochast
		/// count passed on comes from the runner, not from the list given by the caller.
		/// </summary>
		private Stochast CalculateBandWidth(IModel model, LimitStateFunction responseLimitStateFunction, ProbabilisticSettings probabilisticInfo, ModelRunner modelRunner) {
			this.model = model;
			this.responseLimitStateFunction = responseLimitStateFunction;
			this.modelRunner = modelRunner;

			return GetBandWidth(probabilisticInfo, modelRunner.VaryingStochastCount);
		}

		protected abstract Stochast GetBandWidth(ProbabilisticSettings probdb, int nstochasts);

		public void SetCorrelationMatrix(double[,] correlation) {
			this.correlation = correlation;
		}

		public void Stop() {
			lock (this) {
				stopped = true;
			}
		}

		public bool IsStopped() {
			lock (this) {
				return stopped;
			}
		}

		protected BandWidth GetBandWidth() {
			return new BandWidth();
		}

		protected double GetZValue(double[] u) {
			return modelRunner.GetZValue(model, responseLimitStateFunction,u);
		}

		protected double[] GetZValues(List<double[]> upar) {
			return modelRunner.GetZValues(model, responseLimitStateFunction, upar);
		}

		protected int GetMaxParallelThreads() {
			return model.GetMaxParallelThreads();
		}

		/// <summary>
		/// Euclidean norm: for example, (3, 4) gives sqrt(9 + 16) = 5.
		/// </summary>
		protected double GetVectorLength(double[] vector) {
			double length = 0;
			foreach (double value in vector) {
				length += value * value;
			}
			return Math.Sqrt(length);
		}

		/// <summary>
		/// Reports step/maxSteps both as a fraction and as text; for example, 25 of 100 gives 0.25
		/// and "25/100". Either callback may be null and is then skipped.
		/// </summary>
		protected void ReportResult(int step, int maxSteps) {
			if (progress != null) {
				double doneFraction = Convert.ToDouble(step) / Convert.ToDouble(maxSteps);
				progress.Invoke(doneFraction);
			}
			if (textualProgress != null) {
				string progressSteps = string.Format("{0}/{1}", step, maxSteps);
				textualProgress.Invoke(progressSteps);
			}
		}
	}
}
