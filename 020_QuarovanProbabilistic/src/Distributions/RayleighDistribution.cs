/*
 * Computes a Rayleigh distribution moved right by Shift and scaled by Scale. The density is
 * written as the derivative of the CDF: (x - Shift)/Scale² times the survival 1 - CDF.
 */
using Quarovan.Standard.Attributes;
using System;

namespace Quarovan.Probabilistic.Distributions
{
    [XmlOldName("Quarovan.Probabilistic.RayleighDistribution")]
    public class RayleighDistribution : Distribution
    {
        public override double GetPDF(double x, IStochastProperties stochast)
        {
            if (x < stochast.Shift)
            {
                return 0;
            }

            return (x - stochast.Shift) / (stochast.Scale * stochast.Scale) * (1 - GetCDF(x, stochast));
        }

        public override double GetCDF(double x, IStochastProperties stochast)
        {
            if (x < stochast.Shift)
            {
                return 0;
            }

            return 1 - Math.Exp(-(x - stochast.Shift) * (x - stochast.Shift) / (2 * stochast.Scale * stochast.Scale));
        }

        public override double GetInverseCDF(double p, IStochastProperties stochast)
        {
            // Example: Shift 0, Scale 1 and p = 1 - e^-0.5 (about 0.393) give sqrt(-2 ln e^-0.5) =
            // 1. For p in [0, 1) the square root is never negative, so results never fall below
            // Shift.
            return Math.Sqrt(-2 * stochast.Scale * stochast.Scale * Math.Log(1 - p)) + stochast.Shift;
        }

        public override bool IsValid(IStochastProperties stochast)
        {
            return stochast.Scale > 0;
        }

        /// <summary>
        /// The curve starts at Shift with zero density and zero probability.
        /// </summary>
        public override StochastValue[] GetSpecialPoints(IStochastProperties stochast)
        {
            return new[]
            {
                new StochastValue(stochast.Shift, 0, 0)
            };
        }

        public override bool IsVisible(string property)
        {
            if (property == "Shift" || property == "Scale")
            {
                return true;
            }

            return false;
        }
    }
}
