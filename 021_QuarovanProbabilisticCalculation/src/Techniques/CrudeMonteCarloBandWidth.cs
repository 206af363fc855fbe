/*
 * Estimates a distribution of Z values by crude Monte Carlo sampling and returns it as a fitted
 * Stochast. It first clamps invalid settings to usable values and derives any unset sample counts
 * (-1) from the requested band-width percentages and variation coefficients. It then draws random
 * vectors in chunks, evaluates each chunk in one batch through GetZValues, and collects one Z
 * value per step. Sampling stops at MaximumSamples, on a stop request, or once every percentage
 * meets both variation-coefficient targets after MinimumSamples. The sorted samples are fitted as
 * a table distribution, or as a deterministic one when they have no spread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Standard;
using Quarovan.Standard.Extensions;
using Quarovan.Standard.Logging;

namespace Quarovan.Probabilistic.Calculation.Techniques
{
    public class CrudeMonteCarloBandWidth : BandWidthCalculator
    {
        /// <summary>
        /// Clamped or derived sample counts and coefficients are written back into probdb, so the
        /// caller's settings object is changed.
        /// </summary>
        protected override Stochast GetBandWidth(ProbabilisticSettings probdb, int nstochasts)
        {
            var varPf = 0.0;
            var varNp = 0.0;
            var dzlist = new double[probdb.ChunkSize];

            LogManager.Add(new LogMessage(LogMessageType.Debug, null, "Start computation with Crude Monte Carlo for bandwidths"));
            if (probdb.MaximumSamples != -1 && probdb.MaximumSamples < probdb.MinimumSamples)
            {
                LogManager.Add(new LogMessage(LogMessageType.Warning, null, "Maximum number of samples should be greater or equal to the minimum number - current minimum used: " + probdb.MinimumSamples));
                probdb.MaximumSamples = probdb.MinimumSamples;
            }

            if (probdb.VariationCoefficientFailure <= 0)
            {
                LogManager.Add(new LogMessage(LogMessageType.Warning, null, "Variation coefficient for failure must be positive. Set to:" + 0.1));
                probdb.VariationCoefficientFailure = 0.1;
            }

            if (probdb.VariationCoefficientNoFailure <= 0)
            {
                LogManager.Add(new LogMessage(LogMessageType.Warning, null, "Variation coefficient for non-failure must be positive. Set to:" + 0.1));
                probdb.VariationCoefficientNoFailure = 0.1;
            }

            var dzvalist = new List<double>();
            var indChunk = 0;
            var cont = false;

            LogManager.Add(new LogMessage(LogMessageType.Debug, null, "number of steps:" + probdb.MaximumSamples));

            // compute number of steps from variation coefficient percentage
            if (probdb.MinimumSamples == -1 || probdb.MaximumSamples == -1)
            {
                // The derived sample count uses the mean of the two target coefficients as a
                // single cutoff.
                var varCutoff = 0.5 * (probdb.VariationCoefficientFailure + probdb.VariationCoefficientNoFailure);

                var nsteps = Math.Max(1, probdb.MinimumSamples);
                foreach (var bandwidthPercentage in probdb.BandWidthPercentages)
                {
                    var pfCoefDeBand = bandwidthPercentage * 0.01;
                    // A percentage above 50 is mirrored, so 95 and 5 both give a fraction of 0.05.
                    if (pfCoefDeBand > 0.5) pfCoefDeBand = 1 - pfCoefDeBand;
                    // Example: percentage 5 and both coefficients 0.1 give (1 - 0.05) / (0.05 *
                    // 0.01) = 1900 steps, and the largest result over all percentages is kept.
                    nsteps = Math.Max(Convert.ToInt32((1 - pfCoefDeBand) / (pfCoefDeBand * varCutoff * varCutoff)), nsteps);
                }

                if (probdb.MinimumSamples == -1) probdb.MinimumSamples = nsteps;
                // The maximum is one above the derived count, which is at least MinimumSamples, so
                // the loop reaches step MinimumSamples and the convergence test runs at least
                // once.
                if (probdb.MaximumSamples == -1) probdb.MaximumSamples = nsteps + 1;
            }

            for (var step = 0; step < probdb.MaximumSamples && !IsStopped(); step++)
            {
                // re-evaluate chunk
                if ((step % probdb.ChunkSize) == 0)
                {
                    // The last chunk is cut to the remaining samples: with ChunkSize 100 and 250
                    // maximum samples, the chunks hold 100, 100 and 50 vectors.
                    var chunkSize = Math.Min(probdb.ChunkSize, probdb.MaximumSamples - indChunk * probdb.ChunkSize);
                    var chunk = new List<double[]>();
                    for (var ichunk = 0; ichunk < chunkSize; ichunk++)
                    {
                        var u = new double[nstochasts];
                        for (var i = 0; i < nstochasts; i++)
                        {
                            // Each random value q is converted to a u value, giving one entry per
                            // varying stochast in the vector.
                            var q = modelRunner.GetRandomValue(i);
                            u[i] = Reliability.GetUFromQ(q);
                        }
                        chunk.Add(u);
                    }

                    // The whole chunk is evaluated at once, and later steps read their Z value
                    // from dzlist by their offset within the chunk.
                    dzlist = GetZValues(chunk);
                    indChunk++;
                }

                var dz = dzlist[step % probdb.ChunkSize];
                dzvalist.Add(dz);

                ReportResult(step, probdb.MaximumSamples);

                // convergence criterium
                if (step >= probdb.MinimumSamples)
                {
                    cont = true;
                    foreach (var bandwidthPercentage in probdb.BandWidthPercentages)
                    {
                        // Because dzvalist.Count equals step + 1 here, pf works out to the
                        // percentage divided by 100.
                        var k = bandwidthPercentage * dzvalist.Count * 0.01;
                        var np = Convert.ToDouble(step + 1);
                        var pf = k / np;
                        // Example: pf 0.05 after 1000 samples gives varPf = sqrt(0.001 * 19) ≈
                        // 0.138 and varNp = sqrt(0.001 * 0.0526) ≈ 0.0073.
                        varPf = Math.Sqrt((1.0 / np) * (1.0 / pf - 1.0));
                        varNp = Math.Sqrt((1.0 / np) * (1.0 / (1.0 - pf) - 1.0));
                        // A single percentage that misses either target is enough to keep
                        // sampling.
                        if (!(varPf < probdb.VariationCoefficientFailure && varNp < probdb.VariationCoefficientNoFailure))
                        {
                            cont = false;
                            break;
                        }
                    }

                    if (step >= probdb.MinimumSamples && cont)
                    {
                        LogManager.Add(new LogMessage(LogMessageType.Info, null, $"variation coefficient small enough after {step} samples."));
                        break;
                    }
                }
            }

            // This is reached when the loop ends on the sample limit or a stop request; the logged
            // coefficients belong to the last percentage checked, or are 0 if no test ran.
            if (!cont)
            {
                LogManager.Add(new LogMessage(LogMessageType.Info, null, "Variation coefficient varPf:" + varPf));
                LogManager.Add(new LogMessage(LogMessageType.Info, null, "Variation coefficient varNp:" + varNp));
            }

            //calculating the distribution from the sample.
            dzvalist.Sort();
            // Because the list is sorted, equal first and last values mean every sample is
            // identical; an empty list also counts as having no variation.
            var hasVariation = dzvalist.Count > 0 && dzvalist[0] != dzvalist[dzvalist.Count - 1];

            var bw = new Stochast("Value", hasVariation ? DistributionType.Table : DistributionType.Deterministic);
            bw.Fit(dzvalist.ToArray());
            return bw;
        }
    }
}
