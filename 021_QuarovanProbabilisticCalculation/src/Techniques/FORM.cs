/*
 * Finds a design point with the first-order reliability method. GetDesignPoint corrects invalid
 * settings, picks a start vector in u-space through initializeFORM and runs IterationProcedureFORM
 * for up to TrialLoops trials. A failed trial is retried from the same start with half the
 * relaxation factor and twice the iterations. Each iteration evaluates z at the current point and
 * at shifted points in one batch, linearises it, takes beta as the signed distance from the origin
 * to that plane and moves the point towards it. The ray and sphere start searches share the field
 * abszmin, and fastDerivative must be set before iterating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Probabilistic;
using Quarovan.Standard;
using Quarovan.Standard.Logging;
using MathNet.Numerics.LinearAlgebra;

namespace Quarovan.Probabilistic.Calculation.Techniques
{
    public class FORM : DesignPointCalculator
    {
        /// <summary>
        /// The ray search places its 21 points at uStart + (i - 1) * uStep along the ray: -0.2 for
        /// i = 0, 0.1 for i = 1 and 5.8 for i = 20. uStep is also the default StepSize.
        /// </summary>
        const double uStart = 0.1;
        const double uStep = 0.3;
        /// <summary>
        /// Smallest absolute z-value met so far during a start search. It is reset to
        /// double.MaxValue at the start of the ray and the sphere search and is shared by all
        /// recursive calls of ExamineSurfaceForFailure.
        /// </summary>
        private double abszmin;
        /// <summary>
        /// True selects one-sided differences with nstochasts + 1 z-evaluations per iteration;
        /// false selects central differences with 2 * nstochasts + 1.
        /// </summary>
        private bool fastDerivative = true;

        protected override Realization GetDesignPoint(ProbabilisticSettings probdb, int nstochasts)
        {
            bool converged = false;
            double[] uOut = new double[nstochasts];
            double[] uu = new double[nstochasts];
            double[] alfa = new double[nstochasts];

            // start
            LogManager.Add(new LogMessage(LogMessageType.Info, null, "start computation with FORM"));

            // Each invalid setting is logged as an error and overwritten on probdb with a default
            // before anything below reads it.
            if (probdb.MaximumIterations <= 0)
            {
                LogManager.Add(new LogMessage(LogMessageType.Error, null, "maximum number of iterations must be at least one. corrected to: " + Convert.ToString(1)));
                probdb.MaximumIterations = 1;
            }
            if (probdb.TrialLoops <= 0)
            {
                LogManager.Add(new LogMessage(LogMessageType.Error, null, "maximum number of trials must be at least one. corrected to: " + Convert.ToString(1)));
                probdb.TrialLoops = 1;
            }
            if (probdb.EpsilonBeta <= 0.0)
            {
                LogManager.Add(new LogMessage(LogMessageType.Error, null, "relative accuracy for beta must be positive. corrected to: " + Convert.ToString(0.01)));
                probdb.EpsilonBeta = 0.01;
            }
            if (probdb.EpsilonZFunction <= 0.0)
            {
                LogManager.Add(new LogMessage(LogMessageType.Error, null, "relative accuracy for z-functions must be positive. corrected to:" + Convert.ToString(0.01)));
                probdb.EpsilonZFunction = 0.01;
            }
            // Both bounds are excluded and replaced by 0.75. A factor of 0 would leave the point
            // where it is, and 1 would jump straight to the linearised estimate.
            if (probdb.RelaxationFactor <= 0.0 || probdb.RelaxationFactor >= 1.0)
            {
                LogManager.Add(new LogMessage(LogMessageType.Error, null, "relaxation factor must be between 0 and 1. corrected to:" + Convert.ToString(0.75)));
                probdb.RelaxationFactor = 0.75;
            }
            if (probdb.StepSize <= 0.0)
            {
                LogManager.Add(new LogMessage(LogMessageType.Error, null, "stepsize for differentation must be positive. corrected to:" + Convert.ToString(uStep)));
                probdb.StepSize = uStep;
            }
            // Copied here, before any trial, because IterationProcedureFORM reads this field and
            // not the settings.
            fastDerivative = probdb.FastDerivative;

            // initialize
            double[] xini = initializeFORM(probdb, nstochasts);
            // These are local copies, so halving and doubling them between trials leaves probdb
            // unchanged.
            int itM = probdb.MaximumIterations;
            double relaxF = probdb.RelaxationFactor;
            double beta = double.NaN;
            for (int i = 0; i < probdb.TrialLoops; i++)
            {
                LogManager.Add(new LogMessage(LogMessageType.Debug, null, "FORM: trial with relaxation factor" + relaxF.ToString()));
                // Every trial starts from a fresh copy of the start vector, because
                // IterationProcedureFORM moves the point in place.
                uOut = (from double p in xini select p).ToArray();
                beta = IterationProcedureFORM(probdb, itM, out converged, nstochasts, alfa, relaxF, uOut);
                if (converged)
                {
                    break;
                }
                else
                {
                    // Example: if relaxation 0.75 with 50 iterations fails, the next trial runs
                    // 0.375 with 100 iterations and the one after that 0.1875 with 200.
                    relaxF = 0.5 * relaxF;
                    itM *= 2;
                }
            }
            if (!converged)
            {
                LogManager.Add(new LogMessage(LogMessageType.Warning, null, "no convergence achieved with form"));
            }

            // The result is built from the last trial even without convergence. uu is still all
            // zeros here, and alfa holds whatever direction was written last.
            return GetRealization(beta, uOut, uu, alfa);
        }

        /// <summary>
        /// Returns the start vector in u-space for the chosen StartMethod. Only the ray and sphere
        /// searches evaluate the z-function, and both leave their smallest absolute z-value in
        /// abszmin.
        /// </summary>
        private double[] initializeFORM(ProbabilisticSettings probdb, int nstochasts)
        {
            double[] idir = new double[nstochasts];
            double[] uini = new double[nstochasts];

            // define initial solution vector
            switch (probdb.StartMethod)
            {
                case StartMethodType.StartZero:
                    return uini;
                case StartMethodType.StartOne:
                    for (int j = 0; j < nstochasts; j++)
                        uini[j] = 1.0;
                    return uini;
                case StartMethodType.StartGivenVector:
                    for (int j = 0; j < nstochasts; j++)
                        uini[j] = probdb.StartVector.Count > j ? (double)probdb.StartVector[j] : 0.0;
                    return uini;
                case StartMethodType.StartRaySearch:
                    List<double[]> uray = new List<double[]>();
                    double[] dummy = null;

                    // define parameter range
                    uray.Clear();
                    dummy = new double[21];
                    for (int j = 0; j < nstochasts; j++)
                    {
                        // The ray direction is only a 0/1 mask. Every stochast with a non-zero
                        // start value gets 1, so the ray runs diagonally through those stochasts
                        // whatever their start magnitudes.
                        idir[j] = (probdb.StartVector.Count > j && probdb.StartVector[j] != 0.0) ? 1 : 0;
                    }
                    this.abszmin = double.MaxValue;
                    // Example with two stochasts and mask [1, 0]: i = 0 gives [-0.2, 0], i = 1
                    // gives [0.1, 0] and i = 20 gives [5.8, 0].
                    for (int i = 0; i < 21; i++)
                    {
                        dummy = new double[nstochasts];
                        for (int j = 0; j < nstochasts; j++)
                        {
                            dummy[j] = idir[j] * (uStart + (i - 1) * uStep);
                        }
                        uray.Add(dummy);
                    }
                        // All 21 ray points are evaluated in one batch. The point with the
                        // smallest absolute z wins, and on a tie the earlier point wins because
                        // the comparison is strict.
                        dummy = GetZValues(uray);
                    for (int i = 0; i < 21; i++)
                    {
                        double absz = Math.Abs(dummy[i]);
                        if (absz < this.abszmin)
                        {
                            this.abszmin = absz;
                            uini = uray[i];
                        }
                    }
                    return uini;
                case StartMethodType.StartSphereSearch:
                    for (int j = 0; j < nstochasts; j++)
                    {
                        idir[j] = probdb.StartVector.Count > j ? (double)probdb.StartVector[j] : 0.0;
                    }
                    // The start vector is scaled to length 10, so the radius factors in the loop
                    // below give sphere radii from 1 to 10.5.
                    double fac = 10.0 / this.GetVectorLength(idir);
                    idir = (from double p in idir select p * fac).ToArray();
                    this.abszmin = double.MaxValue;
                    // Starts at the origin. It is returned unchanged if no evaluated point has an
                    // absolute z below double.MaxValue, for example when every z is NaN.
                    uini = new double[uini.Length];
                    // The radius factor grows by 0.05 per pass, from 0.1 to 1.05, so each pass
                    // searches a larger surface.
                    for (int i = 0; i < 20; i++)
                    {
                        double radiusfactor = 0.05 * (i + 2);
                        // The returned flag is ignored, so all 20 radii are searched. An outer
                        // radius replaces the start vector only when its absolute z is a new
                        // minimum.
                        ExamineSurfaceForFailure(1, radiusfactor, idir, ref uini);
                    }
                    return uini;
                default:
                    throw new Exception("Unknown initialization method form:" + probdb.StartMethod.ToString());
            }
        }

        /// <summary>
        /// Examine a value failure in an <paramref name="uray"/> point:
        /// (1) idx &lt; uray.Length condition (recursively find a point)
        /// (2) the z-value in actual point, check and save it
        /// </summary>
        /// <returns> TRUE if the absolute z-value is smaller than the minimal (already saved) </returns>
        private bool ExamineSurfaceForFailure(int idx, double radiusfactor, double[] uray, ref double[] uopt)
        {
            // At recursion level idx the vector is turned in the plane between component idx and
            // all earlier components. The earlier components become uray[i] * sin(phi) and
            // component idx becomes uray[idx] * cos(phi). The caller starts at idx = 1.
            double[] dummy = (double[])uray.Clone();
            int j = 0, i = 0;
            double z = 0.0;
            bool found = false;
            if (idx < uray.Length)
            {
                // A non-zero component gives five angles: 0, pi/8, pi/4, 3pi/8 and pi/2. A zero
                // component gives only phi = 0. With n stochasts at most 5^(n-1) leaf points are
                // evaluated per radius.
                int jm = (uray[idx] == 0) ? 1 : 5;
                for (j = 0; j < jm; j++)
                {
                    double phi = (Math.PI * 0.125 * j);
                    for (i = 0; i < idx; i++)
                        dummy[i] = uray[i] * Math.Sin(phi);
                    dummy[idx] = uray[idx] * Math.Cos(phi);
                    found = ExamineSurfaceForFailure(idx + 1, radiusfactor, dummy, ref uopt);
                    // A leaf reports true only when it found a new minimum with negative z, and
                    // that ends the whole search at this radius.
                    if (found)
                    {
                        return true;
                    }
                }
            }
            else
            {
                // Leaf case: the direction is scaled to this radius and z is evaluated for this
                // single point.
                dummy = (from double p in uray select p * radiusfactor).ToArray();
                z = GetZValue(dummy);
                if (Math.Abs(z) < this.abszmin)
                {
                    this.abszmin = Math.Abs(z);
                    if (z < 0.0)
                    {
                        // When z is negative, the point is pulled back to the previous radius with
                        // cofactor (r - 0.05) / r, which is 0.9 for r = 0.5, and z is evaluated
                        // there. That value is capped at 0. With a capped value of 0 the
                        // pulled-back point is kept; otherwise it is scaled by 1 + z2 / (z2 - z) /
                        // cofactor.
                        double cofactor = (radiusfactor - 0.05) / radiusfactor;
                        dummy = (from double p in dummy select p * cofactor).ToArray();
                        double z2 = GetZValue(dummy);
                        z2 = Math.Min(z2, 0.0);
                        dummy = (from double p in dummy select p * (1.0 + z2 / (z2 - z) / cofactor)).ToArray();
                        found = true;
                    }
                    // Whenever the absolute z is a new minimum, uopt receives a copy of the leaf
                    // point, or of the adjusted point when z was negative.
                    uopt = (from double p in dummy select p).ToArray();
                }
            }
            return found;
        }

        /// <summary>
        /// Works on u in place, so the caller sees the last point. alfa receives the unit gradient,
        /// and inorde tells whether a stop criterion was met. Returns the beta of the last
        /// iteration, which is NaN if the first iteration stops on a vanishing gradient.
        /// </summary>
        private double IterationProcedureFORM(ProbabilisticSettings probdb, int iterm, out bool inorde, int nstochasts, double[] alfa, double relaxf, double[] u)
        {
            double[] derivatives = new double[nstochasts];
            double z0 = 0.0;
            double zPrevious = 0.0;
            inorde = false;
            int niter = -1;
            double beta = double.NaN;
            double[] dummy = null;

            if(fastDerivative)
            {
                dummy = new double[nstochasts + 1];
            }
            else
            {
                dummy = new double[2 * nstochasts + 1];
            }

            // make iteration procedure
            for (int i = 0; i < iterm; i++)
            {
                List<double[]> ArgValues = new List<double[]>();
                double A, sa, alf;
                bool hasData;

                if (fastDerivative)
                {
                    // One-sided differences use half of StepSize. With StepSize 0.3, each stochast
                    // is moved by 0.15 and the difference is divided by 0.15.
                    double stepsize = probdb.StepSize * 0.5;

                    for (int j = 0; j < nstochasts; j++)
                    {
                        double[] utemp1 = new double[nstochasts];
                        for (int k = 0; k < u.Length; k++)
                        {
                            utemp1[k] = u[k];
                        }

                        utemp1[j] = utemp1[j] + stepsize;
                        ArgValues.Add(utemp1);
                    }

                    double[] utemp0 = new double[nstochasts];
                    for (int k = 0; k < u.Length; k++)
                    {
                        utemp0[k] = u[k];
                    }

                    // The unshifted point goes last, so its z-value is at index nstochasts of the
                    // batch result.
                    ArgValues.Add(utemp0);

                    // Send call to lookup procedure
                    dummy = GetZValues(ArgValues);

                    z0 = dummy[nstochasts];
                    for (int j = 0; j < nstochasts; j++)
                    {
                        double zp1 = dummy[j];
                        derivatives[j] = (zp1 - z0) / stepsize;
                    }
                }
                else
                {

                    // determine matrix of derivatives
                    for (int j = 0; j < nstochasts; j++)
                    {
                        double[] utemp0 = new double[nstochasts];
                        double[] utemp1 = new double[nstochasts];
                        for (int k = 0; k < u.Length; k++)
                        {
                            utemp0[k] = u[k];
                            utemp1[k] = u[k];
                        }
                        // With central differences, the minus and plus points of stochast j sit at
                        // indices 2j and 2j + 1 and lie a full StepSize apart. The unshifted point
                        // is at index 2 * nstochasts.
                        utemp0[j] = u[j] - probdb.StepSize * 0.5;
                        utemp1[j] = u[j] + probdb.StepSize * 0.5;

                        ArgValues.Add(utemp0);
                        ArgValues.Add(utemp1);
                    }

                    double[] utemp = new double[nstochasts];
                    for (int k = 0; k < u.Length; k++)
                    {
                        utemp[k] = u[k];
                    }

                    ArgValues.Add(utemp);

                    // Send call to lookup procedure
                    dummy = GetZValues(ArgValues);

                    for (int j = 0; j < nstochasts; j++)
                    {
                        double zm1 = dummy[2 * j];
                        double zp1 = dummy[2 * j + 1];
                        derivatives[j] = (zp1 - zm1) / (probdb.StepSize);
                    }
                    z0 = dummy[2 * nstochasts];
                }
                hasData = false;
                // The model must give at least one usable derivative or an exception is thrown.
                // The remaining NaN derivatives are set to 0, so those stochasts drop out of the
                // direction.
                for (int j = 0; j < nstochasts; j++)
                {
                    if(!Double.IsNaN(derivatives[j]))
                    {
                        hasData = true;
                        break;
                    }
                }
                if(!hasData)
                {
                    throw new Exception("Model could not provide valid results - check your model");
                }
                for (int j = 0; j < nstochasts; j++)
                {
                    if(Double.IsNaN(derivatives[j]))
                    {
                        derivatives[j] = 0.0;
                    }
                }
  
                // A is the linearised z at the origin, z0 - grad·u, and beta = A / |grad| is the
                // signed distance from the origin to the linearised limit state. Example: z0 = 3,
                // grad = [1, 0] and u = [1, 0] give A = 2, sa = 1 and beta = 2.
                A = z0 - derivatives.Zip(u, (p, q) => p * q).Sum();
                sa = this.GetVectorLength(derivatives);
                // Only the first iteration treats a near-zero gradient as fatal. beta is still NaN
                // then, and ErrorHandling decides whether an exception follows.
                if (sa < 1.0E-08 && i==0)
                {
                    LogManager.Add(new LogMessage(LogMessageType.Error, null, "Variation too small - increase or extend your uncertainties"));
                    ReportResult(i, iterm, beta, Double.NaN);

                    if (probdb.ErrorHandling == ProbabilisticSettings.EnumErrorHandling.ThrowException)
                    {
                        throw new Exception("Variation too small - increase or extend your uncertainties");
                    }

                    return beta;
                }
                else if (sa == 0.0 & A >= 0.0)
                {
                    beta = 39.999;
                }
                else if (sa == 0.0 & A < 0.0)
                {
                    beta = -39.999;
                }
                else
                {
                    beta = A / sa;
                }
                // Returns without setting inorde, so GetDesignPoint counts this as a failed trial
                // and retries.
                if (Math.Abs(beta) >= 39.999)
                {
                    string text = (beta >= 39.999) ? "beta too high - increase or extend your uncertainties" : "beta too low - decrease or reduce your uncertainties";
                    LogManager.Add(new LogMessage(LogMessageType.Error, null, text));
                    ReportResult(i, iterm, beta, Double.NaN);
                    return beta;
                }
                for (int j = 0; j < nstochasts; j++)
                {
                    alfa[j] = derivatives[j] / sa;
                }
                // alf compares the distance |z0| / |grad| with EpsilonZFunction; a value of at
                // most 1 means z at the current point is close enough to 0. Example: z0 = 0.005,
                // sa = 1 and EpsilonZFunction 0.01 give 0.5.
                alf = Math.Abs(z0 / sa) / probdb.EpsilonZFunction;
                double sqrtSum = u.Select(p => p * p).Sum();
                // sqrtSum is the squared length of u. xri <= 1 and xro <= 1 together mean this
                // squared length lies between beta² / (1 + EpsilonBeta) and beta² / (1 -
                // EpsilonBeta); for beta 2 and 0.01 that is 3.960 to 4.040. At u = 0, xro is
                // infinite, so the beta test fails and the reported error falls back to alf.
                double xri = 1 / (beta * beta / ((1 - probdb.EpsilonBeta) * sqrtSum));
                double xro = beta * beta / ((1 + probdb.EpsilonBeta) * sqrtSum);
                double xr = Math.Max(xri, xro);
                double outErr = Math.Max(alf, xr);
                //if Z function has unrecognized values, return alfa and use only stop criterion on beta
                if (Double.IsNaN(alf) ||
                    Double.IsInfinity(alf) ||
                    Double.IsPositiveInfinity(alf) ||
                    Double.IsNegativeInfinity(alf))
                {
                    outErr = xr;
                }
                else if (Double.IsNaN(xr) ||
                         Double.IsInfinity(xr) ||
                         Double.IsPositiveInfinity(xr) ||
                         Double.IsNegativeInfinity(xr))
                {
                    outErr = alf;
                }

                ReportResult(i, iterm, beta, outErr);
 
                // check stop criterion
                if (alf <= 1.0)
                {
                    //if Z function has unrecognized values, stop also if beta is stable
                    if (xr <= 1.0 && Math.Abs(beta) < 39.999)
                    {
                        inorde = true;
                        niter = i + 1;
                        break;
                    }
                }
                else if (i > 3 && (Math.Abs(zPrevious - z0) < 0.0000001 && Math.Abs(z0) < 0.0000001))
                {
                    inorde = true;
                    niter = i + 1;
                    break;
                }

                // new design point
                zPrevious = z0;
                for (int j = 0; j < nstochasts; j++)
                {
                    double a = -alfa[j] * beta;
                    u[j] = relaxf * a + (1.0 - relaxf) * u[j];
                }
            }
            // niter stays -1 unless a stop criterion was met, and it is only printed in that case.
            string convergenceMessage = inorde ? ("convergence reached - number of iterations:" + niter.ToString()) : "no convergence reached";
            LogManager.Add(new LogMessage(LogMessageType.Debug, null, convergenceMessage));
            return beta;

        }

    }
}
