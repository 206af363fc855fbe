/*
 * Computes a failure probability and a design point by integrating the standard normal density
 * over a grid of Intervals cells per stochast between Umin and Umax. GetDesignPoint resets the
 * shared fields, fixes the sign of z at the origin and calls RecursiveNumInt. Each recursion level
 * fixes one stochast at every cell midpoint and multiplies in that cell's probability mass. The
 * last level evaluates a whole row of midpoints in one GetZValues call and adds the mass of
 * failing cells to probFailure. It also keeps the opposite-sign point nearest the origin in alfa
 * and, for DpOption 3, in xdp.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Mathematics;
using Quarovan.Standard;
using Quarovan.Standard.Logging;

namespace Quarovan.Probabilistic.Calculation
{
    public class NumericalIntegration
        : DesignPointCalculator
    {
        /// <summary>
        /// alfa, rmin, probFailure and xdp are written by RecursiveNumInt and read back by
        /// GetDesignPoint after the recursion.
        /// </summary>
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
            // Has one entry per stochast plus one; RecursiveNumInt only writes the first
            // nstochasts entries.
            double[] pars = new double[nstochasts + 1];
            // xdp is only allocated for DpOption 3, and only then are x values stored and copied
            // into the result.
            if (probDb.DpOption == 3)
            {
                xdp = new double[nstochasts];
            }

            LogManager.Add(new LogMessage(LogMessageType.Information, null, "Start computation with numerical integration."));

            // Starting bound for the design point distance: sqrt(n) times the larger limit's
            // magnitude; for example, 2 stochasts with Umax 5 give about 7.07. Only grid points
            // nearer than this can become the design point.
            rmin = Math.Sqrt(nstochasts)*Math.Abs(Math.Max(probdb.Umin, probdb.Umax));

            pars = pars.Select(p => 0.0).ToArray();
            double zi = GetZValue(pars);
            // z exactly 0 at the origin gives -1.
            z0Fac = zi > 0 ? +1 : -1;

            // The origin is evaluated before this check, so one model run happens even when null
            // is returned for more than 11 stochasts.
            if (nstochasts > 11)
            {
                LogManager.Add(new LogMessage(LogMessageType.Error, null,
                                              "Numerical integration with more than 11 stochastic parameters. This is practically impossible."));
                return null;
            }
            if (nstochasts > 4)
            {
                LogManager.Add(new LogMessage(LogMessageType.Warning, null,
                                              "Numerical integration with more than 4 stochastic parameters. Large computation time is possible."));
            }

            upar = new double[probDb.Intervals + 1, nstochasts];
            zpar = new double[probdb.Intervals + 1];
            probFailure = 0;
            alfa = new double[nstochasts];

            // Starts at the first stochast, with full density 1 and squared distance 0.
            RecursiveNumInt(0, pars, 1.0, 0.0);

            double beta = Reliability.GetUFromQ(probFailure);
            // If the probability is within 1e-8 of zero, alfa becomes equal components -sqrt(1/n);
            // since pars has n + 1 entries, this alfa is one longer, and the loop below copies
            // only the first n.
            if (Routines2D.AreEqual(probFailure, 0.0, 1.0e-8))
            {
                alfa = pars.Select(p => -Math.Sqrt(1.0 / nstochasts)).ToArray();
                LogManager.Add(new LogMessage(LogMessageType.Warning, null, "Probability of exceedance is equal to zero."));
            }

            var pi = new double[nstochasts];
            for (int i = 0; i < nstochasts; i++)
            {
                pi[i] = alfa[i];
            }
            // Design point in u space, at distance beta from the origin along -alpha.
            pars = pi.Select(p => -p*beta).ToArray();

            var q = new double[nstochasts];

            Realization result = GetRealization(beta, pars, q, pi);
            // Overrides the x values of the alphas with the stored design point coordinates.
            if (xdp != null)
            {
                for (int i = 0; i < xdp.Count(); i++)
                {
                    result.Alphas[i].X = xdp[i];
                }
            }

            return result;
        }

        /// <summary>
        /// i is the stochast being integrated, u the shared point being filled, density the product
        /// of the masses of the cells already fixed, and rbeta their squared distance from the
        /// origin.
        /// </summary>
        private void RecursiveNumInt(int i, double[] u, double density, double rbeta)
        {
            int intervals = probDb.Intervals;
            double z1 = probDb.Umin;
            double z2 = probDb.Umax;

            // Cell width is deltaPar/intervals; for example, Umin -5, Umax 5 and 10 intervals give
            // width 1 and midpoints -4.5 to 4.5. Mass outside [Umin, Umax] is never added.
            double deltaPar = z2 - z1;
            var pq = Reliability.GetPQFromU(z1);
            double ff = pq.p;
            double ft = pq.q;
            if (i + 1 < nStochasts)
            {
                //there are more stochastic variables to be integrated.
                for (int i1 = 1; i1 <= intervals; i1++)
                {                    
                    // u is shared across recursion levels, so each level overwrites its own entry
                    // before descending.
                    u[i] = z1 + (i1 - 0.5)*deltaPar/intervals;
                    //new density for this stochastic variable 
                    double ff1 = ff;
                    double ft1 = ft;
                    pq = Reliability.GetPQFromU(z1 + i1*deltaPar/intervals);
                    ff = pq.p;                    
                    ft = pq.q;
                    // Cell mass from the values at its two edges: the rise in p when the midpoint
                    // is negative, otherwise the fall in q.
                    double dff = u[i] < 0 ? ff - ff1 : ft1 - ft;
                    //call the subroutine recursive for the next variable.
                    RecursiveNumInt(i + 1, u, density*dff, rbeta + u[i]*u[i]);
                }
            }
            else
            {
                // Copies are needed because u keeps changing; the points of one row differ only in
                // the last stochast.
                var uupar = new List<double[]>();
                for (int i1 = 1; i1 <= intervals; i1++)
                {
                    u[i] = z1 + (i1 - 0.5)*deltaPar/intervals;
                    var newUPar = new double[nStochasts];
                    for (int k1 = 0; k1 < nStochasts; k1++)
                    {
                        newUPar[k1] = u[k1];
                    }
                    uupar.Add(newUPar);
                }

                // One batched call per row, so with n stochasts there are intervals^(n-1) calls of
                // intervals points each.
                var cz = GetZValues(uupar);
                var upari = new double[nStochasts];
                for (int i1 = 0; i1 < nStochasts; i1++)
                {
                    upari[i1] = u[i1];
                }

                for (int i1 = 0; i1 < intervals; i1++)
                {
                    upari[i] = uupar[i1][i];
                    double ff1 = ff;
                    double ft1 = ft;
                    pq = Reliability.GetPQFromU(z1 + (i1 + 1)*deltaPar/intervals);
                    ff = pq.p;
                    ft = pq.q;
                    // get z-function value
                    // update probability
                    double dff = upari[i] < 0 ? ff - ff1 : ft1 - ft;
                    if (cz[i1] < 0)
                    {
                        probFailure += density*dff;
                    }
                    // Only points whose z sign is opposite to the origin's are candidates, and a
                    // negative DpOption turns the search off; the distance adds this point's last
                    // coordinate to rbeta.
                    if (cz[i1] * z0Fac < 0 && probDb.DpOption >= 0)
                    {
                        double beta = Math.Sqrt(rbeta + upari[i]*upari[i]);
                        if (beta < rmin)
                        {
                            rmin = beta;
                            alfa = upari.Select(p => -p/beta*z0Fac).ToArray();
                            if (probDb.DpOption == 3)
                            {
                                bool useJacobian = (model is IProxyModel);
                                // The Jacobian flag is set when the model is an IProxyModel.
                                double[] z = modelRunner.GetXFromU(useJacobian, upari);
                                // Every element of xdp is written from this point.
                                for (int k = 0; k < nStochasts; k++)
                                {
                                    xdp[k] = z[k];
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
