/*
 * Estimates the distribution of the z-function output by importance sampling and returns it as a
 * fitted Stochast. Samples are drawn in chunks from the normal shaped by the variance factors and
 * shifts. They are evaluated through GetZValues and stored with their importance weight in a
 * SortedWeightedSamples set. When either sample limit is -1, both limits are first estimated from
 * the bandwidth percentages and the variation coefficient targets. The loop stops once, after
 * MinimumSamples, every percentage meets both variation coefficient limits.
 */
using System;
using System.Collections.Generic;
using Quarovan.Standard;
using Quarovan.Standard.Logging;

namespace Quarovan.Probabilistic.Calculation
{
    public class ImportanceSamplingBandWidth : BandWidthCalculator
    {
        protected override Stochast GetBandWidth(ProbabilisticSettings probdb, int nstochasts)
        {
            double vf1 = 0;
            double vf2 = 0;

            double[] upar = new double[nstochasts];
            var uparg = new List<double[]>();
            double[] zpar;
            zpar = new double[probdb.ChunkSize];

            double[] varfact = probdb.GetVarianceFactors();
            double[] varshift = probdb.GetVarianceShifts();

            LogManager.Add(new LogMessage(LogMessageType.Information, null,
                                          "Start computation with Monte Carlo Importance Sampling."));
            int nz = 0;
            bool ready = false;
            var weightedSamples = new SortedWeightedSamples();

            LogManager.Add(new LogMessage(LogMessageType.Information, null, "number of steps:" + probdb.MaximumSamples));

            // A -1 in either limit asks for an estimate; an explicit value in the other limit is
            // kept.
            if ((probdb.MinimumSamples == -1) || (probdb.MaximumSamples == -1))
            {
                // compute estimation of amount of samples based on bandwidth percentiles.
                double meanCoefVariation = 0.5*(probdb.VariationCoefficientFailure + probdb.VariationCoefficientNoFailure);

                // Starts at MinimumSamples, or at 1 when that is -1, so the estimate never falls
                // below a given minimum.
                int nmax = Math.Max(1, probdb.MinimumSamples);
                foreach(double bandwidthPercentage in probdb.BandWidthPercentages)
                {
                    // convert the percentage to a fraction, mirrored to at most 0.5
                    double percentile = (double)bandwidthPercentage;
                    double perci = 0.01 * percentile;
                    if (perci > 0.5)
                    {
                        perci = 1.0 - perci;
                    }

                    // Samples needed for a fraction perci at coefficient V are (1 - perci)/(perci
                    // V²); for example, 5 percent with V 0.1 gives 0.95/0.0005 = 1900. A
                    // percentage of 0 or 100 makes this infinite, and Convert.ToInt32 then throws.
                    double feas = (1.0 - perci) / (perci * meanCoefVariation * meanCoefVariation);
                    // Convert.ToInt32 rounds to the nearest integer rather than truncating.
                    int nsteps = Convert.ToInt32(feas);
                    nmax = Math.Max(nsteps, nmax);
                }

                if (probdb.MinimumSamples == -1)
                {
                    probdb.MinimumSamples = nmax;
                }
                if (probdb.MaximumSamples == -1)
                {
                    // The maximum is one above the estimate, so the last pass, l = nmax, still
                    // reaches the convergence check.
                    probdb.MaximumSamples = nmax + 1;
                }
            }

            // No origin pass is made here; l counts random samples only.
            for (int l = 0; (l < probdb.MaximumSamples) && !IsStopped(); l++)
            {
                double zi;

                // Generate new set
                if ((l % probdb.ChunkSize) == 0)
                {
                    uparg.Clear();

                    // nz counts the chunks already drawn, so the last chunk holds only the samples
                    // left; for example, MaximumSamples 10 with ChunkSize 4 gives 4, 4 and 2.
                    for (int q = 0; q < Math.Min(probdb.ChunkSize, probdb.MaximumSamples - nz*probdb.ChunkSize); q++)
                    {
                        upar = new double[nstochasts];
                        for (int i = 0; i < nstochasts; i++)
                        {
                            //generate from gaus of prob1 
                            double q2 = modelRunner.GetRandomValue(i);
                            upar[i] = varfact[i]*Reliability.GetUFromQ(q2) + varshift[i];
                        }

                        uparg.Add(upar);
                    }

                    zpar = GetZValues(uparg);
                    nz++;
                }

                // Position within the current chunk, in the order that GetZValues returned the
                // values.
                int zcount = l % probdb.ChunkSize;
                upar = uparg[zcount];
                zi = zpar[zcount];
                double psigc = 0.0;
                double psigg = 0.0;

                double funm = 1.0;
                for (int i = 0; i < nstochasts; i++)
                {
                    double u1 = (upar[i] - varshift[i])/varfact[i];
                    psigc = psigc + upar[i]*upar[i];
                    psigg = psigg + u1*u1;
                    funm = funm*varfact[i];
                }

                psigc = Math.Exp(-0.5*psigc);
                psigg = Math.Exp(-0.5*psigg)/funm;

                // Keeps each z value together with its importance weight, so the percentile checks
                // below use weighted counts.
                var ws = new WeightedSample
                             {
                                 F = zi,
                                 W = psigc/psigg
                             };
                weightedSamples.Add(ws);

                ReportResult(l, probdb.MaximumSamples);

                // Every percentage must pass both limits for ready to stay true, and the first
                // failure ends the check.
                if (l >= probdb.MinimumSamples)
                {
                    ready = true;
                    foreach (double bandwidthPercentage in probdb.BandWidthPercentages)
                    {
                        double percentile = (double) bandwidthPercentage;

                        // ratio sets the weighted count, scaled by the percentage, against the l +
                        // 1 samples drawn.
                        double nplus = percentile*weightedSamples.WeightedCount*0.01;
                        double nsteps = Convert.ToDouble(l + 1);
                        double ratio = nplus / nsteps;

                        // Coefficients of variation for an estimated fraction ratio and for 1 -
                        // ratio; for example, ratio 0.1 after 1000 samples gives vf1 = sqrt(0.009)
                        // ≈ 0.095 and vf2 = sqrt(0.000111) ≈ 0.011.
                        vf1 = Math.Sqrt((1.0/nsteps)*(1.0/ratio - 1.0));
                        vf2 = Math.Sqrt((1.0/nsteps)*(1.0/(1.0 - ratio) - 1.0));

                        // A NaN or infinite coefficient, as when ratio is 0 or at least 1, fails
                        // the comparison and keeps ready false.
                        if (!((vf1 < probdb.VariationCoefficientFailure) & (vf2 < probdb.VariationCoefficientNoFailure)))
                        {
                            ready = false;
                            break;
                        }
                    }

                    if (ready)
                    {
                        LogManager.Add(new LogMessage(LogMessageType.Info, null,
                                                      String.Format("Variation coefficient small enough after {0} samples.", l)));
                        break;
                    }
                }
            }

            // Logs the coefficients from the last percentage checked; they stay 0 if no check ran.
            if (!ready)
            {
                LogManager.Add(new LogMessage(LogMessageType.Info, null,
                                              "variation coefficient varPf:" + vf1));
                LogManager.Add(new LogMessage(LogMessageType.Info, null,
                                              "variation coefficient varNp:" + vf2));
            }

            /*Fitting the resulted extrapolated cdf */
            var extremes = weightedSamples.GetExtremes();
            // Both ends of GetExtremes are indexed, so it must return at least one value; when the
            // two ends match, the result is deterministic at that value.
            bool notWorseCase = extremes[0] != extremes[extremes.Length - 1];
            if (notWorseCase)
            {
                // The normal stochast starts without parameters and takes them from Fit.
                var result = new Stochast("Value", DistributionType.Normal, new double[0]);
                result.Fit(weightedSamples);
                return result;
            }
            else
            {
                var result = new Stochast("Value", DistributionType.Deterministic, new[] {extremes[0]});
                result.Fit(weightedSamples);
                return result;
            }
        }
    }
}
