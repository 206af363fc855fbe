/*
 * Estimates the spread of a model result by crude Monte Carlo sampling and returns it as a
 * stochast. Random draws are made per stochast, turned into standard normal u-vectors in chunks,
 * and evaluated as a batch by GetZValues. Each z value is collected. From MinimumSamples on, every
 * bandwidth percentage is checked against the two variation-coefficient limits. Sampling stops
 * when all percentages pass, at MaximumSamples, or when IsStopped reports true. Invalid or -1
 * sample settings are corrected directly on the passed probdb object, so the caller sees the
 * changed values.
 */
using System;
using System.Collections.Generic;
using Quarovan.Probabilistic;
using Quarovan.Standard;
using Quarovan.Standard.Logging;
using LogMessage = Quarovan.Standard.Logging.LogMessage;

namespace Quarovan.Probabilistic.Calculation
{
    /// <summary>
    /// Class to compute the bandwidth using crude Monte Carlo simulations.
    /// </summary>
    public class CrudeMonteCarloBandWidth : BandWidthCalculator
    {
        /// <summary>
        /// Computes the band width for the given settings and returns in a stochast.
        /// </summary>
        /// <param name="probdb">Probabilistic settings of the model.</param>
        /// <param name="nstochasts">Number of stochasts.</param>
        /// <returns>A stochast fitted to the sampled values.</returns>
        protected override Stochast GetBandWidth(ProbabilisticSettings probdb, int nstochasts)
        {
            // These keep the last coefficients computed in the convergence check, so they can be
            // logged if sampling ends without reaching the limits.
            double varPf = 0;
            double varNp = 0;
            double[] zValues = new double[probdb.ChunkSize];

            LogManager.Add(new LogMessage(LogMessageType.Informational, null, "Start computation with Crude Monte Carlo for bandwidths"));

            // A MaximumSamples of -1 is exempt here because it is derived further down.
            if (probdb.MaximumSamples != -1 && probdb.MaximumSamples < probdb.MinimumSamples)
            {
                LogManager.Add(new LogMessage(LogMessageType.Error, null, "Maximum number of samples should be greater or equal to the minimum number - current minimum used: " + probdb.MinimumSamples));
                probdb.MaximumSamples = probdb.MinimumSamples;           
            }
            if (probdb.VariationCoefficientFailure <= 0)
            {
                LogManager.Add(new LogMessage(LogMessageType.Error, null, "Variation coefficient for failure must be positive. Set to:" + 0.1));
                probdb.VariationCoefficientFailure = 0.1;
            }
            if (probdb.VariationCoefficientNoFailure <= 0)
            {
                LogManager.Add(new LogMessage(LogMessageType.Error, null, "Variation coefficient for non-failure must be positive. Set to:" + 0.1));
                probdb.VariationCoefficientNoFailure = 0.1;
            }

            List<double> zValuesList = new List<double>();
            int chunk = 0;
            bool accurate = false;
            LogManager.Add(new LogMessage(LogMessageType.Informational, null, "number of steps:" + probdb.MaximumSamples));
            // When either limit is -1, a sample count is derived from each bandwidth. For example,
            // with both coefficients at 0.1, q is 0.1, and bandwidth 5 gives p 0.05 and nw =
            // 0.95/(0.05·0.01) = 1900. Bandwidth 95 folds to p 0.05 and gives the same count.
            if (probdb.MinimumSamples == -1 || probdb.MaximumSamples == -1)
            {
                double q = 0.5 * (probdb.VariationCoefficientFailure + probdb.VariationCoefficientNoFailure);
                // Math.Max with 1 keeps a -1 minimum out of the result, and a minimum that was
                // given acts as a lower bound.
                int minWanted = Math.Max(1, probdb.MinimumSamples);
                foreach (double bandwidth in probdb.BandWidthPercentages)
                {
                    double bw = (double) bandwidth;
                    double p = bw * 0.01;
                    if (p > 0.5)
                    {
                        p = 1 - p;
                    }
                    double nw = (1 - p) / (p * q * q);
                    minWanted = Math.Max(Convert.ToInt32(nw), minWanted);
                }

                if (probdb.MinimumSamples == -1)
                {
                    probdb.MinimumSamples = minWanted;
                }

                if (probdb.MaximumSamples == -1)
                {
                    // One more than the minimum lets the loop reach index minWanted, where the
                    // convergence check first runs.
                    probdb.MaximumSamples = minWanted + 1;
                }
            }

            for (int i = 0; i < probdb.MaximumSamples && !IsStopped(); i++)
            {
                // At each chunk boundary a new batch is generated. The last batch is truncated, so
                // MaximumSamples 2500 with ChunkSize 1000 gives batches of 1000, 1000 and 500.
                if (i % probdb.ChunkSize == 0)
                {
                    var runSize = Math.Min(probdb.ChunkSize, probdb.MaximumSamples - chunk * probdb.ChunkSize);
                    List<double[]> uVectors = new List<double[]>();
                    for (int j = 0; j < runSize; j++)
                    {
                        var uVector = new double[nstochasts];
                        for (int istochast = 0; istochast < nstochasts; istochast++)
                        {
                            double q = modelRunner.GetRandomValue(istochast);

                            // The random probability from the model runner is mapped to a standard
                            // normal u value.
                            uVector[istochast] = Reliability.GetUFromQ(q);
                        }

                        uVectors.Add(uVector);
                    }
                    zValues = GetZValues(uVectors);

                    chunk++;
                }

                // The position within the current batch is the sample index modulo ChunkSize.
                double z = zValues[i % probdb.ChunkSize];
                zValuesList.Add(z);

                ReportResult(i, probdb.MaximumSamples);

                if (i >= probdb.MinimumSamples)
                {
                    accurate = true;

                    foreach (double bandwidth in probdb.BandWidthPercentages)
                    {
                        var bw = (double) bandwidth;
                        // The collected count equals i + 1 here, so q reduces to the bandwidth
                        // fraction. With 1901 samples and bandwidth 5, varPf = sqrt(19/1901) ≈
                        // 0.09997.
                        double m = bw * zValuesList.Count * 0.01;
                        double p = Convert.ToDouble(i + 1);
                        double q = m/p;

                        varPf = Math.Sqrt((1.0/p)*((1.0/q) - 1.0));
                        varNp = Math.Sqrt((1.0/p)*((1.0/(1.0 - q)) - 1.0));

                        // Both coefficients are evaluated, because & does not short-circuit. Any
                        // failing bandwidth clears accurate and leaves its coefficients in varPf
                        // and varNp.
                        if (!(varPf < probdb.VariationCoefficientFailure & varNp < probdb.VariationCoefficientNoFailure))
                        {
                            accurate = false;
                            break;
                        }
                    }

                    if (i >= probdb.MinimumSamples)
                    {
                        if (accurate)
                        {
                            LogManager.Add(new LogMessage(LogMessageType.FeedBack, null, string.Format("variation coefficient small enough after {0} samples.", i)));
                            break;
                        }
                    }
                }
            }

            // If the loop ended before reaching MinimumSamples, both values logged here are still
            // 0.
            if (!accurate)
            {
                LogManager.Add(new LogMessage(LogMessageType.FeedBack, null, "Variation coefficient varPf:" + varPf));
                LogManager.Add(new LogMessage(LogMessageType.FeedBack, null, "Variation coefficient varNp:" + varNp));
            }

            // After sorting, comparing the first and last values shows whether every sample is
            // equal. An empty list or identical values give a Constant distribution.
            zValuesList.Sort();
            bool random = zValuesList.Count > 0 && (zValuesList[0] != zValuesList[zValuesList.Count - 1]);
            Stochast outStochast = new Stochast("Value", random ? DistributionType.NonParametricNonContinuous : DistributionType.Constant);
            outStochast.Fit(zValuesList.ToArray());
            return outStochast;
        }
    }
}
