/*
 * Estimates the failure fraction by plain Monte Carlo sampling in u-space. Sample vectors are
 * built from the runner's random values in chunks, each chunk is evaluated with one GetZValues
 * call, and a sample counts as failing when z is negative. The first evaluation is at the origin
 * and only fixes which side of the limit state counts as the other side. Sampling ends early once
 * both variation coefficients are below their targets after the minimum sample count, or when
 * stopped.
 */
using System;
using System.Collections.Generic;
using Quarovan.Standard;
using Quarovan.Standard.Logging;

namespace Quarovan.Probabilistic.Calculation.Techniques {
	public class CrudeMonteCarlo : DesignPointCalculator {
		protected override Realization GetDesignPoint(ProbabilisticSettings probdb, int nstochasts) {
			double varPf = 0;
			double varNp = 0;
			var zValues = new double[0];

			LogManager.Add(new LogMessage(LogMessageType.Debug, null, "Start computation with Crude Monte Carlo"));
			if (probdb.MaximumSamples < probdb.MinimumSamples) {
				LogManager.Add(new LogMessage(LogMessageType.Error, null, "Maximum number of samples should be greater or equal to the minimum number - current minimum used: " + probdb.MinimumSamples));
				probdb.MaximumSamples = probdb.MinimumSamples;
			}
			if (probdb.VariationCoefficientFailure <= 0) {
				LogManager.Add(new LogMessage(LogMessageType.Error, null, "Variation coefficient for failure must be positive. Set to:" + 0.1));
				probdb.VariationCoefficientFailure = 0.1;
			}
			if (probdb.VariationCoefficientNoFailure <= 0) {
				LogManager.Add(new LogMessage(LogMessageType.Error, null, "Variation coefficient for non-failure must be positive. Set to:" + 0.1));
				probdb.VariationCoefficientNoFailure = 0.1;
			}

			var beta = new double[nstochasts];
			var alpha = new double[nstochasts];
			var ustv = new double[nstochasts];
			double ipfMin = double.MaxValue;
			int noOfFailureOccurrences = 0;
			int iter = 0;
			double pmin = 0;
			bool stop = false;
			double failurePositive = 0;

			LogManager.Add(new LogMessage(LogMessageType.Debug, null, "number of steps:" + probdb.MaximumSamples));
			int n = 0;
			var upars = new List<double[]>();
			int index = 0;
			// Runs MaximumSamples + 1 times because j = 0 is the origin evaluation, which is never
			// counted in n.
			for (int j = 0; j < probdb.MaximumSamples + 1 && !IsStopped(); j++) {
				index++;
				// A new chunk is built when the previous one is used up, and index restarts at 0.
				// With ChunkSize 100 and MaximumSamples 250, the chunks cover j = 0..99, 100..199
				// and 200..250 (51 entries).
				if (j == 0 || index >= zValues.Length) {
					upars.Clear();
					var chunkSize = Math.Min(probdb.ChunkSize, probdb.MaximumSamples + 1 - j);
					if (j == 0) {
						// the mean
						var us = new double[nstochasts];
						for (int i = 0; i < nstochasts; i++) {
							us[i] = 0;
						}
						upars.Add(us);
						chunkSize--;
					}
					for (var i = 0; i < chunkSize; i++) {
						var us = new double[nstochasts];
						for (int i1 = 0; i1 < nstochasts; i1++) {
							var vi = modelRunner.GetRandomValue(i1);
							us[i1] = Standard.Reliability.GetUFromQ(vi);
						}
						upars.Add(us);
					}
					zValues = GetZValues(upars);
					iter++;
					index = 0;
				}
				if (j == 0) {
					// The value is +1 when the origin is safe (z > 0) and -1 otherwise. A sample
					// lies on the other side when gx * failurePositive < 0.
					failurePositive = zValues[index] > 0 ? 1 : -1;
					continue;
				}
				double gx = zValues[index];
				// ustv ends up as the last evaluated sample vector, and that is what
				// GetRealization receives.
				ustv = upars[index];
				// NaN results are skipped and count toward neither n nor the failure fraction.
				if (double.IsNaN(gx)) {
					continue;
				}
				n++;
				if (gx < 0) {
					noOfFailureOccurrences++;
				}
				if (gx * failurePositive < 0) {
					//only points on other side of the limitstate
					double beta0 = GetVectorLength(ustv);
					if (beta0 < ipfMin) {
						ipfMin = beta0;
						for (int i = 0; i < ustv.Length; i++) {
							// Keeps the unit direction of the nearest other-side sample, with its
							// sign set by failurePositive. For example, with a safe origin and
							// nearest failing sample (3, 4), beta0 = 5 and alpha = (-0.6, -0.8).
							alpha[i] = -ustv[i] / beta0 * failurePositive;
						}
					}
				}

				bool validIterations = j >= probdb.MinimumSamples;
				pmin = Convert.ToDouble(noOfFailureOccurrences) / Convert.ToDouble(n);
				if (pmin > 0 & pmin < 1) {
					// Variation coefficients of the failure and non-failure estimates, defined
					// only when both kinds of outcome have occurred. For example, n = 1000 and
					// pmin = 0.01 give varPf = sqrt(99/1000) ≈ 0.31 and varNp = sqrt(0.0101/1000)
					// ≈ 0.0032.
					varPf = Math.Sqrt(1 / Convert.ToDouble(n) * (1 / pmin - 1));
					varNp = Math.Sqrt(1 / Convert.ToDouble(n) * (1 / (1 - pmin) - 1));
					var varOverPof = Math.Max(varPf / probdb.VariationCoefficientFailure, varNp / probdb.VariationCoefficientNoFailure);
					ReportResult(j, probdb.MaximumSamples, Standard.Reliability.GetUFromQ(pmin), varOverPof);
					if (validIterations && varPf < probdb.VariationCoefficientFailure && varNp < probdb.VariationCoefficientNoFailure) {
						LogManager.Add(new LogMessage(LogMessageType.Trace, null, string.Format("variation coefficient small enough after {0} samples.", j)));
						stop = true;
						break;
					}
				} else {
					ReportResult(j, probdb.MaximumSamples, double.NaN, double.NaN);
				}
			}

			if (!stop) {
				LogManager.Add(new LogMessage(LogMessageType.Trace, null, "Variation coefficient varPf:" + varPf));
				LogManager.Add(new LogMessage(LogMessageType.Trace, null, "Variation coefficient varNp:" + varNp));
				pmin = Convert.ToDouble(noOfFailureOccurrences) / Convert.ToDouble(n);
			}

			var result = Standard.Reliability.GetUFromQ(pmin);

			// With no failing sample, every alpha component falls back to -sqrt(1/nstochasts); for
			// example, -0.5 each for four stochasts.
			if (noOfFailureOccurrences == 0) {
				//geen niet-veilige waarden gevonden
				for (int i = 0; i < ustv.Length; i++) {
					alpha[i] = -Math.Sqrt(1.0 / nstochasts);
				}
				LogManager.Add(new LogMessage(LogMessageType.Warning, null, "No point with negative z-function found."));
			}

			return GetRealization(result, ustv, beta, alpha);
		}
	}
}
