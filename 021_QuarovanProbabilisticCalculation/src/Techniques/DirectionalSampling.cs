/*
 * Estimates a failure probability, reliability index and design point by directional sampling in
 * standard normal (u) space. GetDesignPoint draws random directions chunk by chunk and hands each
 * chunk to GetBetas, which runs GetBeta on every row in parallel through BetaValueTask objects and
 * copies the results back by index. GetBeta normalizes the direction and walks along it with
 * GetBetaMonotone or GetBetaVarying, which step outward by Dsdu and refine sign changes of Z with
 * FindBetaBetweenBoundaries. Every Z evaluation goes through GetZValueCorrected, which negates Z
 * when the origin fails, so the corrected Z at the origin is positive. Each distance becomes a
 * chi-square tail probability; their mean gives p, and the shortest distance gives the direction
 * of the design point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Probabilistic;
using MathNet.Numerics;
using Quarovan.Standard;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Logging;

namespace Quarovan.Probabilistic.Calculation.Techniques
{
    /// <summary>
    /// Directional sampling class
    /// </summary>                     
    public class DirectionalSampling : DesignPointCalculator
    {
        /// <summary>
        /// Gets the reliability indexes.
        /// </summary>
        /// <param name="probdb">Probabilistic settings</param>
        /// <param name="upar">Values in u space</param>
        /// <param name="z0">Z value of mean</param>
        /// <param name="zr">Z value of design point</param>
        /// <returns>Reliability index beta.</returns>
        public double[] GetBetas(ProbabilisticSettings probdb, double[,] upar, double z0, double zr)
        {
            // Each row of upar is one sampled point and each column one stochast; a 1000 by 3
            // array gives 1000 tasks of three values each.
            var nSamples = upar.GetLength(0);
            var nStochasms = upar.GetLength(1);
            var betaValues = new double[nSamples];

            var tasks = new List<BetaValueTask>();

            for (var i = 0; i < nSamples; i++)
            {
                // Each task gets its own copy of the row, so the parallel tasks share no input
                // array.
                var uValues = new double[nStochasms];
                for (var j = 0; j < nStochasms; j++)
                {
                    uValues[j] = upar[i, j];
                }

                var task = new BetaValueTask
                    {
                        Index = i,
                        probdb = probdb,
                        z0 = z0,
                        zr = zr,
                        UValues = uValues
                    };

                tasks.Add(task);

            }

            // The results are read from the tasks right after this call returns.
            EventedParallel.Run(tasks, GetBeta, model);

            // Results are placed by the stored Index, not by list order, and each row of upar is
            // overwritten with the values the task holds.
            foreach (var task in tasks)
            {
                betaValues[task.Index] = task.BetaValue;

                for (var j = 0; j < nStochasms; j++)
                {
                    upar[task.Index, j] = task.UValues[j];
                }
            }

            return betaValues;
        }

        /// <summary>
        /// Gets the reliability index.
        /// </summary>
        /// <param name="probdb">Probabilistic settings</param>
        /// <param name="u">Values in u space</param>
        /// <param name="z0">Z value of mean</param>
        /// <param name="zr">Z value of design point</param>
        /// <returns>Reliability index beta.</returns>
        public double GetBeta(ProbabilisticSettings probdb, double[] u, double z0, double zr)
        {
            var nStochasms = u.Length;

            // Divides u by its Euclidean length so only the direction remains; u = (3, 4) has
            // length 5 and gives alfa = (0.6, 0.8).
            double uL2 = 0;
            for (int i = 0; i < nStochasms; i++)
            {
                uL2 += u[i] * u[i];
            }

            var alfa = new double[u.Length];

            if (uL2 > 0)
            {
                uL2 = Math.Sqrt(uL2);
                for (int i = 0; i < nStochasms; i++)
                {
                    alfa[i] = u[i] / uL2;
                }
            }
            else
            {
                // A zero vector leaves alfa all zeros, so every point probed below is the origin.
                LogManager.Add(new LogMessage(LogMessageType.Warning, null, "vector with length 0 found"));
            }

            // invertZ is z0 < 0, so when the origin itself fails, Z is negated in every evaluation
            // along the ray; any other type than Monotone or Varying throws NotSupportedException.
            switch (probdb.ModelVaryingType)
            {
                case ModelVaryingType.Monotone:
                    return this.GetBetaMonotone(probdb, alfa, z0 < 0);
                case ModelVaryingType.Varying:
                    return this.GetBetaVarying(probdb, alfa, z0 < 0);
                default:
                    throw new NotSupportedException(probdb.ModelVaryingType.ToString());
            }
        }

        /// <summary>
        /// Gets the design point.
        /// </summary>
        /// <param name="probdb">Probabilistic settings.</param>
        /// <param name="nstochasts">Number of stochasts.</param>
        protected override Realization GetDesignPoint(ProbabilisticSettings probdb, int nstochasts)
        {
            // p is dynamic and starts as NaN; it keeps that value if no sample is counted, for
            // example when the loop stops before the first valid distance.
            dynamic p = double.NaN;

            double[] locationU = new double[nstochasts];
            double[] alfa = null;
            double z0 = 0;
            double zr = 0;
            double pSum = 0;
            // beta starts at 200, so the first valid sample distance below it replaces it and sets
            // alfa.
            double beta = 200;
            double betaOmega = 0;
            var nRuns = 0;
            var betaValues = new double[probdb.ChunkSize];
            var betaValuesUpar = new double[probdb.ChunkSize, nstochasts];

            // Holds one tail probability per counted sample, so its length caps the counted
            // samples at MaximumSamples.
            var betasForStochastsCombination = new double[probdb.MaximumSamples];

            // Initial values
            var uMean = new double[nstochasts];
            var upar = new double[nstochasts];
            alfa = new double[nstochasts];

            LogManager.Add(new LogMessage(LogMessageType.Info, null, "start computation with directional sampling"));

            for (var i = 0; i < nstochasts; i++)
            {
                upar[i] = 0d;
            }

            // Z at the origin decides the branch: zero means the origin lies on the limit state,
            // giving p = 0.5 and a zero direction without sampling; otherwise its sign sets
            // invertZ for every later Z evaluation.
            z0 = GetZValue(upar);
            if (z0 == 0)
            {
                p = 0.5;
                for (var i = 0; i < nstochasts; i++)
                {
                    alfa[i] = 0d / Math.Sqrt(1);
                    locationU[i] = uMean[i];
                }
            }
            else
            {
                var nInfoAvailable = 0; // number of beta values to compute p
                // Stops at MaximumSamples, when IsStopped() returns true, or when the convergence
                // test breaks out.
                for (var j = 0;  j < probdb.MaximumSamples && !this.IsStopped() ; j++)
                {
                    // make new chunk of random values if chunk size is reached
                    if (j % probdb.ChunkSize == 0)
                    {
                        // The last chunk is shortened to the samples left; with MaximumSamples
                        // 2500 and ChunkSize 1000 the chunks hold 1000, 1000 and 500 rows, and
                        // nRuns counts the chunks drawn.
                        int actualNumberOfIterations = Math.Min(probdb.ChunkSize,
                                            probdb.MaximumSamples - nRuns*probdb.ChunkSize);

                        betaValuesUpar = new double[actualNumberOfIterations, nstochasts];

                        for (var i = 0; i < actualNumberOfIterations; i++)
                        {
                            for (var k = 0; k < nstochasts; k++)
                            {
                                // Each random value from the model runner is passed through
                                // GetUFromQ to give the u value of that stochast.
                                upar[k] = Reliability.GetUFromQ(this.modelRunner.GetRandomValue(k));
                                betaValuesUpar[i, k] = upar[k];
                            }
                        }

                        // zr is still 0 here; all rows of the chunk are searched in one parallel
                        // call.
                        betaValues = GetBetas(probdb, betaValuesUpar, z0, zr);

                        nRuns++;
                    }

                    // Sample j reads row j % ChunkSize of the current chunk; a NaN distance, where
                    // no Z along the direction was valid, is skipped and not counted in
                    // nInfoAvailable or p.
                    betaOmega = betaValues[j%probdb.ChunkSize];
                    if (double.IsNaN(betaOmega))
                    {
                        continue;
                    }

                    // take newest updated uvalues from chunks
                    for (var i = 0; i < nstochasts; i++)
                    {
                        upar[i] = betaValuesUpar[j%probdb.ChunkSize, i];
                    }

                    // Save beta if it is below the specified max
                    if (betaOmega < probdb.MaximumLengthU)
                    {
                        // GammaUpperRegularized(n/2, beta²/2) is the chance that a standard normal
                        // vector in n dimensions lies farther than beta from the origin; for n = 2
                        // and beta = 3 it is exp(-4.5), about 0.011. Directions without a crossing
                        // inside MaximumLengthU add 0.
                        betasForStochastsCombination[nInfoAvailable] = SpecialFunctions.GammaUpperRegularized(0.5 * nstochasts, 0.5 * betaOmega * betaOmega);
                        pSum += betasForStochastsCombination[nInfoAvailable];
                    }
                    else
                    {
                        betasForStochastsCombination[nInfoAvailable] = 0;
                    }

                    nInfoAvailable++;

                    // p is the running mean of these tail probabilities over the counted samples.
                    p = pSum/nInfoAvailable;

                    // save outcome with the smallest beta
                    if (betaOmega < beta)
                    {
                        beta = betaOmega;

                        for (var i = 0; i < nstochasts; i++)
                        {
                            // Keeps the shortest sample so far: its u row divided by its distance
                            // and negated gives the direction later normalized for the design
                            // point, with the sign flipped back when Z was inverted.
                            alfa[i] = -upar[i] / betaOmega;
                            if (z0 < 0)
                            {
                                alfa[i] = -alfa[i];
                            }
                        }
                    }

                    // determine the variation coefficient of the probability and check if it is small enough.
                    bool volf = j >= probdb.MinimumSamples;
                    // pSum stays 0 while no direction crosses inside MaximumLengthU; then no
                    // variation coefficient can be formed and NaN is reported.
                    if (pSum > 0)
                    {
                        double s = 0;
                        for (var i = 0; i < nInfoAvailable; i++)
                        {
                            s += (betasForStochastsCombination[i] - p) * (betasForStochastsCombination[i] - p);
                        }

                        // s is the standard error of the mean p: the root of the summed squared
                        // deviations divided by n(n-1).
                        s = Math.Sqrt(s / nInfoAvailable / (nInfoAvailable - 1));
                        // Relative errors of p and of 1 - p; for p = 0.01 and s = 0.001 they are
                        // 0.1 and about 0.001.
                        double varcoefF = s / p;
                        double varcoefNF = s / (1 - p);

                        double maxVariation = 0;
                        bool pok = false;
                        // When the origin does not fail, p estimates failure, so varcoefF is
                        // checked against the failure limit; maxVariation above 1 means at least
                        // one limit is not met yet.
                        if (z0 >= 0)
                        {
                            pok = varcoefF <= probdb.VariationCoefficientFailure
                                  && varcoefNF <= probdb.VariationCoefficientNoFailure;
                            maxVariation = Math.Max(varcoefF/probdb.VariationCoefficientFailure,
                                                    varcoefNF/probdb.VariationCoefficientNoFailure);

                            this.ReportResult(j, probdb.MaximumSamples, Reliability.GetUFromQ(p), maxVariation);
                        }
                        else
                        {
                            // when mean case is failure invert variation coefficients
                            pok = varcoefF <= probdb.VariationCoefficientNoFailure
                                  && varcoefNF <= probdb.VariationCoefficientFailure;
                            maxVariation = Math.Max(varcoefF/probdb.VariationCoefficientNoFailure,
                                                    varcoefNF/probdb.VariationCoefficientFailure);

                            // With inverted Z, p estimates the chance of not failing, so the
                            // reported index uses 1 - p.
                            this.ReportResult(j, probdb.MaximumSamples, Reliability.GetUFromQ(1 - p), maxVariation);
                        }

                        // Both limits must hold and at least MinimumSamples must have passed
                        // before the loop ends early.
                        if (volf && pok)
                        {
                            LogManager.Add(
                                new LogMessage(LogMessageType.Info, null,
                                               string.Format(
                                                   "variation coefficient small enough after {0} samples.",
                                                   j)));
                            break;
                        }
                    }
                    else
                    {
                        this.ReportResult(j, probdb.MaximumSamples, double.NaN, double.NaN);
                    }
                }
            }

            // Turns p back into the failure probability when Z was inverted during sampling.
            if (z0 < 0)
            {
                p = 1 - p;
            }

            // Output has to be beta u-space
            double betauDirectional = Reliability.GetUFromQ(p);
            // alfa is scaled to unit length so the design point lies exactly betauDirectional from
            // the origin; a zero alfa stays zero and puts the point at the origin.
            Normalize(alfa);

            // Location of the design point in u space
            for (var i = 0; i < nstochasts; i++)
            {
                // The point sits opposite alfa at distance beta; for alfa = (0.6, 0.8) and beta 2
                // it is (-1.2, -1.6).
                upar[i] = -alfa[i] * betauDirectional;
            }

            var result = this.GetRealization(betauDirectional, upar, uMean, alfa);

            return result;
        }

        private double GetBetaMonotone(ProbabilisticSettings probdb, double[] un, bool invertZ)
        {
            // Initial values
            int nStochasms = un.Length;
            double z;
            double[] u = new double[nStochasms];

            // Convert.ToInt32 rounds to nearest, so the count is raised by one when the rounded
            // steps fall short; MaximumLengthU 20 and Dsdu 6 give 3, then 4 steps, the last
            // clamped from 24 to 20.
            var nStepsInBeta = Convert.ToInt32(probdb.MaximumLengthU / probdb.Dsdu);
            if (nStepsInBeta * probdb.Dsdu < probdb.MaximumLengthU)
            {
                nStepsInBeta++;
            }

            bool anyValidRun = false;

            for (int i = 1; i <= nStepsInBeta; i++)
            {
                double betaTest = i * probdb.Dsdu;
                if (betaTest > probdb.MaximumLengthU)
                {
                    betaTest = probdb.MaximumLengthU;
                }

                for (int j = 0; j < nStochasms; j++)
                {
                    u[j] = betaTest * un[j];
                }

                z = GetZValueCorrected(u, invertZ);

                // Records whether any Z along the ray was valid; NaN values fail z < 0 and simply
                // let the walk continue.
                anyValidRun |= !double.IsNaN(z);

                // The first negative Z brackets the crossing between the previous step and this
                // one; for i = 1 the lower bound is the origin.
                if (z < 0)
                {
                    double right = betaTest;
                    double left = (i - 1) * probdb.Dsdu;
                    return FindBetaBetweenBoundaries(probdb, un, invertZ, left, right);
                }
            }

            // No crossing within the range but some valid Z gives MaximumLengthU, which
            // GetDesignPoint counts as zero probability; only NaN Z everywhere returns NaN.
            if (anyValidRun)
            {
                return probdb.MaximumLengthU;
            }

            return double.NaN;
        }

        private double GetBetaVarying(ProbabilisticSettings probdb, double[] un, bool invertZ)
        {
            // required to break the tie in case of varying model.
            List<double> betaNonFailure = new List<double>();
            List<double> betaFailure = new List<double>();
            
            double z;

            // Last computed z-value
            double zOld = 1;
            
            // Initial values
            int nStochasms = un.Length;
            double[] u = new double[nStochasms];

            // compute n steps to find a varying model
            var nStepsInBeta = Convert.ToInt32(probdb.MaximumLengthU / probdb.Dsdu);
            if (nStepsInBeta * probdb.Dsdu < probdb.MaximumLengthU)
            {
                nStepsInBeta++;
            }

            bool anyValidRun = false;

            // Unlike the monotone case, the walk continues to MaximumLengthU and records every
            // sign change; zOld starts at 1 because the corrected Z at the origin is positive, and
            // it only changes at a crossing.
            for (int i = 1; i <= nStepsInBeta; i++)
            {
                double betaTest = i * probdb.Dsdu;
                if (betaTest > probdb.MaximumLengthU)
                {
                    betaTest = probdb.MaximumLengthU;
                }

                for (int j = 0; j < nStochasms; j++)
                {
                    u[j] = betaTest * un[j];
                }

                z = GetZValueCorrected(u, invertZ);

                anyValidRun |= !double.IsNaN(z);

                // NaN and zero values are ignored, so a crossing is only recorded between two Z
                // values of definite, opposite sign.
                if (!double.IsNaN(z) && Math.Sign(z) != Math.Sign(zOld) && Math.Sign(z) != 0 && Math.Sign(zOld) != 0)
                {
                    double right = betaTest;
                    double left = (i - 1) * probdb.Dsdu;
                    // A switch to negative Z is stored in betaNonFailure and a switch back to
                    // positive in betaFailure, using the lists as named.
                    if (z < 0)
                    {
                        betaNonFailure.Add(FindBetaBetweenBoundaries(probdb, un, invertZ, left, right));
                    }
                    else
                    {
                        betaFailure.Add(FindBetaBetweenBoundaries(probdb, un, invertZ, left, right));
                    }

                    zOld = z;
                }
            }

            // No valid run was found at the given distance
            if (!anyValidRun)
            {
                return double.NaN;
            }

            // Without any switch to negative Z, the direction counts as not crossing inside the
            // range.
            if (betaNonFailure.Count == 0)
            {
                return probdb.MaximumLengthU;
            }

            double r1 = 0;
            for (var i = betaNonFailure.Count - 1; i >= 0; i--)
            {
                var pq = Reliability.GetPQFromU(betaNonFailure[i]);
                r1 += pq.q;
            }

            double r2 = 0;
            for (var i = betaFailure.Count - 1; i >= 0; i--)
            {
                var pq = Reliability.GetPQFromU(betaFailure[i]);
                r2 += pq.q;
            }

            // The q values of the first list are added and those of the second subtracted;
            // switches at 2 and 5 with a switch back at 3 give q(2) - q(3) + q(5), which GetUFromQ
            // turns back into a single distance.
            r1 -= r2;
            var p = r1;
            var b = Reliability.GetUFromQ(p);
            return b;
        }

        private double FindBetaBetweenBoundaries(ProbabilisticSettings probdb, double[] un, bool invertZ, double ronder, double rboven)
        {
            double zValue;
            double zLow;
            double zHigh;
            double i;
            int nStochasms = un.Length;
            var u = new double[nStochasms];

            // Get z-value at lower bound
            for (var j = 0; j < nStochasms; j++)
            {
                u[j] = ronder * un[j];
            }

            zLow = GetZValueCorrected(u, invertZ);
            if (double.IsNaN(zLow))
            {
                return double.NaN;
            }

            // Get z-value at higher bound
            for (var j = 0; j < nStochasms; j++)
            {
                u[j] = rboven * un[j];
            }

            zHigh = GetZValueCorrected(u, invertZ);
            if (double.IsNaN(zHigh))
            {
                return double.NaN;
            }

            // Find beta between
            // Set dh to maximum distance so first value is always computed
            var dh = 2 * probdb.MaximumLengthU;
            // dh holds the previous estimate and starts at twice MaximumLengthU, so the first
            // estimate inside the bounds cannot pass the step test; i stays NaN and is returned if
            // MaximumIterations is 0.
            i = double.NaN;
            for (var j = 0; j < probdb.MaximumIterations; j++)
            {
                // Regula falsi step: the straight line through both end values hits zero at i;
                // with bounds 2 and 3, zLow 1 and zHigh -3 it gives 2 + 0.25 = 2.25.
                i = ronder + (zLow / (zLow - zHigh) * (rboven - ronder));

                // Stops once two successive estimates differ by no more than EpsilonStepSize.
                if (Math.Abs(dh - i) <= probdb.EpsilonStepSize)
                {
                    return i;
                }

                for (var k = 0; k < nStochasms; k++)
                {
                    u[k] = i * un[k];
                }

                zValue = GetZValueCorrected(u, invertZ);

                // A NaN Z keeps both bounds and dh unchanged, so the next iteration computes the
                // same estimate again.
                if (double.IsNaN(zValue))
                {
                    continue;
                }

                if (zValue == 0)
                {
                    return i;
                }

                // The estimate replaces the bound whose Z has the same sign, keeping a sign change
                // between ronder and rboven.
                if ((zValue < 0) == (zHigh < 0))
                {
                    rboven = i;
                    zHigh = zValue;
                }
                else
                {
                    ronder = i;
                    zLow = zValue;
                }

                dh = i;
            }

            // After MaximumIterations, the last estimate is returned even if the step test never
            // passed.
            return i;
        }

        private double GetZValueCorrected(double[] u, bool invertZ)
        {
            // With invertZ set, a failing origin gets a positive corrected Z, so callers can treat
            // z < 0 as the side opposite the origin.
            double z = GetZValue(u);
            if (invertZ)
            {
                z = -z;
            }

            return z;
        }

        // Scales the vector to unit length.
        private void Normalize(double[] alfa)
        {
            double sum = 0;
            sum = alfa.Sum(p => (p * p));
            double squareRootSum = Math.Sqrt(sum);
            // A zero vector has length 0 and is left unchanged, so no division by zero occurs.
            if (squareRootSum > 0)
            {
                for (int k = 0; k < alfa.Length; k++)
                {
                    alfa[k] = alfa[k] / squareRootSum;
                }
            }
        }

        private void GetBeta(object task)
        {
            // Sets the static flag IsDataEventPublishStopped to true each time a task starts.
            DataEventPublisher.IsDataEventPublishStopped = true;
            var btask = (BetaValueTask)task;
            // The cast throws for anything but a BetaValueTask; the result is stored on the task
            // so GetBetas can copy it back by index.
            btask.BetaValue = GetBeta(btask.probdb, btask.UValues, btask.z0, btask.zr);
        }
    }
}
