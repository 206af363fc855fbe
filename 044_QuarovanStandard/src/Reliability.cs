/*
 * Converts between a standard normal variate u and its probabilities p = Φ(u) and q = 1 − Φ(u).
 * GetPQFromU evaluates a polynomial approximation of the normal tail. GetUFromQ inverts that same
 * approximation numerically: it steps to bracket the root, then refines with false-position steps.
 * GetUFromP maps p onto GetUFromQ.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Quarovan.Standard
{
    public class Reliability
    {
        /// <summary>
        /// Convert U statistic to probability constants.
        /// </summary>
        /// <returns></returns>
        public static Probability GetPQFromU(double beta)
        {
            // NaN yields NaN for both p and q.
            if (double.IsNaN(beta))
                return new Probability {p=double.NaN, q = double.NaN};

            // The density at beta times the polynomial in a approximates the tail beyond |beta|.
            // At beta 0, a is 1, r is about 1.2533 and q comes out near 0.5.
            double pdfnorm = Math.Exp(-0.5 * beta * beta) / 2.506628274631; // sqrt(2 Pi)
            double a = 1.0 / (1.0 + 0.2316419 * Math.Abs(beta));
            double r = a * (0.31938153 + a * (-0.356563782 + a * (1.781477937 +
                       a * (-1.821255978 + a * 1.330274429))));
            Probability p;
            p = new Probability();
            // The tail is q for nonnegative beta; for negative beta, symmetry makes it p.
            if (beta >= 0.0)
            {
                p.q = pdfnorm * r;
                p.p = 1.0 - p.q;
            }
            else
            {
                p.p = pdfnorm * r;
                p.q = 1.0 - p.p;
            }
            return p;

        }

        /// <summary>
        /// Transform probability to U-distribution
        /// </summary>
        /// <param name="p">p</param>
        /// <returns>U value</returns>
        public static double GetUFromP(double p)
        {
            return GetUFromQ(1 - p);
        }

        /// <summary>
        /// Transform probability to U-distribution
        /// </summary>
        /// <param name="q">q</param>
        /// <returns>U value</returns>
        public static double GetUFromQ(double q)
        {
            if (double.IsNaN(q))
                return double.NaN;
            
            // Double.Epsilon is the smallest positive double, so this shortcut matches only q of
            // exactly 0.5.
            double precision = Double.Epsilon;

            if (Math.Abs(q - 0.5) < precision)
            {
                return 0.0;
            }

            double w;
            // The search works on the smaller tail w so that u is nonnegative; the sign is flipped
            // back for q above 0.5.
            if (q > 0.5)
            {
                w = 1.0 - q;
            }
            else
            {
                w = q;
            }
            // The floor keeps the logarithm below finite when q is 0 or 1; w of 1e-300 gives a
            // starting u of about 37.1.
            w = Math.Max(w, 1.0e-300);
            double u;
            if (w < 0.150E0)
                u = Math.Sqrt(-2.0E0 * Math.Log(5d * w));
            else
                u = 1.464795 - 2.92959 * w;

            double du = 0.1;
            int index = 0;
            double p2 = 0.0;
            double q2 = 0.0;
            double p1 = 0.0;
            double q1 = 0.0;


            // q falls as u grows, so q above w means u is too small. The search then steps up by
            // 0.1 (index 1), otherwise down (index 2), until q crosses w.
            Probability probBounding = GetPQFromU(u);
            if (probBounding.q > w)
            {
                index = 1;
                p2 = u;
                q2 = probBounding.q;
                u = u + du;
            }
            else
            {
                index = 2;
                p1 = u;
                q1 = probBounding.q;
                u = u - du;
            }
            bool upperBoundFound = true;
            // On exit, p2 and q2 hold the point with q above w, and p1 and q1 hold the point with
            // q at or below w.
            while (upperBoundFound)
            {
                probBounding = GetPQFromU((u));
                if (probBounding.q > w)
                {
                    p2 = u;
                    q2 = probBounding.q;
                    if (index == 2)
                        upperBoundFound = false;
                    else
                        u = u + du;
                }
                else
                {
                    p1 = u;
                    q1 = probBounding.q;
                    if (index == 1)
                        upperBoundFound = false;
                    else
                        u = u - du;
                }
            }

            for (int i = 1; i <= 50; i++)
            {
                if (probBounding.q == w)
                {
                    if (q > 0.5)
                    {
                        u = -u;
                    }

                    return u;
                }

                // From iteration 26 on, the tolerance on the bracket's q width grows tenfold per
                // iteration, capped at 1e-8.
                if (i > 25) precision = Math.Min(10.0 * precision, 1.0E-8);
                if (Math.Abs(q2 - q1) < precision)
                {
                    if (q > 0.5)
                    {
                        u = -u;
                    }

                    return u;
                }

                // Linear interpolation in q between the bracket ends. The new point replaces the
                // end on its side, so the bracket keeps enclosing w.
                u = p2 + ((q2 - w) / (q2 - q1)) * (p1 - p2);
                probBounding = GetPQFromU(u);

                if (probBounding.q > w)
                {
                    p2 = u;
                    q2 = probBounding.q;
                }
                else
                {
                    p1 = u;
                    q1 = probBounding.q;
                }
            }

            // After 50 iterations without convergence, the last estimate is returned.
            if (q > 0.5)
            {
                u = -u;
            }

            return u;
        }
    }
}
