using System;

namespace Quarovan.Probabilistic
{
    /// <summary>
    /// Probabilistic helper class.
    /// </summary>

    public class Probabilistic
    {
        /// <summary>
        /// Calculate the normal probability distribution.
        /// </summary>
        /// <param name="Argm">Argument value for all u.</param>
        /// <returns>return value for a u-value</returns>
        public static double NormalDistribution(double Argm)
        {
            //------------------------------------------------------------------
            //                        NormalDistribution
            //------------------------------------------------------------------
            // This Function calculates the Cummulative Normal distribution as an
            // approximation of the error function
            // The approximation of the error function is in the form:
            //             F=erf[u/Sqr(2)]/2 + 1/2
            // Technical Background
            //             A series expansion of erf is used for small x and
            //             the continued fraction for large x
            // Range
            //                  F=        0              0.5       1.0
            //                  u=       -INF             0        INF
            int J;
            // K alternates the sign of the series terms.
            int K;
            double U2;
            double U21;
            double uuu = 0;
            // Normalizing constant of the standard normal density.
            const double RSQRDD = 2.506628274631; //sqrt(2*pie)
            U2 = Argm * Argm;
            U21 = Math.Abs(Argm);
            J = 15;
            // With J = 15 this gives K = 1, the sign of the first series term.
            K = 2 * (J % 2) - 1;
            // Beyond |u| = 2.6 the continued fraction, evaluated from the tail, converges better
            // than the series.
            if (U21 > 2.6)
            {
                do
                {
                    uuu = J / (U21 + uuu);
                    J--;
                } while (J != 0);
                uuu = Math.Exp(-U2 / 2d) / RSQRDD / (U21 + uuu);
                // The tail fraction gives the upper tail of |u|; for positive u this is turned
                // into the lower-tail value.
                if (Argm > 0)
                    uuu = 1 - uuu;
            }
            else
            {
                do
                {
                    uuu = U2 / (2d + (1 + K * uuu) / J);
                    J--;
                    K = -K;
                } while (J != 0);
                // The series form is odd in u, so the sign of the argument carries through and 0.5
                // is the value at 0.
                uuu = 0.5 + Math.Exp(-U2 / 2d) / RSQRDD * Argm / (1d - uuu);
            }
            return uuu;
        }

        /// <summary>
        /// Calculate the inverse of a Normal Distribution with excel compatibility.
        /// </summary>
        /// <param name="Argm">Argument value for all u.</param>
        /// <returns>return value for a u-value</returns>
        public static double NormalDistrInverse(double Argm)
        {
            //------------------------------------------------------------------
            //                        NormalDistrInverse
            //------------------------------------------------------------------
            //  This Function is the Inverse of the Cummulative Normal-distribution.
            //  is calculated using the type approximation:"
            //             xx=sqrt(-2*ln(p)) for Form = +1
            //             xx=sqrt(-2*ln(1-p)) for Form = -1
            //             x=xx-(c0+c1*xx+c2*xx*xx)/(1+d1*xx+d2*xx*xx+d3*xx*xx*xx)
            //             x*=-1 for Form = -1
            //             n(x)=exp(x*x/2)/sqrt(2*pie)*(Pexact-Papprox)"
            //        x*=x+n(x)
            // This Algorithm returns values that are equal to the Excel values for
            //        all possible P (creates an exact copy)
            // Technical Background
            //       Translation between Excel and AA1643
            // Details
            //       1 integration step
            // Accuracy
            //       R.M.S error for arg=0.000001->0.999999: 4.5E-4 "
            //------------------------------------------------------------------
            double ECF;
            double xx;
            double X = 0;
            // Probabilities at or outside 0 and 1 map to ±10000 instead of infinity, so callers
            // always get a finite value.
            if ((Argm <= 0) || (Argm >= 1))
            {
                if (Argm <= 0)
                {
                    X = -10000;
                }
                if (Argm >= 1)
                {
                    X = 10000;
                }
            }
            else
            {
                if (Argm < 0.5)
                {
                    // Uses the smaller tail probability so the logarithm stays accurate.
                    xx = Math.Sqrt(-2 * Math.Log(Argm));
                }
                else
                {
                    xx = Math.Sqrt(-2 * Math.Log(1 - Argm));
                }
                // Rational approximation of the quantile of the smaller tail, e.g. p = 0.5 gives
                // xx about 1.18 and X about 0.
                X = xx - (2.515517 + xx * (0.802853 + xx * 0.010328)) / (1 + xx * (1.432788 + xx * (0.189269 + xx * 0.001308)));
                if (Argm < 0.5)
                    X = -X;
                // One correction step against the forward normal function to refine the
                // approximation.
                ECF = 2 * X * (Argm - NormalDistribution(X));
                ECF = 1d - Math.Sqrt(1d - ECF * Math.Sqrt(2 * Math.PI) * Math.Exp(X * X / 2));
                // At p near 0.5 X is near 0; this division by X is sensitive there.
                X += ECF / X;
            }
            return X;
        }
    }
}
