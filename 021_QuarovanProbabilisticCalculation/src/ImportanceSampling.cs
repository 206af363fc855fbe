/*
 * Estimates a failure probability and a design point by importance sampling in standard normal
 * space. Samples come from a normal that is scaled per stochast by the variance factors and moved
 * by the variance shifts. GetDesignPoint evaluates the z-function in chunks through GetZValues;
 * the first chunk starts with the origin, whose z sign decides which side counts for the design
 * point. Each sample is weighted by the standard normal density over the sampling density; failing
 * samples add their weight to the probability sum. With AutoVariance on, UpdateVarianceFactors
 * moves the shifts between chunks, using the previous chunk's samples.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Standard;
using Quarovan.Standard.Logging;

namespace Quarovan.Probabilistic.Calculation
{
    public class ImportanceSampling
        : DesignPointCalculator
    {
        /// <summary>
        /// Pairs one stochast's u value from a sample with that sample's z value; CompareTo orders
        /// by U alone, so sorting lines the samples up along one axis.
        /// </summary>
        class UZ : IComparable<UZ>
        {
            public double U;
            public double Z;

            #region IComparable<UZ> Members

            public int CompareTo(UZ other)
            {
                return U.CompareTo(other.U);
            }

            #endregion
        }

        protected override Realization GetDesignPoint(
            ProbabilisticSettings probdb, int nstochasts)
        {
            double pf, zi;
            double z0Fac = 0;
            double pfDesignPoint = 0;

            double[] upar = new double[nstochasts];
            double[] zpar;
            double[] alph = new double[nstochasts];
            bool firstrun = true;
            var uparg = new List<double[]>();
            zpar = new double[probdb.ChunkSize];

            double[] varfact = probdb.GetVarianceFactors();
            double[] varshift = probdb.GetVarianceShifts();

            LogManager.Add(new LogMessage(LogMessageType.Information, null,
                                          "Start computation with Monte Carlo Importance Sampling."));

            double rmin = Double.MaxValue;
            int nFail = 0, nSamples = 0, k = 0;
            double Pf = 0;
            double SPf = 0;
            bool ready = false;
            LogManager.Add(new LogMessage(LogMessageType.Information, null, "number of steps:" + probdb.MaximumSamples));
            // Runs MaximumSamples + 1 passes: the first evaluates the origin and each later pass
            // uses one random sample. For example, ChunkSize 4 and MaximumSamples 10 give chunks
            // of 4, 4 and 3 vectors.
            for (int l = 0; (l < probdb.MaximumSamples + 1) && !IsStopped(); l++)
            {
                k++;

                // A new chunk is drawn on the first pass, or once k has passed the last z value of
                // the current chunk; the final chunk can be shorter than ChunkSize.
                if (firstrun || k >= zpar.Length)
                {
                    if (probdb.AutoVariance)
                    {
                        // Works on the chunk about to be discarded, so the shifts only change
                        // between chunks; on the first pass uparg is empty and the method returns
                        // at once.
                        UpdateVarianceFactors(uparg, zpar, varfact, varshift, nstochasts);
                    }

                    uparg.Clear();

                    // Caps the chunk at the passes still left, so no more than MaximumSamples + 1
                    // vectors are ever evaluated.
                    int conversion_chunk =
                        Math.Min(probdb.ChunkSize, probdb.MaximumSamples + 1 - l);
                    if (firstrun)
                    {
                        upar = new double[nstochasts];

                        for (int i = 0; i < nstochasts; i++)
                        {
                            //u0 equals 0
                            upar[i] = 0;
                        }
                        uparg.Add(upar);

                        // The origin takes one slot of the first chunk, so one fewer random vector
                        // is drawn.
                        conversion_chunk--;
                    }

                    for (int q = 0; q < conversion_chunk; q++)
                    {
                        upar = new double[nstochasts];
                        for (int i = 0; i < nstochasts; i++)
                        {
//generate from gaus of prob1 
                            double q2 = modelRunner.GetRandomValue(i);
                            // Turns q2 into a normal value through GetUFromQ, then scales it and
                            // moves it, giving the sampling density that the weight below corrects
                            // for.
                            upar[i] = varfact[i] * Reliability.GetUFromQ(q2) + varshift[i];
                        }
                        uparg.Add(upar);
                    }

                    zpar = GetZValues(uparg);
                    // Resets k so that reading starts at the first vector of the new chunk.
                    k = 0;
                }

                zi = zpar[k];
                if (firstrun)
                {
                    // zi can never be equal to 0
                    // otherwise the simulation would have stopped
                    z0Fac = zi > 0 ? +1 : -1;
                    firstrun = false;
                }
                else
                {
                    // A NaN z drops the sample entirely: it is not counted in nSamples and gets no
                    // weight.
                    if (Double.IsNaN(zi)) continue;

                    upar = uparg[k];
                    nSamples++;
                    pf = 0;
                    double psigc = 0.0;
                    double psigg = 0.0;

                    double funm = 1.0;

                    // Sums the squared length of u and the squared length of the same point in the
                    // sampling normal's own coordinates, and multiplies the factors that normalize
                    // that density.
                    for (int i = 0; i < nstochasts; i++)
                    {
                        double u1 = (upar[i] - varshift[i]) / varfact[i];
                        psigc = psigc + upar[i] * upar[i];
                        psigg = psigg + u1 * u1;
                        funm = funm * varfact[i];
                    }

                    psigc = Math.Exp(-0.5 * psigc);
                    psigg = Math.Exp(-0.5 * psigg) / funm;
                    // Example with one stochast, factor 2, shift 0 and u = 2: psigc = e^-2 ≈ 0.135
                    // and psigg = e^-0.5/2 ≈ 0.303, so pf ≈ 0.446; the shared 2π factors cancel.
                    pf = psigc / psigg;

                    modelRunner.RegisterWeight(upar, pf);

                    if (zi < 0)
                    {
                        nFail++;
                        SPf += pf;
                    }

                    // Only samples whose z sign is opposite to the origin's are design point
                    // candidates; the one nearest the origin wins and sets alph, its unit
                    // direction signed by z0Fac.
                    if ((zi*z0Fac) < 0)
                    {
                        double rbeta = GetVectorLength(upar);

                        if (rbeta < rmin)
                        {
                            rmin = rbeta;
                            pfDesignPoint = psigc/psigg;
                            alph = upar.Select(p => -p/rbeta*z0Fac).ToArray();
                        }
                    }

                    bool enoughSamples = l >= probdb.MinimumSamples;

                    // Weighted failure sum over nSamples + 1; for example, SPf 0.02 after 99
                    // samples gives Pf 0.0002.
                    Pf = SPf/Convert.ToDouble(nSamples + 1);
                    // Coefficients are only evaluated once at least one failing and one
                    // non-failing sample exist; until then ready stays false.
                    if (nFail > 0 && (nSamples - nFail) > 0)
                    {
                        // Both coefficients use the weight of the current design point sample; a
                        // negative radicand is clamped to zero.
                        double varPf = Math.Sqrt(Math.Max(0.0,
                                                          (pfDesignPoint/Pf - 1.0)/(nSamples + 1)));
                        double varNp = Math.Sqrt(Math.Max(0.0,
                                                          (pfDesignPoint/(1 - Pf) - 1.0)/(nSamples + 1)));

                        ready = varPf < probdb.VariationCoefficientFailure &&
                                varNp < probdb.VariationCoefficientNoFailure;
                        double varMax = Math.Max(
                            varPf/probdb.VariationCoefficientFailure,
                            varNp/probdb.VariationCoefficientNoFailure);
                        if (Pf > 0 && Pf < 1)
                        {
                            // Progress is reported as the reliability index of Pf, or as NaN when
                            // Pf is not strictly between 0 and 1.
                            ReportResult(l, probdb.MaximumSamples, Reliability.GetUFromQ(Pf), varMax);
                        }
                        else
                        {
                            ReportResult(l, probdb.MaximumSamples, Double.NaN, varMax);
                        }

                        // Convergence can end the loop only after MinimumSamples passes.
                        if (enoughSamples)
                        {
                            if (ready)
                            {
                                LogManager.Add(new LogMessage(LogMessageType.Info, null,
                                                              String.Format("Variation coefficient small enough after {0} samples.", l)));
                                break;
                            }
                        }
                    }
                }
            }

            if (!ready)
            {
                LogManager.Add(new LogMessage(LogMessageType.Info, null, "Variation still too large"));
                // With MaximumSamples 0 only the origin was evaluated, so Pf is set to zero.
                Pf = (probdb.MaximumSamples == 0) ? 0 : SPf / Convert.ToDouble(nSamples + 1);
            }

            double beta = Reliability.GetUFromQ(Pf);
            // Without any failing sample, the direction falls back to equal components -sqrt(1/n),
            // a unit vector; for two stochasts each component is about -0.707.
            if (nFail == 0)
            {
                alph = upar.Select(p => -Math.Sqrt(1.0/nstochasts)).ToArray();
                LogManager.Add(new LogMessage(LogMessageType.Warning, null, "no point with negative z-function found"));
            }

            // The returned u point lies at distance beta from the origin, in the direction
            // opposite to alph.
            for (int i = 0; i < nstochasts; i++)
            {
                upar[i] = -alph[i]*beta;
            }

            zi = GetZValue(upar);

            return GetRealization(beta, upar, new double[nstochasts], alph);
        }

        private void UpdateVarianceFactors(
            List<double[]> upar, double[] zpar,
            double[] varianceFactors,
            double[] varianceShifts,
            int nstochasts)
        {
            // Ranks the chunk into thirds by position; for example, 10 samples give thirds of 3, 3
            // and 4.
            int section1 = upar.Count/3;
            int section2 = upar.Count*2/3;

            // Fewer than three samples leave the shifts unchanged.
            if (section1 == 0) return;
            if (section2 <= section1) return;
            if (upar.Count <= section2) return;

            for (int j = 0; j < nstochasts; j++)
            {
                // create an object that can be sorted
                var p = new List<UZ>();                
                for (int i = 0; i < upar.Count; i++)
                {
                    p.Add(new UZ() {U = upar[i][j], Z = zpar[i]});
                }
                // After sorting by U, z1, z2 and z3 are the mean z of the lowest, middle and
                // highest thirds of u for stochast j.
                p.Sort();

                double z1 = p.Take(section1).Average(pp => pp.Z);
                p.RemoveRange(0, section1);

                double z2 = p.Take(section2 - section1).Average(pp => pp.Z);
                p.RemoveRange(0, section2 - section1);

                double z3 = p.Average(pp => pp.Z);

                double sign = 0.0;
                // If mean z rises or falls steadily along u and all three thirds are on one side
                // of zero, the shift moves 0.5 toward the side where z is nearest zero; any other
                // pattern leaves it unchanged.
                if ((z3 > z2) && (z2 > z1))
                {
                    if (z3 < 0)
                    {
                        sign = +1;
                    }
                    else if (z1 > 0)
                    {
                        sign = -1;
                    }
                }
                else if ((z3 < z2) && (z2 < z1))
                {
                    if (z3 > 0)
                    {
                        sign = +1;
                    }
                    else if (z1 < 0)
                    {
                        sign = -1;
                    }
                }
                // Writes into the varshift array passed in by GetDesignPoint, which uses it to
                // draw the next chunk.
                varianceShifts[j] += sign*0.5;
            }
        }
    }
}
