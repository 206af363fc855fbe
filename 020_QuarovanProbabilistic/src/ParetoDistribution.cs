/*
 * Implements a Pareto distribution whose support starts at Scale, with tail exponent Shape, all in
 * closed form. Values at or below Scale have zero density and zero probability.
 */
using System;

namespace Quarovan.Probabilistic
{
    public class ParetoDistribution : Distribution
    {
        public override double GetInverseCDF(double p, IStochastProperties stochast)
        {
            // p = 0 maps to the lower end of the support, Scale, without evaluating the power.
            if (p == 0)
            {
                return stochast.Scale;
            }

            // cdf here holds the survival probability 1 - p, and x = Scale/(1 - p)^(1/Shape). With
            // Scale 1, Shape 2 and p = 0.75 that is 1/0.5 = 2, and GetCDF(2) = 1 - 0.25 = 0.75.
            var cdf = 1 - p;
            var v = Math.Pow(cdf, 1.0 / stochast.Shape);

            var x = stochast.Scale / v;
            return x;
        }

        public override double GetCDF(double x, IStochastProperties stochast)
        {
            if (x <= stochast.Scale)
            {
                return 0;
            }
            return 1.0 - Math.Pow(stochast.Scale / x, stochast.Shape);
        }

        public override double GetPDF(double x, IStochastProperties stochast)
        {
            if (x <= stochast.Scale)
            {
                return 0;
            }

            return stochast.Shape * Math.Pow(stochast.Scale, stochast.Shape) / Math.Pow(x, stochast.Shape + 1.0);
        }

        public override bool IsValid(IStochastProperties stochast)
        {
            return stochast.Shape > 0.0;
        }

        public override StochastValue[] GetSpecialPoints(IStochastProperties stochast)
        {
            return new StochastValue[1] { new StochastValue(stochast.Scale, 0.0, 0.0) };
        }

        public override bool IsVisible(string property)
        {
            switch (property)
            {
                case "Scale":
                case "Shape":
                    return true;
                default:
                    return false;
            }
        }
    }
}
