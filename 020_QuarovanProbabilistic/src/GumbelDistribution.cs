/*
 * Implements a Gumbel distribution located at Shift with spread Scale, in closed form in both
 * directions. Shift only translates the distribution, so SetXAtU moves it directly instead of
 * running the base class bisection on Mean.
 */
using System;

namespace Quarovan.Probabilistic
{
    public class GumbelDistribution : Distribution
    {
        public override double GetInverseCDF(double p, IStochastProperties stochast)
        {
            // Math.Log(0) would be infinite, so p = 0 is answered with Shift.
            if (p == 0)
            {
                return stochast.Shift;
            }

            // x = Shift - Scale·ln(-ln p); p = e^-1 gives t = 1, l = 0 and x = Shift, matching
            // GetCDF(Shift) = exp(-1).
            var t = -Math.Log(p); // reduced independent variable
            var l = -Math.Log(t); // reduced gumbul variable

            var x = l * stochast.Scale;
            x = (double)(x + stochast.Shift);

            return x;
        }

        public override double GetCDF(double x, IStochastProperties stochast)
        {
            x = x - stochast.Shift;
            return Math.Exp(-Math.Exp(-x / stochast.Scale));
        }

        public override double GetPDF(double x, IStochastProperties stochast)
        {
            x = ((double)x - stochast.Shift) / stochast.Scale;
            return 1.0 / stochast.Scale * Math.Exp(-(x + Math.Exp(-x)));
        }

        /// <summary>
        /// Translating Shift moves every quantile by the same amount. If GetXFromU(u) is 3 and x is
        /// 5, Shift grows by 2.
        /// </summary>
        public override void SetXAtU(double x, double u, Stochast stochast)
        {
            var uValue = GetXFromU(u, stochast);
            var delta = x - uValue;
            stochast.Shift += delta;
        }

        public override bool IsValid(IStochastProperties stochast)
        {
            return stochast.Scale > 0.0;
        }

        public override StochastValue[] GetSpecialPoints(IStochastProperties stochast)
        {
            return new StochastValue[1] { new StochastValue(stochast.Shift, GetPDF(stochast.Shift, stochast), GetCDF(stochast.Shift, stochast)) };
        }

        public override bool IsVisible(string property)
        {
            switch (property)
            {
                case "Scale":
                case "Shift":
                    return true;
                default:
                    return false;
            }
        }
    }
}
