/*
 * Searches for a design point with the first-order reliability method. Settings are checked and
 * corrected, and a start point in u-space is chosen. Each iteration linearizes the z-function at
 * the current point and moves toward the nearest point of that linearized surface. GetDesignPoint
 * runs up to TrialLoops trials of IterationProcedureFORM, each from a fresh copy of the start
 * point, and halves the relaxation factor and doubles the iteration limit after each trial that
 * fails to converge. initializeFORM picks the start point; for the surface search it calls
 * ExamineSurfaceForFailure recursively, and these calls share the smallest |z| found so far
 * through the abszmin field. Points are evaluated in batches through GetZValues or one at a time
 * through GetZValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Quarovan.Standard.Logging;

namespace Quarovan.Probabilistic.Calculation
{
    public class FORM : DesignPointCalculator
    {
        /// <summary>
        /// Scalar start and step for the 21-point line scan in initializeFORM; uStep is also the
        /// fallback differentiation step size.
        /// </summary>
        private const double uStart = 0.1;
        private const double uStep = +0.3;

        /// <summary>
        /// Chooses forward differences (n+1 z evaluations per iteration) over central differences
        /// (2n+1); it is overwritten from the settings on every GetDesignPoint call.
        /// </summary>
        private bool fastDerivative = true;
        /// <summary>
        /// Smallest |z| seen by the current start-point search. It is reset to double.MaxValue
        /// before each search and shared by all recursive ExamineSurfaceForFailure calls, so a
        /// point is kept only if it beats every earlier one.
        /// </summary>
        private double abszmin;
        
        /// <summary>
        /// The definitive FORM step to calculate the reliability index and the
        /// contributions of the random variables
        /// The algorithm works according to the paper R. Melchers
        /// </summary>
        protected override Realization GetDesignPoint(ProbabilisticSettings probdb, int nstochasts)
        {

            // Set by IterationProcedureFORM when a trial converges; it ends the trial loop and
            // suppresses the warning.
            var inorde = false;

            // Copy of the start point that the iteration moves in place; after the loop it holds
            // the final u-point passed to GetRealization.
            var alfa = new double[nstochasts];

            // Stays all zeros; it only fills the band-width argument of GetRealization.
            var dummyBandWidthValues = new double[nstochasts];
            // Receives the unit direction b/|b| from the last iteration, one entry per stochast.
            var alphas = new double[nstochasts];

            LogManager.Add(new LogMessage(LogMessageType.Progress, null, "start computation with FORM"));
            // Each invalid setting below is logged as an error and overwritten in probdb itself,
            // so the caller's settings object keeps the corrected value.
            if (probdb.MaximumIterations <= 0)
            {
                LogManager.Add(new LogMessage(
                        LogMessageType.Error, null,
                        "maximum number of iterations must be at least one. corrected to: " + 1
                    )
                );
                probdb.MaximumIterations = 1;
            }
            if (probdb.TrialLoops <= 0)
            {
                LogManager.Add(new LogMessage(
                        LogMessageType.Error, null,
                        "maximum number of trials must be at least one. corrected to: " + 1
                    )
                );
                probdb.TrialLoops = 1;
            }

            
            if (probdb.EpsilonBeta <= 0)
            {
                LogManager.Add(new LogMessage(
                        LogMessageType.Error, null,
                        "relative accuracy for beta must be positive. corrected to: " + 0.01
                    )
                );
                probdb.EpsilonBeta = 0.01;
            }
            if (probdb.EpsilonZFunction <= 0)
            {
                LogManager.Add(new LogMessage(
                        LogMessageType.Error, null,
                        "relative accuracy for z-functions must be positive. corrected to:" + 0.01
                    )
                );
                probdb.EpsilonZFunction = 0.01;
            }
            // The range is open: both 0 and 1 are rejected and replaced by 0.75.
            if ((probdb.RelaxationFactor <= 0) | (probdb.RelaxationFactor >= 1))
            {
                LogManager.Add(new LogMessage(
                        LogMessageType.Error, null,
                        "relaxation factor must be between 0 and 1. corrected to:" + 0.75
                    )
                );
                probdb.RelaxationFactor = 0.75;
            }
            if (probdb.StepSize <= 0)
            {
                LogManager.Add(new LogMessage(
                        LogMessageType.Error, null,
                        "stepsize for differentation must be positive. corrected to:" + uStep
                    )
                );
                probdb.StepSize = uStep;
            }


            fastDerivative = probdb.FastDerivative;

            // Start point; every trial works on a copy, so it keeps its value for the next trial.
            var u = initializeFORM(probdb, nstochasts); //in y'-space
            
            // Iteration limit for the current trial, doubled after each failed trial, e.g. 50,
            // 100, 200 over three trials.
            int iterm = probdb.MaximumIterations;

            // Relaxation for the current trial, halved after each failed trial, e.g. 0.75, 0.375,
            // 0.1875.
            var relaxf = probdb.RelaxationFactor;

            double beta=double.NaN; // to be sure we always return a value
            // TrialLoops is at least one after the checks above, so IterationProcedureFORM runs at
            // least once. Beta can still come back NaN when the model shows no variation.
            for (var itr = 0; itr < probdb.TrialLoops; itr++)
            {
                LogManager.Add(new LogMessage(
                        LogMessageType.Status, null,
                        "FORM: trial with relaxation factor" + relaxf
                    )
                );
                // Each trial restarts from the original start point, not from where the previous
                // trial ended.
                alfa = u.Select(p => p).ToArray();
                // Note the argument order: alphas fills the method's alfa parameter (direction
                // cosines), and alfa fills its u parameter (the point moved in place).
                beta = IterationProcedureFORM(probdb, iterm, out inorde, nstochasts, alphas, relaxf, alfa);
                if (inorde)
                {
                    break;
                }
                relaxf = 0.5 * relaxf;
                iterm = 2 * iterm;
            }
            if (!inorde)
            {
                LogManager.Add(new LogMessage(
                        LogMessageType.Warning, null, "no convergence achieved with form"
                    )
                );
            }

            // The beta of the last trial is returned even without convergence, together with its
            // final point and direction.
            return GetRealization(beta, alfa, dummyBandWidthValues, alphas);
        }

        /// <summary>
        /// Returns the start point in u-space for the chosen StartMethod; only the two search
        /// methods evaluate the z-function.
        /// </summary>
        private double[] initializeFORM(ProbabilisticSettings probdb, int nstochasts)
        {
            var dirvec = new double[nstochasts];
            var u = new double[nstochasts];
            List<double[]> uvectors;

            double[] zvalues;
            switch (probdb.StartMethod)
            {
                // startdir
                case StartMethodType.StartUValues:
                    // Starts from the origin, since a new array is all zeros.
                    return u;
                
                // startuniform
                case StartMethodType.UniformOne:
                    for (int i = 0; i < nstochasts; i++)
                    {
                        u[i] = 1.0;
                    }
                    return u;
                
                // startonevalue
                case StartMethodType.OneDesignPointAllDirections:
                    for (int i = 0; i < nstochasts; i++)
                    {
                        // Start-vector components beyond its count are padded with 0.
                        u[i] = probdb.StartVector.Count > i ? probdb.StartVector[i] : 0.0;
                    }
                    return u;
                
                // start10sim
                case StartMethodType.OneDesignPoint:
                    uvectors = new List<double[]>();
                    uvectors.Clear();
                    zvalues = new double[21];
                    for (int i = 0; i < nstochasts; i++)
                    {
                        // The direction has 1 for each nonzero start-vector component and 0
                        // elsewhere, so only those stochasts vary along the scan line.
                        dirvec[i] = (probdb.StartVector.Count > i && (probdb.StartVector[i] != 0.0)) ? 1 : 0;
                    }
                    abszmin = double.MaxValue;
                    u = new double[dirvec.Length];
                    // Scans 21 points at distance uStart + (i-1)*uStep along the direction: -0.2
                    // at i=0, 0.1 at i=1, up to 5.8 at i=20.
                    for (int i = 0; i < 21; i++)
                    {
                        var utemp = new double[nstochasts];
                        for (int nz = 0; nz < nstochasts; nz++)
                        {
                            utemp[nz] = dirvec[nz]*(uStart + (i - 1)*uStep);
                        }
                        uvectors.Add(utemp);
                    }
                    // All 21 points are evaluated in one batch.
                    zvalues = GetZValues(uvectors);
                    for (int i = 0; i < 21; i++)
                    {
                        // The point with the smallest |z| wins, and the first one wins a tie. A
                        // NaN z never wins because the comparison is false, so when every result
                        // is NaN the origin is returned.
                        double tmpabs = Math.Abs(zvalues[i]);
                        if (tmpabs < abszmin)
                        {
                            abszmin = tmpabs;
                            u = uvectors[i];
                        }
                    }

                    return u;
                
                //start10scale
                case StartMethodType.ExpansionPointOnSurface:

                    for (int i = 0; i < nstochasts; i++)
                    {
                        dirvec[i] = probdb.StartVector.Count > i ? probdb.StartVector[i] : 0.0;
                    }
                    // scale dirvector to length 10
                    double rfactor = 10.0 / GetVectorLength(dirvec);
                    // Example: start vector (3,4) has length 5, so rfactor is 2, giving (6,8) of
                    // length 10.
                    dirvec = dirvec.Select(p => p * rfactor).ToArray();
                    
                    abszmin = double.MaxValue;
                    u = new double[dirvec.Length];
                    // Each pass widens the radius factor by 0.05, from 0.1 up to 1.0, along the
                    // same direction; abszmin keeps a pass from replacing a result with smaller |z|.
                    for (int itry = 1; itry < 20; itry++)
                    {
                        rfactor = 0.05 * (itry + 1);
                        // The boolean result is ignored, so all radii are examined and a later
                        // radius can still replace the point if it gives a smaller |z|.
                        ExamineSurfaceForFailure(1, rfactor, dirvec, ref u);
                    }
                    return u;
                default:
                    // Any other StartMethod value ends the calculation with an exception.
                    throw new Exception("Unknown initialization method form:" + probdb.StartMethod);
            }
        }

        /// <summary>
        /// Rotates the ray through a set of angles per component, evaluates z at each resulting
        /// point scaled by radiusfactor, and stores the best point in uopt. It returns true as soon
        /// as a leaf finds a smaller |z| with z below zero, which stops the remaining angles at
        /// every level.
        /// </summary>
        private bool ExamineSurfaceForFailure(int idx, double radiusfactor, double[] uray, ref double[] uopt)
        {
            // ulocal starts as a copy of uray, so deeper levels keep every component and the
            // leaf point has nstochasts components.
            var ulocal = uray.Select(p => p).ToArray();
            int nangles;
            int i;
            int idxstoch;
            bool success = false;

            if (idx < uray.Length)
            {
                // Component idx gets five angles when it is nonzero and only 0 degrees when it is
                // zero; with calls starting at idx 1, component 0 never gets its own level. Two
                // nonzero components after the first cost 5*5 = 25 leaf evaluations per radius.
                nangles = (uray[idx] != 0) ? 5 : 1;

                for (i = 0; i < nangles; i++)
                {
                    // Angles of 0, 22.5, 45, 67.5 and 90 degrees, in radians.
                    var deg = 22.5 / 180 * Math.PI * i;
                    for (idxstoch = 0; idxstoch < idx; idxstoch++)
                    {
                        // Earlier components are rescaled from uray, not from ulocal. At 0 degrees
                        // they become zero; at 90 degrees they keep the parent values while
                        // component idx becomes nearly zero.
                        ulocal[idxstoch] = uray[idxstoch] * Math.Sin(deg);
                    }
                    ulocal[idx] = uray[idx] * Math.Cos(deg);
                    // The child copies ulocal on entry, so its changes do not leak back into this
                    // level's next angle.
                    success = ExamineSurfaceForFailure(idx + 1, radiusfactor, ulocal, ref uopt);
                    if (success)
                    {
                        return true;
                    }
                }
            }
            else
            {
                var u2 = new double[uray.Length];
                var zvalue = double.MaxValue;
                // Leaf: the rotated ray is scaled to the current radius, e.g. a factor of 0.5
                // turns length 10 into length 5.
                u2 = uray.Select(p => p * radiusfactor).ToArray();
                zvalue = GetZValue(u2);
                // A point replaces uopt only if its |z| is smaller than any seen in this search; a
                // tie keeps the earlier point.
                if (Math.Abs(zvalue) < abszmin)
                {
                    abszmin = Math.Abs(zvalue);
                    // Negative z at this radius: z is also evaluated at the radius 0.05 smaller,
                    // and the point is interpolated between the two.
                    if (zvalue < 0)
                    {
                        // Example: radiusfactor 0.5 gives cofactor 0.9, which moves the point to
                        // 0.45 times the original ray.
                        double cofactor = (radiusfactor - 0.05) / radiusfactor;
                        u2 = u2.Select(p => p * cofactor).ToArray();
                        double z2 = GetZValue(u2);
                        // A positive inner z is clamped to 0, which makes the factor below exactly
                        // 1 and leaves the point at the inner radius.
                        z2 = Math.Min(z2, 0.0);
                        // The point is rescaled from the inner radius by 1 + z2/(z2 - z)/cofactor;
                        // for z2 = 0 it does not move.
                        u2 = u2.Select(p => p * (1.0 + z2 / (z2 - zvalue) / cofactor)).ToArray();
                        success = true;
                    }
                    // The point is stored whether z is positive or negative; only a negative z
                    // sets success.
                    uopt = u2.Select(p => p).ToArray();
                }
            }
            return success;
            
        }

        /// <summary>
        /// Runs up to iterm linearization steps. Each step estimates the z gradient b at u by
        /// finite differences and computes beta as the signed distance from the origin to the
        /// linearized surface. It then writes the unit direction into alfa and moves u toward that
        /// surface's closest point, damped by relaxf. Returns the last beta and sets inorde when a
        /// convergence test passes.
        /// </summary>
        private double IterationProcedureFORM(ProbabilisticSettings probdb, int iterm, out bool inorde, int nstochasts, double[] alfa, double relaxf, double[] u)
        {
            var b = new double[nstochasts];
            double g0 = 0.0;
            double g0OUD = 0.0;
            inorde = false;
            // Number of iterations used, only for the log message; it stays -1 without
            // convergence.
            int iters = -1;
            double beta = double.NaN;
            double[] ans = null;

            if (fastDerivative)
            {
                ans = new double[nstochasts + 1];
            } else
            {
                ans = new double[2 * nstochasts + 1];
            }

            for (var iterat = 0; iterat < iterm; iterat++)
            {
                var ds = new List<double[]>();

                if (fastDerivative)
                {
                    // Forward differences use half the step size: b = (z(u+h) - z(u))/h with h =
                    // StepSize/2.
                    var stap = probdb.StepSize * 0.5;

                    // only the forward step is used for all variables
                    // clear all evaluations
                    for (int istoch = 0; istoch < nstochasts; istoch++)
                    {
                        var utemp = new double[nstochasts];
                        for (int nz = 0; nz < u.Length; nz++)
                        {
                            utemp[nz] = u[nz];
                        }
                        utemp[istoch] = utemp[istoch] + stap;
                        // The perturbed points come first, one per stochast, and the unperturbed
                        // point last at index nstochasts; the reads below rely on this order.
                        ds.Add(utemp);
                    }
                    // add the main step 
                    var utemp1 = new double[nstochasts];
                    for (int nz = 0; nz < u.Length; nz++)
                    {
                        utemp1[nz] = u[nz];
                    }
                    ds.Add(utemp1);

                    // One batch call evaluates all n+1 points.
                    ans = GetZValues(ds);

                    // store the values of g for all values of x
                    g0 = ans[nstochasts];
                    for (var istoch = 0; istoch < nstochasts; istoch++)
                    {
                        double gp = ans[istoch];
                        b[istoch] = (gp - g0) / stap;
                    }

                }
                else
                {
                    // Central differences: for each stochast, one point at -h and one at +h with h
                    // = StepSize/2, stored at indices 2i and 2i+1, with the base point last at 2n.
                    for (var istoch = 0; istoch < nstochasts; istoch++)
                    {
                        var utemp1 = new double[nstochasts];
                        var utemp2 = new double[nstochasts];
                        for (int nz = 0; nz < u.Length; nz++)
                        {
                            utemp1[nz] = u[nz];
                            utemp2[nz] = u[nz];
                        }
                        utemp1[istoch] = utemp1[istoch] - probdb.StepSize * 0.5;
                        utemp2[istoch] = utemp2[istoch] + probdb.StepSize * 0.5;
                        ds.Add(utemp1);
                        ds.Add(utemp2);
                    }
                    // add main step
                    var utemp = new double[nstochasts];
                    for (int nz = 0; nz < u.Length; nz++)
                    {
                        utemp[nz] = u[nz];
                    }
                    ds.Add(utemp);

                    ans = GetZValues(ds);

                    for (var istoch = 0; istoch < nstochasts; istoch++)
                    {
                        // Despite the names, gp is the minus point and gm the plus point, so b =
                        // (z(u+h) - z(u-h))/(2h), since 2h equals StepSize.
                        double gp = ans[2 * istoch];
                        double gm = ans[2 * istoch + 1];
                        b[istoch] = (gm - gp) / (probdb.StepSize);
                    }

                    g0 = ans[2 * nstochasts];
                }
                //check 
                bool success = false;
                // Only an all-NaN gradient is fatal; a single NaN component is set to zero below,
                // so that stochast drops out of the direction.
                for (var istoch = 0; istoch < nstochasts; istoch++)
                {
                    if (!(Double.IsNaN(b[istoch])))
                    {
                        success = true;
                        break;
                    }
                }
                if (!success)
                {
                    throw new Exception("Model could not provide valid results - check your model");
                }
                for (var istoch = 0; istoch < nstochasts; istoch++)
                {
                    b[istoch] = Double.IsNaN(b[istoch]) ? 0.0 : b[istoch];
                }
                //compute vectorlength
                double sbu = g0 - b.Zip(u, (p, q) => p * q).Sum();
                                
                // sbu is the linearized z at the origin, g0 - b·u; divided by |b| it becomes beta.
                // Example: g0 = 2, b = (1,0) and u = (0.5,0) give sbu 1.5, |b| 1 and beta 1.5.
                double blength = GetVectorLength(b);

                // if there's no variation -> exit
                if (blength < 0.00000001 && iterat == 0)
                {
                    // Only the first iteration is checked against this threshold. Beta is still
                    // NaN here, so NaN is returned unless ErrorHandling makes the calculation
                    // fail.
                    LogManager.Add(
                        new LogMessage(
                            LogMessageType.Error,
                            null,
                            "Variation too small - increase or extend your uncertainties"
                        )
                    );
                    ReportResult(iterat, iterm, beta, Double.NaN);
                    if (probdb.ErrorHandling == CalculationErrorAction.CalculationFails)
                    {
                        throw new Exception("Variation too small - increase or extend your uncertainties");
                    }
                    return beta;
                }

                // An exactly zero gradient in a later iteration maps beta to plus or minus 39.999
                // by the sign of sbu, which the bound check below then rejects.
                if (blength == 0 & sbu >= 0)
                {
                    beta = 39.999;
                }
                else if (blength == 0 & sbu < 0)
                {
                    beta = -39.999;
                } 
                else
                {
                    beta = sbu / blength;
                }

                // A beta of size 39.999 or more ends this trial at once, without setting inorde,
                // and returns that beta.
                if (Math.Abs(beta) >= 39.999)
                {
                    String bericht = (beta >= 39.999) ? "beta too high - increase or extend your uncertainties" 
                        : "beta too low - decrease or reduce your uncertainties";
                    LogManager.Add(
                        new LogMessage(
                            LogMessageType.Error,
                            null,
                            bericht
                        )
                    );
                    ReportResult(iterat, iterm, beta, Double.NaN);
                    return beta;
                }


                for (var istoch = 0; istoch < nstochasts; istoch++)
                {
                    // alfa becomes the unit vector of b; u is not changed yet.
                    alfa[istoch] = b[istoch] / blength;
                }
                //test on convergence
                //test 1 stopwaarde in functie van eind coordinaat
                double stopw1 = Math.Abs(g0 / blength) / probdb.EpsilonZFunction;
                // stopw1 is the linearized distance |g0|/|b| from u to the surface, in units of
                // EpsilonZFunction; stopw2 is |u|^2.
                double stopw2 = u.Select(p => p * p).Sum();
                // stopw3 and stopw4 are both at most 1 exactly when beta^2 lies between
                // (1-EpsilonBeta)|u|^2 and (1+EpsilonBeta)|u|^2. Example: EpsilonBeta 0.01 and
                // |u|^2 = 4 accept beta^2 from 3.96 to 4.04.
                double stopw3 = 1 / (beta * beta / ((1.0 - probdb.EpsilonBeta) * (stopw2)));
                double stopw4 = beta * beta / ((1.0 + probdb.EpsilonBeta) * (stopw2));
                double tempstp1 = Math.Max(stopw3, stopw4);
                // stopw, the larger of both tests, only goes to ReportResult; the convergence
                // decision below uses stopw1 and tempstp1 directly.
                double stopw = Math.Max(stopw1, tempstp1);

                if (Double.IsNaN(stopw1) || Double.IsInfinity(stopw1)
                        || Double.IsPositiveInfinity(stopw1) || Double.IsNegativeInfinity(stopw1))
                {
                    // If stopw1 is NaN or infinite, e.g. when g0 is NaN, only the beta test is
                    // reported.
                    stopw = tempstp1;
                }
                else if (Double.IsNaN(tempstp1) || Double.IsInfinity(tempstp1)
                        || Double.IsPositiveInfinity(tempstp1) || Double.IsNegativeInfinity(tempstp1))
                 {
                     // A non-finite beta test is left out of the report. At the origin, for
                     // example, |u|^2 = 0 makes stopw4 infinite, so stopw1 alone is reported.
                     stopw = stopw1;
                 }

                ReportResult(iterat, iterm, beta, stopw);
                // Converged when u is close enough to the linearized surface and beta agrees with
                // |u| within EpsilonBeta.
                if (stopw1 <= 1.0)
                {
                    if (tempstp1 <= 1 && Math.Abs(beta) < 39.999)
                    {
                        inorde = true;
                        iters = iterat + 1;
                        break;
                    }
                } else {
                    // arbitrary iteration criterion
                    if (iterat > 3 && Math.Abs(g0OUD - g0) < 0.0000001 && Math.Abs(g0) < 0.0000001)
                    {
                        // Fallback: after more than four iterations, the trial is accepted when z
                        // is practically zero and no longer changes between iterations.
                        inorde = true;
                        iters = iterat + 1;
                        break;
                    }
                }
                // Keeps g0 for the next iteration's change test; g0OUD starts at 0.
                g0OUD = g0;

                for (var istoch = 0; istoch < nstochasts; istoch++)
                {
                    // The target is -alfa*beta, the point of the linearized surface closest to the
                    // origin, and relaxf blends it with the old point. Example: target -1.5, old
                    // 0.5 and relaxf 0.75 give 0.75*(-1.5) + 0.25*0.5 = -1.0.
                    var utemp1 = -alfa[istoch] * beta;
                    u[istoch] = relaxf * utemp1 + (1.0 - relaxf) * u[istoch];
                }
            }
            string smessage = inorde ? "convergence reached - number of iterations:" + iters : "no convergence reached";
            LogManager.Add(new LogMessage(
                LogMessageType.Status, null, smessage
                )
            );
            
            // Without convergence this is the beta of the last iteration, computed before the
            // final move of u.
            return beta;
        }


    }
}
