/*
 * Implements a Rayleigh distribution starting at Shift with spread Scale, in closed form. The
 * density is built from the tail probability, which it gets through GetCDF.
 */
using System;

namespace Quarovan.Probabilistic
{
    public class RayleighDistribution : Distribution
    {
        public override double GetPDF(double x, IStochastProperties stochast)
        {
            // Uses exp(-d²/(2*Scale²)) as 1 - CDF. Below Shift the density is zero,
            // because that lies outside the support.
            if (x < stochast.Shift) return 0.0;
            return ((x - stochast.Shift) / (stochast.Scale * stochast.Scale)) * (1.0 - GetCDF(x, stochast));
        }

        public override double GetCDF(double x, IStochastProperties stochast)
        {
            if (x < stochast.Shift) return 0.0;
            // For x at or above Shift this is 1 - exp(-d²/(2·Scale²)) with d = x - Shift.
            return 1.0 - Math.Exp(-(x - stochast.Shift) * (x - stochast.Shift) / (2.0 * stochast.Scale * stochast.Scale));
        }

        public override double GetInverseCDF(double p, IStochastProperties stochast)
        {
            // Inverse of GetCDF: Shift + Scale·sqrt(-2·ln(1 - p)). With Scale 1, Shift 0 and p = 1
            // - e^-2 this gives sqrt(4) = 2. p = 1 gives Math.Log(0), so the result is positive
            // infinity.
            return Math.Sqrt(-2.0 * stochast.Scale * stochast.Scale * Math.Log(1.0 - p)) + stochast.Shift;
        }

        public override bool IsValid(IStochastProperties stochast)
        {
            return stochast.Scale > 0.0;
        }

        public override StochastValue[] GetSpecialPoints(IStochastProperties stochast)
        {
            return new StochastValue[1] { new StochastValue(stochast.Shift, 0.0, 0.0) };
        }

        public override bool IsVisible(string property)
        {
            switch (property)
            {
                case "Shift":
                case "Scale":
                    return true;
                default:
                    return false;
            }
        }
    }
}
