/*
 * Builds a distribution of a model response by Monte Carlo importance sampling in standard normal
 * space. Samples are drawn in chunks, with each coordinate scaled and shifted by the settings, and
 * each chunk is evaluated through GetZValues. Each result is weighted by the ratio of the standard
 * normal density to the sampling density, and sampling ends once every band-width percentage meets
 * both variation-coefficient limits. The weighted samples are then fitted into a table or a
 * deterministic stochast.
 */
using Quarovan.Standard;
using Quarovan.Standard.Logging;
using System;
using System.Collections.Generic;

namespace Quarovan.Probabilistic.Calculation.Techniques
{
    public class ImportanceSamplingBandWidth : BandWidthCalculator
    {
        protected override Stochast GetBandWidth(ProbabilisticSettings probdb, int nstochasts)
        {
            double vpf = 0;
            double vnp = 0;
            double[] x = new double[nstochasts];
            var usamples = new List<double[]>();
            double[] zsamples = new double[probdb.ChunkSize];
            double[] varianceFactors = probdb.GetVarianceFactors();
            double[] varianceShifts = probdb.GetVarianceShifts();

            LogManager.Add(new LogMessage(LogMessageType.Info, null, "Start computation with Monte Carlo Importance Sampling."));

            int step = 0;
            bool stop = false;

            var wsamples = new SortedWeightedSamples();
            
            LogManager.Add(new LogMessage(LogMessageType.Info, null, "number of steps:" + probdb.MaximumSamples));

            // Sample limits of -1 are derived from the band widths: bw = 10 gives pf = 0.1, and
            // with both coefficients 0.1 this makes (1 - 0.1) / (0.1 * 0.1 * 0.1) = 900 samples;
            // bw = 90 folds to the same 0.1.
            if (probdb.MinimumSamples == -1 || probdb.MaximumSamples == -1)
            {
                double variation = 0.5 * (probdb.VariationCoefficientFailure + probdb.VariationCoefficientNoFailure);
                int minSamples = Math.Max(1, probdb.MinimumSamples);
                foreach (double bw in probdb.BandWidthPercentages)
                {
                    double pf = bw * 0.01;
                    if (pf > 0.5)
                        pf = 1 - pf;
                    minSamples = Math.Max(Convert.ToInt32((1 - pf) / (pf * variation * variation)), minSamples);
                }
                if (probdb.MinimumSamples == -1)
                    probdb.MinimumSamples = minSamples;
                // One more than the minimum, so that the stop check at i >= MinimumSamples is
                // reached.
                if (probdb.MaximumSamples == -1)
                    probdb.MaximumSamples = minSamples + 1;
            }

            for (int i = 0; i < probdb.MaximumSamples && !IsStopped(); i++)
            {
                if (i % probdb.ChunkSize == 0)
                {
                    usamples.Clear();
                    // The last chunk may be short: with ChunkSize 100 and 250 samples the chunks
                    // hold 100, 100 and 50.
                    for (int j = 0; j < Math.Min(probdb.ChunkSize, probdb.MaximumSamples - step * probdb.ChunkSize); j++)
                    {
                        double[] sample = new double[nstochasts];
                        for (int ii = 0; ii < nstochasts; ii++)
                        {
                            double q = modelRunner.GetRandomValue(ii);
                            // GetUFromQ turns the random value into u, which is then scaled by the
                            // variance factor and moved by the shift of that coordinate.
                            sample[ii] = varianceFactors[ii] * Reliability.GetUFromQ(q) + varianceShifts[ii];
                        }
                        usamples.Add(sample);
                    }
                    zsamples = GetZValues(usamples);
                    step++;
                }
                int k = i % probdb.ChunkSize;
                x = usamples[k];
                // compute indicator
                double F = zsamples[k];
                // compute importance sample density
                double q1 = 0;
                double q2 = 0;
                double prod = 1;
                for (int j = 0; j < nstochasts; j++)
                {
                    // v undoes the scaling and shift; q1 and q2 are the standard normal and
                    // sampling densities without their shared constant, and prod is the scaling
                    // Jacobian.
                    double v = (x[j] - varianceShifts[j]) / varianceFactors[j];
                    q1 += x[j] * x[j];
                    q2 += v * v;
                    prod *= varianceFactors[j];
                }
                q1 = Math.Exp(-0.5 * q1);
                q2 = Math.Exp(-0.5 * q2) / prod;
                WeightedSample sample1;
                sample1.F = F;
                // Factors of 1 and shifts of 0 give weight 1 everywhere, which is plain Monte
                // Carlo.
                sample1.W = q1 / q2;
                wsamples.Add(sample1);

                ReportResult(i, probdb.MaximumSamples);

                if (i >= probdb.MinimumSamples)
                {
                    stop = true;
                    // check stop criterium
                    foreach (double bw in probdb.BandWidthPercentages)
                    {
                        // n is bw percent of the weighted count and n2 its share of the i + 1
                        // samples: a weighted count of 1000 at i = 999 with bw = 10 gives n2 =
                        // 0.1, vpf ≈ 0.095 and vnp ≈ 0.011.
                        double n = bw * wsamples.WeightedCount * 0.01;
                        double n1 = Convert.ToDouble(i + 1);
                        double n2 = n / n1;
                        vpf = Math.Sqrt((1.0 / n1) * (1.0 / n2 - 1));
                        vnp = Math.Sqrt((1.0 / n1) * (1.0 / (1 - n2) - 1));
                        // Both coefficients must be below their limits; one failing band width
                        // keeps sampling going.
                        if (!(vpf < probdb.VariationCoefficientFailure & vnp < probdb.VariationCoefficientNoFailure))
                        {
                            stop = false;
                            break;
                        }
                    }

                    if (stop)
                    {
                        LogManager.Add(new LogMessage(LogMessageType.Debug, null, string.Format("Variation coefficient small enough after {0} samples.", i)));
                        break;
                    }
                }
            }

            if (!stop)
            {
                LogManager.Add(new LogMessage(LogMessageType.Debug, null, "variation coefficient varPf:" + vpf));
                LogManager.Add(new LogMessage(LogMessageType.Debug, null, "variation coefficient varNp:" + vnp));
            }

            // A stop before the first sample leaves nothing to fit.
            if (wsamples.WeightedCount == 0)
            {
                return new Stochast("Value", DistributionType.Deterministic, double.NaN);
            }

            double[] z = wsamples.GetExtremes();

            // When the first and last extremes differ the responses vary and a table is fitted;
            // otherwise the result is deterministic at that single value.
            if (z[0] != z[z.Length - 1])
            {
                Stochast yScenario = new Stochast("Value", DistributionType.Table);
                yScenario.Fit(wsamples);
                return yScenario;
            }

            Stochast scenario = new Stochast("Value", DistributionType.Deterministic, z[0]);
            scenario.Fit(wsamples);
            return scenario;
        }
    }
}
