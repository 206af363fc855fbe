/*
 * Computes a Pareto distribution whose support starts at Scale, with Shape as the tail exponent:
 * the CDF is 1 - (Scale/x)^Shape and its inverse is Scale / (1 - p)^(1/Shape).
 */
using Quarovan.Standard.Attributes;
using System;

namespace Quarovan.Probabilistic.Distributions
{
    [XmlOldName("Quarovan.Probabilistic.ParetoDistribution")]
    public class ParetoDistribution : Distribution
    {
        public override double GetInverseCDF(double p, IStochastProperties stochast)
        {
            if (p == 0)
            {
                return stochast.Scale;
            }

            // Example: Scale 2, Shape 1 and p = 0.5 give a = 0.5 and x = 4, and GetCDF(4) returns
            // 1 - 0.5 = 0.5 back.
            var a = Math.Pow(1 - p, 1 / stochast.Shape);

            return stochast.Scale / a;
        }

        public override double GetCDF(double x, IStochastProperties stochast)
        {
            // Everything at or below Scale has zero probability and zero density.
            if (x <= stochast.Scale)
            {
                return 0;
            }

            return 1 - Math.Pow(stochast.Scale / x, stochast.Shape);
        }

        public override double GetPDF(double x, IStochastProperties stochast)
        {
            if (x <= stochast.Scale)
            {
                return 0;
            }

            var a = stochast.Shape * Math.Pow(stochast.Scale, stochast.Shape);

            return a / Math.Pow(x, stochast.Shape + 1);
        }

        public override bool IsValid(IStochastProperties stochast)
        {
            return stochast.Shape > 0;
        }

        /// <summary>
        /// The only special point is the start of the support, with density and probability 0.
        /// </summary>
        public override StochastValue[] GetSpecialPoints(IStochastProperties stochast)
        {
            return new[]
            {
                new StochastValue(stochast.Scale, 0, 0)
            };
        }

        public override bool IsVisible(string property)
        {
            if (property == "Scale" || property == "Shape")
            {
                return true;
            }

            return false;
        }
    }
}
