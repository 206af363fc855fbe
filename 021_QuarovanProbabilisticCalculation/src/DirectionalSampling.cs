/*
 * Estimates a probability and a design point by directional sampling in standard normal space.
 * GetDesignPoint draws random directions in chunks, and GetBetas measures in parallel how far
 * along each direction the limit-state value Z changes sign. Each distance is turned into the
 * chi-squared tail probability beyond it, and the running mean of these tails is the probability
 * estimate. The direction with the shortest distance becomes the design-point direction. Each
 * distance comes from a stepwise search along the ray (monotone or varying, chosen by settings)
 * refined by false position, with Z negated when it is negative at the origin.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Logging;
using Quarovan.Standard;
using MathNet.Numerics;

namespace Quarovan.Probabilistic.Calculation
{
    /// <summary>
    /// Directional Sampling Calculation module
    /// </summary>
    /// <seealso cref="Quarovan.Probabilistic.Calculation.DesignPointCalculator" />
    public class DirectionalSampling : DesignPointCalculator
    {
        /// <summary>
        /// Calculates the beta values.
        /// </summary>
        /// <param name="probdb">The settings.</param>
        /// <param name="upar">The upar.</param>
        /// <param name="z0">The value of Z for the centre point</param>
        /// <param name="zr">The value of Z for the variation radius</param>
        /// <returns>The calculated beta values</returns>
        public double[] GetBetas(ProbabilisticSettings probdb, double[,] upar, double z0, double zr)
        {
            // Each row of upar is one direction and each column one stochast, so n directions are
            // evaluated here.
            int n = upar.GetLength(0);
            int nsto = upar.GetLength(1);
            double[] beta = new double[n];

            List<BetaValueTask> tasks = new List<BetaValueTask>();
            for (int i = 0; i < n; i += 1)
            {
                // Each task gets its own copy of its row, so parallel workers share no array.
                double[] u = new double[nsto];
                for (int s = 0; s < nsto; s += 1)
                {
                    u[s] = upar[i, s];
                }
                BetaValueTask task = new BetaValueTask();
                task.Index = i;
                task.probdb = probdb;
                task.z0 = z0;
                task.zr = zr;
                task.UValues = u;
                tasks.Add(task);
            }

            // Runs GetBeta(object) for every task; the results are read from the tasks only after
            // this call.
            EventedParallel.Run(tasks, new TaskDelegate(GetBeta), this.model);

            foreach (BetaValueTask task in tasks)
            {
                // Index puts each result back at its row position, whatever order the tasks were
                // handled in.
                beta[task.Index] = task.BetaValue;
                for (int s = 0; s < nsto; s += 1)
                {
                    upar[task.Index, s] = task.UValues[s];
                }
            }

            return beta;
        }

        /// <summary>
        /// Gets the beta.
        /// </summary>
        /// <param name="probdb">The settings.</param>
        /// <param name="u">The u value</param>
        /// <param name="z0">The value of Z for the centre point</param>
        /// <param name="zr">The value of Z for the variation radius</param>
        /// <returns>The beta values.</returns>
        public double GetBeta(ProbabilisticSettings probdb, double[] u, double z0, double zr)
        {
            double norm = 0.0;
            int nsto = u.Length;
            norm = 0.0;
            // Sum of squares for the Euclidean length, used to scale u to a unit direction.
            for (int j = 0; j < nsto; j++)
            {
                norm += u[j] * u[j];
            }
            double[] unorm = new double[u.Length];
            if (norm > 0.0)
            {
                norm = Math.Sqrt(norm);
                for (int j = 0; j < nsto; j++)
                {
                    unorm[j] = u[j] / norm;
                }
            }
            else
            {
                // A zero vector is logged, and unorm stays all zeros, so every point searched on
                // the ray is the origin.
                LogManager.Add(new LogMessage(LogMessageType.Error, null, "vector with length 0 found"));
            }

            // z0 < 0 sets invertZ, which flips Z so the origin side is positive; both searches
            // then look for Z turning negative.
            switch (probdb.ModelVaryingType)
            {
                case ModelVaryingType.Monotone:
                    return this.GetBetaMonotone(probdb, unorm, z0 < 0);
                case ModelVaryingType.Varying:
                    return this.GetBetaVarying(probdb, unorm, z0 < 0);
                default:
                    throw new NotSupportedException(probdb.ModelVaryingType.ToString());
            }
        }

        /// <summary>
        /// Gets the beta.
        /// </summary>
        /// <param name="probdb">The settings.</param>
        /// <param name="un">The unorm.</param>
        /// <param name="invertZ">if set to <c>true</c> the Z-value will be inverted.</param>
        /// <returns>The beta value.</returns>
        private double GetBetaMonotone(ProbabilisticSettings probdb, double[] un, bool invertZ)
        {
            double zvalue;
            int nsto = un.Length;
            // Number of radial steps, raised when rounding leaves the last step short; for
            // MaximumLengthU 2.5 and Dsdu 1, ToInt32 gives 2, 2 < 2.5 raises it to 3, and the
            // third radius is clipped to 2.5.
            int ntel = Convert.ToInt32(probdb.MaximumLengthU/probdb.Dsdu);
            if (ntel*probdb.Dsdu < probdb.MaximumLengthU)
            {
                ntel++;
            }
            bool zvalueIsNotNaN = false;
            double[] u = new double[nsto];
            for (int i = 1; i <= ntel; i++)
            {
                double r = i*probdb.Dsdu;
                if (r > probdb.MaximumLengthU)
                {
                    r = probdb.MaximumLengthU;
                }
                for (int j = 0; j < nsto; j++)
                {
                    u[j] = r*un[j];
                }
                // Evaluates Z at distance r along the unit direction.
                zvalue = GetZValueCorrected(u, invertZ);
                // Remembers whether any point on the ray could be evaluated at all.
                zvalueIsNotNaN |= !double.IsNaN(zvalue);
                // The first negative Z brackets the crossing between the previous step and this
                // one; on the first step the lower end is the origin.
                if (zvalue < 0)
                {
                    double rboven = r;
                    double ronder = (i - 1)*probdb.Dsdu;
                    return this.FindBetaBetweenBoundaries(probdb, un, invertZ, ronder, rboven);
                }
            }
            // Z was evaluable but never negative, so the full search radius is returned, which
            // GetDesignPoint counts as a zero tail probability; a ray with only NaN values returns
            // NaN and is skipped there.
            if (zvalueIsNotNaN)
            {
                return probdb.MaximumLengthU;
            }
            return double.NaN;
        }

        /// <summary>
        /// Gets the beta.
        /// </summary>
        /// <param name="probdb">The settings.</param>
        /// <param name="un">The special unorm.</param>
        /// <param name="invertZ">if set to <c>true</c> the Z-value will be inverted.</param>
        /// <returns>The beta value.</returns>
        private double GetBetaVarying(ProbabilisticSettings probdb, double[] un, bool invertZ)
        {
            List<double> negativeBeta = new List<double>();
            List<double> positiveBeta = new List<double>();
            double zvalue;
            // Starts positive, matching the corrected Z at the origin, so the first crossing into
            // negative Z is detected.
            double previousZvalue = 1.0;
            int nsto = un.Length;
            int ntel = Convert.ToInt32(probdb.MaximumLengthU / probdb.Dsdu);
            if (ntel * probdb.Dsdu < probdb.MaximumLengthU)
            {
                ntel++;
            }
            bool zvalueIsNotNaN = false;
            double[] u = new double[nsto];
            for (int i = 1; i <= ntel; i++)
            {
                double rboven = i * probdb.Dsdu;
                if (rboven > probdb.MaximumLengthU)
                {
                    rboven = probdb.MaximumLengthU;
                }
                for (int j = 0; j < nsto; j++)
                {
                    u[j] = rboven * un[j];
                }
                zvalue = GetZValueCorrected(u, invertZ);
                zvalueIsNotNaN |= !double.IsNaN(zvalue);
                // A crossing is a sign change against the last crossing's sign; NaN and exact zero
                // values are ignored, and previousZvalue changes only when a crossing is found.
                if (!double.IsNaN(zvalue) && Math.Sign(zvalue) != Math.Sign(previousZvalue) && Math.Sign(zvalue) != 0 && Math.Sign(previousZvalue) != 0)
                {
                    double ronder = (i - 1) * probdb.Dsdu;
                    if (zvalue < 0)
                    {
                        // A crossing into negative Z marks the start of a failing stretch of the
                        // ray.
                        negativeBeta.Add(this.FindBetaBetweenBoundaries(probdb, un, invertZ, ronder, rboven));
                    }
                    else
                    {
                        // A crossing back to positive Z marks the end of a failing stretch.
                        positiveBeta.Add(this.FindBetaBetweenBoundaries(probdb, un, invertZ, ronder, rboven));
                    }
                    previousZvalue = zvalue;
                }
            }
            if (!zvalueIsNotNaN)
            {
                return double.NaN;
            }
            // With no crossing into negative Z, the full search radius is returned, as in the
            // monotone search.
            if (negativeBeta.Count == 0)
            {
                return probdb.MaximumLengthU;
            }
            
            // The failing stretches are intervals from an entry to the next exit, so the q values
            // at entries are summed and the q values at exits subtracted; with an entry at 2 and
            // an exit at 3 this gives q(2) − q(3).
            double uq = 0.0;
            for (int i = negativeBeta.Count - 1; i >= 0; i--)
            {
                uq += Reliability.GetPQFromU(negativeBeta[i]).q; 
            }  
            
            double unq = 0.0;
            for (int i = positiveBeta.Count - 1; i >= 0; i--)
            {
                unq += Reliability.GetPQFromU(positiveBeta[i]).q;
            }

            uq -= unq;
            // Converts the combined q back into one equivalent distance along the ray.
            double res = Reliability.GetUFromQ(uq);

            return res;
        }

        /// <summary>
        /// Finds the beta between boundaries.
        /// </summary>
        /// <param name="probdb">The settings.</param>
        /// <param name="un">The local un.</param>
        /// <param name="invertZ">if set to <c>true</c> the z value will be inverted.</param>
        /// <param name="ronder">The lower boundary.</param>
        /// <param name="rboven">The upper boundary.</param>
        /// <returns>The value of beta.</returns>
        private double FindBetaBetweenBoundaries(ProbabilisticSettings probdb, double[] un, bool invertZ, double ronder, double rboven)
        {
            // False-position refinement of the root of Z between ronder and rboven, where the two
            // ends have opposite signs of Z.
            double z1;
            int nsto = un.Length;
            double[] uloc = new double[nsto];
            for (int j = 0; j < nsto; j++)
            {
                uloc[j] = ronder * un[j];
            }
            double zmin = GetZValueCorrected(uloc, invertZ);
            // A NaN at either end ends the search with NaN.
            if (double.IsNaN(zmin))
            {
                return double.NaN;
            }
            for (int j = 0; j < nsto; j++)
            {
                uloc[j] = rboven * un[j];
            }
            double zplus = GetZValueCorrected(uloc, invertZ);
            if (double.IsNaN(zplus))
            {
                return double.NaN;
            }
            // Starting rold at twice the search radius keeps the first estimate, which lies inside
            // the bracket, from passing the step-size test.
            double rold = 2 * probdb.MaximumLengthU;
            double r = double.NaN;
            for (int i = 0; i < probdb.MaximumIterations; i++)
            {
                // Linear interpolation of Z between the ends; for ronder 2 with Z 1 and rboven 3
                // with Z −1, r = 2 + 1/2 · 1 = 2.5.
                r = ronder + zmin / (zmin - zplus) * (rboven - ronder);
                // Converged once successive estimates differ by at most EpsilonStepSize.
                if (Math.Abs(rold - r) <= probdb.EpsilonStepSize)
                {
                    return r;
                }
                for (int j = 0; j < nsto; j++)
                {
                    uloc[j] = r * un[j];
                }
                z1 = GetZValueCorrected(uloc, invertZ);
                // A NaN at r leaves the bracket and rold unchanged, so the next pass recomputes
                // the same r.
                if (!double.IsNaN(z1))
                {
                    if (z1 == 0)
                    {
                        return r;
                    }
                    if ((z1 < 0) != (zmin < 0))
                    {
                        // Replace the end whose Z has the same sign, so the root stays bracketed.
                        rboven = r;
                        zplus = z1;
                    }
                    else
                    {
                        ronder = r;
                        zmin = z1;
                    }
                    rold = r;
                }
            }
            // After MaximumIterations the last estimate is returned, or NaN if no iteration ran.
            return r;
        }

        /// <summary>
        /// Gets the Z value corrected.
        /// </summary>
        /// <param name="u">The array of u values error function is evaluated in.</param>
        /// <param name="invertZ">if set to <c>true</c> [invert z].</param>
        /// <returns>The Z value.</returns>
        private double GetZValueCorrected(double[] u, bool invertZ)
        {
            // Negating Z when invertZ is set lets every search treat negative Z as the side away
            // from the origin.
            double z = this.GetZValue(u);
            if (invertZ)
            {
                z = -z;
            }

            return z;
        }

        /// <summary>
        /// Gets the design point.
        /// </summary>
        /// <param name="probdb">The settings.</param>
        /// <param name="nstochasts">The number of stochasts.</param>
        /// <returns>The design point.</returns>
        protected override Realization GetDesignPoint(ProbabilisticSettings probdb, int nstochasts)
        {
            // Running mean of the tail probabilities; it stays NaN if no sample is counted.
            dynamic gdtot = double.NaN;
            double[] alfa = new double[nstochasts];
            double beta = 0.0;
            double gamtot = 0.0;
            // Shortest distance found so far; any distance below 200 replaces it.
            double gamber = 200.0;
            double stand = 0.0;
            double[] buffer = null;
            int nextInt = 0;

            double[] standardNormalStrength = new double[probdb.ChunkSize];
            double[,] un = new double[probdb.ChunkSize, nstochasts];
            buffer = new double[probdb.MaximumSamples];
            double[] u = new double[nstochasts];
            double[] upglob = new double[nstochasts];
            double[] dirvector = new double[nstochasts];

            LogManager.Add(new LogMessage(LogMessageType.TaskStarted, null, "start computation with directional sampling"));

            for (int i = 0; i < nstochasts; i++)
            {
                upglob[i] = 0.0;
            }
            // Z at the origin decides which side counts as failure, and it is passed to every ray
            // search as z0.
            double z1 = this.GetZValue(upglob);
            // The origin lies on the limit state, so the probability is set to 0.5 and the
            // direction stays all zeros.
            if (z1 == 0.0)
            {
                gdtot = 0.5;
                for (int i = 0; i < nstochasts; i++)
                {
                    dirvector[i] = 0.0 / Math.Sqrt(1.0);
                    alfa[i] = u[i];
                }
            }
            else
            {
                int i1 = 0;
                for (int it = 0; it < probdb.MaximumSamples && !IsStopped(); it++)
                {
                    // A new chunk of directions is drawn every ChunkSize samples; for 1000 samples
                    // and ChunkSize 300 the chunks hold 300, 300, 300 and 100.
                    if ((it % probdb.ChunkSize ) == 0)
                    {
                        int ncomp = Math.Min(probdb.ChunkSize, probdb.MaximumSamples - nextInt * probdb.ChunkSize);
                        un = new double[ncomp, nstochasts];
                        for (int nit = 0; nit < ncomp; nit++)
                        {
                            for (int j = 0; j < nstochasts; j++)
                            {
                                // Each component is GetUFromQ of a random value; the vector is not
                                // normalised here, because GetBeta does that.
                                upglob[j] = Reliability.GetUFromQ(this.modelRunner.GetRandomValue(j));
                                un[nit, j] = upglob[j];
                            }
                        }
                        // Distances for the whole chunk are computed at once; beta is still 0 here
                        // and is passed as zr.
                        standardNormalStrength = this.GetBetas(probdb, un, z1, beta);
                        nextInt++;
                    }
                    // The sample's position inside the current chunk.
                    stand = standardNormalStrength[it % probdb.ChunkSize];
                    if (!double.IsNaN(stand))
                    {
                        for (int j = 0; j < nstochasts; j++)
                        {
                            upglob[j] = un[it % probdb.ChunkSize, j];
                        }
                        if (stand < probdb.MaximumLengthU)
                        {
                            // Probability that a chi-squared variable with nstochasts degrees of
                            // freedom exceeds stand², i.e. the mass beyond distance stand; for 2
                            // stochasts and stand 2 this is e^−2 ≈ 0.135.
                            buffer[i1] = SpecialFunctions.GammaUpperRegularized(0.5 * nstochasts, 0.5 * (stand * stand));
                            gamtot += buffer[i1];
                        }
                        else
                        {
                            // A ray that reached the search radius adds nothing but is still
                            // counted in the mean.
                            buffer[i1] = 0.0;
                        }
                        // i1 counts only samples with a distance; NaN directions are left out of
                        // the mean.
                        i1++;
                        gdtot = gamtot/i1;
                        if (stand < gamber)
                        {
                            gamber = stand;
                            for (int j = 0; j < nstochasts; j++)
                            {
                                // Keeps the direction of the closest crossing, pointing away from
                                // it; it is scaled by stand here and normalised at the end.
                                dirvector[j] = -upglob[j] / stand;
                                if (z1 < 0)
                                {
                                    dirvector[j] = -dirvector[j];
                                }
                            }
                        }
                        // Counted with the loop index, so samples with a NaN distance also count
                        // towards MinimumSamples.
                        bool minSamples = it >= probdb.MinimumSamples;
                        if (gamtot > 0)
                        {
                            double sum = 0.0;
                            for (int buf = 0; buf < i1; buf++)
                            {
                                sum += (buffer[buf] - gdtot) * (buffer[buf] - gdtot);
                            }
                            // Standard error of the mean; with a single counted sample the
                            // denominator is zero, giving NaN, so the convergence tests below
                            // fail.
                            sum = Math.Sqrt(sum / i1 / (i1 - 1));
                            double variationCoefficient = 0.0;
                            variationCoefficient = sum / gdtot;
                            double variationFailure = sum / (1 - gdtot);
                            bool taskCompleted = false;
                            // With a positive origin, gdtot estimates the failing side; its
                            // relative error must meet VariationCoefficientFailure and the
                            // complement's must meet VariationCoefficientNoFailure.
                            if (z1 >= 0)
                            {
                                taskCompleted = (variationCoefficient <= probdb.VariationCoefficientFailure) && (variationFailure <= probdb.VariationCoefficientNoFailure);
                                // The reported value is the larger of the two ratios to their
                                // limits, so 1 or less means both are met.
                                variationCoefficient = Math.Max(variationCoefficient / probdb.VariationCoefficientFailure, variationFailure / probdb.VariationCoefficientNoFailure);
                                ReportResult(it, probdb.MaximumSamples, Reliability.GetUFromQ(gdtot), variationCoefficient);
                            }
                            else 
                            {
                                // With a negative origin, gdtot estimates the non-failing side, so
                                // the two limits swap and 1 − gdtot is reported.
                                taskCompleted = (variationCoefficient <= probdb.VariationCoefficientNoFailure) && (variationFailure <= probdb.VariationCoefficientFailure);
                                variationCoefficient = Math.Max(variationCoefficient / probdb.VariationCoefficientNoFailure, variationFailure / probdb.VariationCoefficientFailure);
                                ReportResult(it, probdb.MaximumSamples, Reliability.GetUFromQ(1 - gdtot), variationCoefficient);
                            }

                            if (minSamples && taskCompleted)
                            {
                                LogManager.Add(new LogMessage(LogMessageType.Information, null, string.Format("variation coefficient small enough after {0} samples.", it)));
                                break;
                            }
                        }
                        else
                        {
                            // Until some ray finds a crossing, no estimate can be reported.
                            ReportResult(it, probdb.MaximumSamples, double.NaN, double.NaN);
                        }
                    }
                }
            }
            if (z1 < 0)
            {
                // Turns the sampled probability into the probability of the failing side when the
                // origin itself fails.
                gdtot = 1 - gdtot;
            }

            double result = Reliability.GetUFromQ(gdtot);
            this.Normalize(dirvector);

            for (int j = 0; j < nstochasts; j++)
            {
                // The design point lies at distance result along the negative unit direction.
                upglob[j] = -dirvector[j] * result;
            }

            return this.GetRealization(result, upglob, u, dirvector);
        }
        
        /// <summary>
        /// Normalizes the specified vector.
        /// </summary>
        /// <param name="alfa">The alfa vector.</param>
        private void Normalize(double[] alfa)
        {
            // Divides by the Euclidean length; a zero vector is left unchanged.
            double norm = Math.Sqrt(alfa.Sum(p => p * p));
            if (norm > 0.0)
            {
                for (int j = 0; j < alfa.Length; j++)
                {
                    alfa[j] = alfa[j] / norm;
                }
            }
        }

        /// <summary>
        /// Gets the beta.
        /// </summary>
        /// <param name="task">The task.</param>
        private void GetBeta(object task)
        {
            // Sets the shared static flag on DataEventPublisher before each evaluation in the
            // worker.
            DataEventPublisher.IsDataEventPublishStopped = true;

            BetaValueTask betaTask = (BetaValueTask)task;
            // Stores the result on the task so GetBetas can collect it by Index.
            betaTask.BetaValue = this.GetBeta(betaTask.probdb, betaTask.UValues, betaTask.z0, betaTask.zr);
        }
    }
}
