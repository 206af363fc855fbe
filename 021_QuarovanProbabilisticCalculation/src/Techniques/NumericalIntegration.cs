/*
 * Computes a failure probability and design point by integrating over a regular grid in standard
 * normal space. GetDesignPoint sets the shared fields and calls RecursiveNumInt, which nests one
 * loop per stochast over Intervals cells between Umin and Umax, weights each cell by its
 * probability mass and evaluates the model a whole row of the last dimension at a time. Failing
 * cells add to probFailure, and the closest cell across the limit from the origin gives the
 * direction alfa, which is combined with the beta derived from probFailure into the realization.
 */
using Quarovan.Standard;
using Quarovan.Standard.Logging;
using Quarovan.Mathematics;
using Quarovan.Probabilistic.Calculation.Proxies;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quarovan.Probabilistic.Calculation.Techniques
{
    public class NumericalIntegration : DesignPointCalculator
    {
        private double[] alfa;
        private int nStochasts;
        private ProbabilisticSettings probDb;
        private double probFailure;
        private double rmin;
        private double[,] upar;
        private double[] xdp;
        private double z0Fac;
        private double[] zpar;

        protected override Realization GetDesignPoint(ProbabilisticSettings probdb, int nstochasts)
        {
            probDb = probdb;
            nStochasts = nstochasts;
            var u = new double[nstochasts + 1];
            if (probDb.DpOption == RealizationType.Design)
            {
                xdp = new double[nstochasts];
            }

            LogManager.Add(new LogMessage(LogMessageType.Info, null, "Start computation with numerical integration."));

            // Starting bound on the design-point distance, the grid corner: for two stochasts with
            // Umax 8 it is sqrt(2) * 8 ≈ 11.3.
            rmin = Math.Sqrt(nstochasts) * Math.Abs(Math.Max(probdb.Umin, probdb.Umax));
            u = u.Select(p => 0.0).ToArray();
            double z = GetZValue(u);
            // Sign of the response at the origin, with zero counted as negative; cells of the
            // opposite sign are design-point candidates.
            z0Fac = z > 0 ? 1 : -1;
            if (nstochasts > 11)
            {
                LogManager.Add(new LogMessage(LogMessageType.Error, null, "Numerical integration with more than 11 stochastic parameters. This is practically impossible."));
                return null;
            }

            if (nstochasts > 4)
            {
                LogManager.Add(new LogMessage(LogMessageType.Warning, null, "Numerical integration with more than 4 stochastic parameters. Large computation time is possible."));
            }

            upar = new double[probDb.Intervals + 1, nstochasts];
            zpar = new double[probdb.Intervals + 1];
            probFailure = 0;
            alfa = new double[nstochasts];

            RecursiveNumInt(0, u, 1, 0);

            double beta = Reliability.GetUFromQ(probFailure);

            if (Routines2D.AreEqual(probFailure, 0, 1e-08))
            {
                // With no failure found, every direction gets the equal weight -sqrt(1/n).
                alfa = u.Select(p => -Math.Sqrt(1.0 / nstochasts)).ToArray();
                LogManager.Add(new LogMessage(LogMessageType.Warning, null, "Probability of exceedance is equal to zero."));
            }
            var alphas = new double[nstochasts];

            // Copies only the first nstochasts entries, as the fallback alfa built from u has one
            // entry more.
            for (int i = 0; i < nstochasts; i++)
            {
                alphas[i] = alfa[i];
            }

            // The design point lies at distance beta along -alfa.
            u = alphas.Select(p => -p * beta).ToArray();
            var x = new double[nstochasts];
            Realization dp = GetRealization(beta, u, x, alphas);
            if (xdp != null)
            {
                // Replaces the X values of the design point with those converted from the closest
                // candidate cell.
                for (int i = 0; i < xdp.Count(); i++)
                {
                    dp.Alphas[i].X = xdp[i];
                }
            }

            return dp;
        }

        private void RecursiveNumInt(int i, double[] u, double density, double rbeta)
        {
            int intervals = probDb.Intervals;
            double umin = probDb.Umin;
            double visU = probDb.Umax - umin;
            // pf and qf start at the lower grid edge and advance cell by cell, so each cell's mass
            // is the difference between neighbouring edges.
            var x = Reliability.GetPQFromU(umin);
            double pf = x.p;
            double qf = x.q;
            if (i + 1 < nStochasts)
            {
                // recursive component.
                for (int ii = 1; ii <= intervals; ii++)
                {
                    // Cell midpoint: with Umin -8, Umax 8 and 160 intervals the width is 0.1 and
                    // the first midpoint is -7.95.
                    u[i] = umin + (ii - 0.5) * visU / intervals;
                    double pfold = pf;
                    double qfold = qf;
                    var y = Reliability.GetPQFromU(umin + ii * visU / intervals);
                    pf = y.p;
                    qf = y.q;
                    // Mass of the cell, taken from p below zero and from q above it.
                    double w = u[i] < 0 ? pf - pfold : qfold - qf;
                    // density carries the product of the outer cells' masses and rbeta the sum of
                    // their squared coordinates.
                    RecursiveNumInt(i + 1, u, density * w, rbeta + u[i] * u[i]);
                }
            }
            else
            {
                var usamples = new List<double[]>();
                for (int j = 1; j <= intervals; j++)
                {
                    u[i] = umin + (j - 0.5) * visU / intervals;
                    var s = new double[nStochasts];
                    for (int ii = 0; ii < nStochasts; ii++)
                    {
                        s[ii] = u[ii];
                    }
                    usamples.Add(s);
                }
                // The whole last row of Intervals points goes to the model as one batch.
                var f = GetZValues(usamples);
                var s1 = new double[nStochasts];
                for (int ii = 0; ii < nStochasts; ii++)
                {
                    s1[ii] = u[ii];
                }
                // last loop
                for (int j = 0; j < intervals; j++)
                {
                    s1[i] = usamples[j][i];
                    double pfold = pf;
                    double qfold = qf;
                    var y = Reliability.GetPQFromU(umin + (j + 1) * visU / intervals);
                    pf = y.p;
                    qf = y.q;
                    double w = s1[i] < 0 ? pf - pfold : qfold - qf;
                    // A negative response counts as failure and adds the cell's full probability
                    // mass.
                    if (f[j] < 0)
                        probFailure += density * w;
                    if (f[j] * z0Fac < 0 && probDb.DpOption >= 0)
                    {
                        // Distance from the origin to this cell; the closest so far sets rmin and
                        // alfa, the unit vector from the cell toward the origin, with its sign
                        // flipped when z0Fac is -1.
                        double beta = Math.Sqrt(rbeta + (s1[i] * s1[i]));
                        if (beta < rmin)
                        {
                            rmin = beta;
                            alfa = s1.Select(p => (-p / beta) * z0Fac).ToArray();
                            if (probDb.DpOption == RealizationType.Design)
                            {
                                bool isProxyModel = (model is IProxyModel);
                                double[] xs = modelRunner.GetXFromU(isProxyModel, s1);
                                Array.Copy(xs, xdp, xdp.Length);
                            }
                        }
                    }
                }
            }
        }
    }
}
