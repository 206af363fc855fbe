/*
 * Estimates a failure probability and a design point by importance sampling in u-space. Each
 * sample passes a random value per stochast through GetUFromQ, scales it by a variance factor and
 * adds a shift. Samples are evaluated in chunks with one batch call each, and the first point is
 * the origin, used only for the sign of z there. The failure probability is the weight sum of
 * samples with negative z, divided by the sample count plus one. The nearest sample whose z has
 * the opposite sign to the origin sets the design point direction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Probabilistic;
using Quarovan.Standard;
using Quarovan.Standard.Logging;

namespace Quarovan.Probabilistic.Calculation.Techniques
{
    public class ImportanceSampling : DesignPointCalculator 
    {

        protected override Realization GetDesignPoint(ProbabilisticSettings probdb, int nstochasts)
        {
            double beta = 0.0;
            double z0_fac = 0.0;
            double z1;
            double ezf = 0.0;
            double[] ustrk = new double[nstochasts];
            double[] zt = new double[nstochasts];
            double[] designpoint = new double[nstochasts];
            bool istep0 = true;
            List<double[]> ArgValues = new List<double[]>();
            // Sized to ChunkSize so the refill test has a length before the first batch.
            // Afterwards it holds the z-values of the current chunk.
            double[] dummy = new double[probdb.ChunkSize];

            // initialize variances
            double[] facvar = probdb.GetVarianceFactors();

            // initialize start vector
            double[] startvector = probdb.GetVarianceShifts();

            // start
            LogManager.Add(new LogMessage(LogMessageType.Info, null, "Start computation with Monte Carlo Importance Sampling."));

            double zmin1 = double.MaxValue;
            int wfac = 0;
            int ichunk = 0;
            double failureProb = 0.0;
            double wftot = 0.0;
            bool converrr = false;

            LogManager.Add(new LogMessage(LogMessageType.Info, null, "number of steps:" + probdb.MaximumSamples.ToString()));

            int nWeights = 0;
            int chunkIndex = 0; 

            // The actual sampling...
            for (int ichr = 0; ichr < probdb.MaximumSamples + 1 && !IsStopped(); ichr++)
            {
                chunkIndex++;
                // chunkIndex is raised before it is used. On the first pass, istep0 forces a fresh
                // chunk and resets the index to 0; after that, a new chunk is drawn once every
                // z-value of the current one has been read.
                if (istep0 || chunkIndex >= dummy.Length)
                {
                    if (probdb.AutoVariance)
                    {
                        // The shifts are updated from the previous chunk's points and z-values
                        // before the new chunk is drawn, so each chunk is weighted with the same
                        // shifts it was drawn with. On the first pass the list is empty and
                        // nothing changes.
                        UpdateVarianceFactors(ArgValues, dummy, facvar, startvector, nstochasts);
                    }

                    ArgValues.Clear();
                    // Caps the total at MaximumSamples + 1 evaluations. Example: MaximumSamples
                    // 1000 and ChunkSize 300 give chunks of 300, 300, 300 and 101; the first holds
                    // the origin and 299 random points.
                    int currentChunkSize = Math.Min(probdb.ChunkSize, probdb.MaximumSamples + 1 - ichr);
                    if (istep0)
                    {
                        // include origin - MPP is expected to be close to it...
                        ustrk = new double[nstochasts];
                        for (int j = 0; j < nstochasts; j++)
                        {
                            ustrk[j] = 0.0;
                        }
                        ArgValues.Add(ustrk);
                        currentChunkSize--;
                    }
                    for (int i = 0; i < currentChunkSize; i++)
                    {
                        double[] utemp = new double[nstochasts];
                        for (int j = 0; j < nstochasts; j++)
                        {
                            double qrand = modelRunner.GetRandomValue(j);
                            utemp[j] = facvar[j] * Reliability.GetUFromQ(qrand) + startvector[j];
                        }

                        ArgValues.Add(utemp);
                    }

                    dummy = GetZValues(ArgValues);
                    ichunk++;
                    chunkIndex = 0;
                }
                z1 = dummy[chunkIndex];

                // initialize
                if (istep0)
                {
                    // The origin only sets the reference sign, and a z of exactly 0 counts as -1.
                    // The origin gets no weight and is not counted as a sample.
                    z0_fac = (z1 > 0.0) ? 1.0 : -1.0;
                    istep0 = false;
                }
                else
                {
                    // Samples with a NaN z are skipped completely and are not counted in nWeights.
                    if(!Double.IsNaN(z1))
                    {
                        ustrk = ArgValues[chunkIndex];
                        nWeights++;

                        // define weigth factor
                        double sum2 = 0.0;
                        double qvsu = 0.0;
                        double det = 1.0;
                        for (int j = 0; j < nstochasts; j++)
                        {
                            // The weight is the standard normal density of the sample over a
                            // normal density with mean startvector and deviation facvar per
                            // stochast; the factor (2π)^(-n/2) cancels. Example for one stochast
                            // with facvar 1 and shift 1 at u = 1: exp(-0.5) / 1 ≈ 0.607.
                            double utemp = (ustrk[j] - startvector[j]) / facvar[j];
                            qvsu += ustrk[j] * ustrk[j];
                            sum2 += utemp * utemp;
                            det *= facvar[j];
                        }
                        qvsu = Math.Exp(-0.5 * qvsu);
                        sum2 = Math.Exp(-0.5 * sum2) / det;
                        double wf = qvsu / sum2;
                        modelRunner.RegisterWeight(ustrk, wf);

                        // determine main load direction
                        if (z1 < 0.0)
                        {
                            wfac++;
                            wftot += wf;
                        }
                        // A sample on the other side of the limit state from the origin is a
                        // design point candidate. The nearest one sets the direction -u / |u| ·
                        // z0_fac, and its weight is kept in ezf.
                        if ((z1 * z0_fac) < 0.0)
                        {
                            beta = GetVectorLength(ustrk);
                            if (beta < zmin1)
                            {
                                zmin1 = beta;
                                ezf = qvsu / sum2;
                                designpoint = (from double p in ustrk select -p / beta * z0_fac).ToArray();
                            }
                        }

                        // convergence
                        converrr = false;
                        bool miter = ichr >= probdb.MinimumSamples;
                        // Divides by nWeights + 1. Example: failing weights summing to 5 among 999
                        // valid samples give 5 / 1000.
                        failureProb = wftot / Convert.ToDouble(nWeights + 1);
                        if (wfac > 0 && nWeights - wfac > 0)
                        {
                            // Both variation coefficients come from ezf, the weight of the nearest
                            // candidate. They are only computed once there is at least one failing
                            // and one non-failing sample.
                            double epsbf = Math.Sqrt(Math.Max(0.0, (ezf / failureProb - 1.0) / (nWeights + 1)));
                            double epsbnf = Math.Sqrt(Math.Max(0.0, (ezf / (1.0 - failureProb) - 1.0) / (nWeights + 1)));
                            converrr = epsbf < probdb.VariationCoefficientFailure && epsbnf < probdb.VariationCoefficientNoFailure;

                            // outErr is below 1 exactly when both coefficients are below their
                            // limits.
                            double outErr = Math.Max(epsbf / probdb.VariationCoefficientFailure, epsbnf / probdb.VariationCoefficientNoFailure);
                            if (failureProb > 0 && failureProb < 1)
                            {
                                ReportResult(ichr, probdb.MaximumSamples, Reliability.GetUFromQ(failureProb), outErr);
                            }
                            else
                            {
                                ReportResult(ichr, probdb.MaximumSamples, double.NaN, outErr);
                            }

                            // Stopping needs MinimumSamples to be reached as well as convergence.
                            if (miter && converrr)
                            {
                                LogManager.Add(new LogMessage(LogMessageType.Debug, null, string.Format("Variation coefficient small enough after {0} samples.", ichr)));
                                break;
                            }
                        }
                    }
                }
            }
            if (!converrr)
            {
                LogManager.Add(new LogMessage(LogMessageType.Debug, null, "Variation still too large"));
                // Without convergence, the estimate is recomputed from the totals, and set to 0
                // when MaximumSamples is 0.
                failureProb = probdb.MaximumSamples != 0 ? wftot / Convert.ToDouble(nWeights + 1) : 0.0;
            }
            beta = Reliability.GetUFromQ(failureProb);
            if (wfac == 0)
            {
                // When no sample failed, the direction falls back to equal components of
                // -sqrt(1/n), a unit vector; with 4 stochasts each component is -0.5.
                designpoint = (from double p in ustrk select -Math.Sqrt(1.0 / nstochasts)).ToArray();
                LogManager.Add(new LogMessage(LogMessageType.Warning, null, "no point with negative z-function found"));
            }
            for (int j = 0; j < nstochasts; j++)
            {
                // The returned point lies at distance beta along minus the design point direction.
                ustrk[j] = -designpoint[j] * beta;
            }

            z1 = GetZValue(ustrk);

            return GetRealization(beta, ustrk, zt, designpoint);
        }

        /// <summary>
        /// Pairs one component of a sample with its z-value; sorting orders by that component only.
        /// </summary>
        private class UZ : IComparable<UZ>
        {
            public double U { get; set; }
            public double Z { get; set; }
            public int CompareTo(UZ other)
            {
                return U.CompareTo(other.U);
            }
        }

        /// <summary>
        /// Changes only the shifts, never the factors. For each stochast, the samples are sorted by
        /// that component and split into a lowest third, a middle third and the rest, and the mean
        /// z of each group is compared. When the three means are monotonic and all lie on one side
        /// of 0, the shift moves by 0.5 towards where z approaches 0; otherwise it stays. Example:
        /// 300 samples give three groups of 100.
        /// </summary>
        private void UpdateVarianceFactors(List<double[]> upar, double[] zpar, double[] varianceFactors, double[] varianceShifts, int nstochasts)
        {
            const double defaultVarianceShift = 0.5;
            int nGroup = upar.Count / 3;
            int mGroup = 2 * upar.Count / 3;
            // At least three samples are needed so that every group is non-empty; with 2 or fewer,
            // nothing changes.
            if (nGroup > 0 && mGroup > nGroup && upar.Count > mGroup)
            {
                for (int j = 0; j < nstochasts; j++)
                {
                    List<UZ> uzcorr = new List<UZ>();

                    for (int i = 0; i < upar.Count; i++)
                    {
                        uzcorr.Add(new UZ() { U = upar[i][j], Z = zpar[i] });
                    }

                    uzcorr.Sort();
                    double t1 = uzcorr.Take(nGroup).Average(p => p.Z);
                    uzcorr.RemoveRange(0, nGroup);
                    double t2 = uzcorr.Take(mGroup - nGroup).Average(p => p.Z);
                    uzcorr.RemoveRange(0, mGroup - nGroup);
                    double t3 = uzcorr.Average(p => p.Z);
                    
                    double delt = 0.0;

                    //Are all averages arranged in ascending/descending order? Then we know the direction and can apply stronger increments.
                    bool ascOrder = t3 > t2 && t2 > t1;
                    bool descOrder = t3 < t2 && t2 < t1;

                    if (ascOrder)
                    {
                        if (t3 < 0.0)
                        {
                            delt = defaultVarianceShift;
                        }
                        else if (t1 > 0.0)
                        {
                            delt = -defaultVarianceShift;
                        }
                    }
                    else if (descOrder)
                    {
                        if (t3 > 0.0)
                        {
                            delt = defaultVarianceShift;
                        }
                        else if (t1 < 0.0)
                        {
                            delt = -defaultVarianceShift;
                        }
                    }

                    varianceShifts[j] += delt;
                }
            }
        }
    }
}
