/*
 * Estimates the failure probability by crude Monte Carlo sampling in u-space and returns a
 * reliability index with a direction. The origin is evaluated first to fix which side of the limit
 * state counts as its own. Random samples are then drawn in chunks, evaluated together through
 * GetZValues, and consumed one per loop step; the loop counts failures (z below zero) and tracks
 * the closest sample whose sign differs from the origin's. Sampling ends once both coefficients of
 * variation beat their targets, the sample limit is reached, or Stop is called.
 */
using System;
using System.Collections.Generic;
using Quarovan.Standard;
using Quarovan.Standard.Language;
using Quarovan.Standard.Logging;

namespace Quarovan.Probabilistic.Calculation
{
    public class CrudeMonteCarlo : DesignPointCalculator
    {
        protected override Realization GetDesignPoint(ProbabilisticSettings probdb, int nstochasts)
        {
            double varPf1 = 0.0, varNp1 = 0.0;
            double varPfail = 0.0;
            double [] varPf = new double[1];
            int step = 0;
            double[] u = new double[nstochasts];
            int ncrit = 0;
            double beta = 0.0;
            bool startup = true;
            double Gold = 0.0;

            var logMessage = new LogMessage(LogMessageType.Info, null, "Start computation with Crude Monte Carlo");
            LogManager.Add(logMessage);

            // Invalid settings are corrected inside probdb itself, so the loop below runs with the
            // corrected values.
            if (probdb.MaximumSamples < probdb.MinimumSamples)
            {
                logMessage = new LogMessage(LogMessageType.Warning, null, "Maximum number of samples should be greater or equal to the minimum number - current minimum used: " + probdb.MinimumSamples);
                LogManager.Add(logMessage);
                
                probdb.MaximumSamples = probdb.MinimumSamples;
            }
            if (probdb.VariationCoefficientFailure <= 0)
            {
                logMessage = new LogMessage(LogMessageType.Warning, null, "Variation coefficient for failure must be positive. Set to:" + 0.1);
                LogManager.Add(logMessage);
                probdb.VariationCoefficientFailure = 0.1;
            }
            if (probdb.VariationCoefficientNoFailure <= 0)
            {
                logMessage = new LogMessage(LogMessageType.Warning, null, "Variation coefficient for non-failure must be positive. Set to:" + 0.1);
                LogManager.Add(logMessage);
                probdb.VariationCoefficientNoFailure = 0.1;
            }
            
            var ua = new double[nstochasts];
            int it = 0;
            int ntot = 0;
            double[] ua_min = new double[nstochasts];
            double ua_norm = double.MaxValue;
            int vectorLength;
            int numOutput;

            logMessage = new LogMessage(LogMessageType.Info, null, "number of steps:" + probdb.MaximumSamples);
            LogManager.Add(logMessage);
            bool foundrp = false;

            List<double[]> uParCol = new List<double[]>();

            int vectorIndex = 0;

            // Runs MaximumSamples + 1 steps, because step 0 is the origin.
            for (step = 0; (step < probdb.MaximumSamples + 1) && !IsStopped(); step++)
            {
                vectorIndex++;
                // With ChunkSize 100 and MaximumSamples 1000, the first chunk holds the origin
                // plus 99 samples for steps 0 to 99. At step 100, vectorIndex 100 reaches the end,
                // so min(100, 901) = 100 fresh samples are built and the index restarts at 0.
                if (startup || vectorIndex >= varPf.Length)
                {
                    uParCol.Clear();
                    vectorLength = Math.Min(probdb.ChunkSize, probdb.MaximumSamples + 1 - step);

                    if (startup)
                    {
                        var u1 = new double[nstochasts];
                        for (int j = 0; j < nstochasts; j++)
                        {
                            u1[j] = 0.0;
                        }
                        uParCol.Add(u1);
                        // The origin takes one slot of the first chunk, so that chunk still holds
                        // ChunkSize points.
                        vectorLength--;
                    }

                    for (numOutput = 0; numOutput < vectorLength; numOutput++)
                    {
                        var u1 = new double[nstochasts];
                        for (int j = 0; j < nstochasts; j++)
                        {
                            double qMonte = modelRunner.GetRandomValue(j);
                            u1[j] = Reliability.GetUFromQ(qMonte);
                        }
                        uParCol.Add(u1);
                    }

                    varPf = GetZValues(uParCol);

                    it++;
                    vectorIndex = 0;
                }
                if (startup)
                {
                    // Gold is +1 when z at the origin is above zero and -1 otherwise; the origin
                    // itself is never counted as a sample.
                    Gold = varPf[vectorIndex] > 0.0 ? 1 : -1;
                    startup = false;
                    continue;
                }
                
                var Gval = varPf[vectorIndex];
                u = uParCol[vectorIndex];
                // NaN results count toward neither ntot nor ncrit, but the step still advances.
                if (double.IsNaN(Gval))
                    continue;
                ntot++;
                if (Gval < 0.0)
                {
                    ncrit++;
                }
                // A sign opposite to the origin's marks a sample across the limit state. For the
                // nearest such sample the negated unit vector times Gold is kept: u = (3, 4) with
                // Gold = 1 gives (-0.6, -0.8).
                if ((Gval*Gold) < 0.0)
                {
                    var usum = GetVectorLength(u);
                    if (usum < ua_norm)
                    {
                        ua_norm = usum;
                        for (var i1 = 0; i1 < u.Length; i1++)
                        {
                            ua_min[i1] = -u[i1]/usum*Gold;
                        }
                    }
                }

                // Measured in steps, which include skipped NaN samples, not in ntot.
                bool checkConvergence = (step >= probdb.MinimumSamples);
                
                
                varPfail = Convert.ToDouble(ncrit) / Convert.ToDouble(ntot);

                // Both coefficients need 0 < p < 1. With ntot = 1000 and ncrit = 10, p = 0.01
                // gives varPf1 = sqrt(0.001*99) ≈ 0.315 and varNp1 ≈ 0.0032. With both targets at
                // 0.1, the reported convergence is 3.15 and sampling continues.
                if (varPfail > 0.0 & varPfail < 1.0)
                {
                    varPf1 = Math.Sqrt(1f / Convert.ToDouble(ntot) * (1 / varPfail - 1));
                    varNp1 = Math.Sqrt(1f / Convert.ToDouble(ntot) * (1f / (1 - varPfail) - 1));
                    var convergence = Math.Max(varPf1 / probdb.VariationCoefficientFailure,
                                               varNp1 / probdb.VariationCoefficientNoFailure);

                    ReportResult(step, probdb.MaximumSamples, Reliability.GetUFromQ(varPfail), convergence);
                    if (checkConvergence && varPf1 < probdb.VariationCoefficientFailure &&
                        varNp1 < probdb.VariationCoefficientNoFailure)
                    {                        
                        logMessage = new LogMessage(LogMessageType.ProcessFinished, null, string.Format("variation coefficient small enough after {0} samples.", step));
                        LogManager.Add(logMessage);
                        foundrp = true;
                        break;
                    }
                }
                else
                {
                    ReportResult(step, probdb.MaximumSamples, double.NaN, double.NaN);
                }
            }

            if (!foundrp)
            {
                logMessage = new LogMessage(LogMessageType.ProcessFinished, null, "Variation coefficient varPf:" + varPf1);
                LogManager.Add(logMessage);
                logMessage = new LogMessage(LogMessageType.ProcessFinished, null, "Variation coefficient varNp:" + varNp1);
                LogManager.Add(logMessage);
                varPfail = Convert.ToDouble(ncrit) / Convert.ToDouble(ntot);
            }

            beta = Reliability.GetUFromQ(varPfail);
            // Without any failing sample an equal-weight unit vector is used instead; with 4
            // stochasts, each component is -0.5.
            if (ncrit == 0.0)
            {
                for (int ii1 = 0; ii1 < u.Length; ii1++)
                {
                    ua_min[ii1] = -Math.Sqrt(1 / (double)nstochasts);
                }
                logMessage = new LogMessage(LogMessageType.ConvergenceWarning, null, "No point with negative z-function found.");
                LogManager.Add(logMessage);
            }
            
            // u here is the last sample read in the loop, and ua_min is passed as the direction.
            return GetRealization(beta, u, ua, ua_min);
        }
    }
}
