/*
 * Implements a two-parameter Weibull distribution on Scale and Shape, in closed form, with support
 * starting at zero. Values at or below zero get zero density and probability, and the special
 * point is the origin.
 */
using System;

namespace Quarovan.Probabilistic
{
    public class WeibullDistribution : Distribution
    {
        public override double GetInverseCDF(double p, IStochastProperties stochast)
        {
            // x = Scale·(-ln(1 - p))^(1/Shape). With Scale 2, Shape 1 and p = 1 - e^-1 this is 2·1
            // = 2, which GetCDF maps back to 1 - exp(-1). p = 1 gives Math.Log(0) and an infinite
            // x.
            var cdf = 1 - p;
            var t = Math.Log(cdf);

            var v = Math.Pow(-t, 1.0 / stochast.Shape);

            var x = v * stochast.Scale;
            return x;
        }

        public override double GetCDF(double x, IStochastProperties stochast)
        {
            if (x <= 0)
            {
                return 0;
            }
            return (1.0 - Math.Exp(-Math.Pow(x / stochast.Scale, stochast.Shape)));
        }

        public override double GetPDF(double x, IStochastProperties stochast)
        {
            if (x <= 0)
            {
                return 0;
            }
            return stochast.Shape / stochast.Scale * Math.Pow(x / stochast.Scale, stochast.Shape - 1.0) * (1 - GetCDF(x, stochast));
        }

        public override bool IsValid(IStochastProperties stochast)
        {
            return stochast.Shape > 0.0;
        }

        public override StochastValue[] GetSpecialPoints(IStochastProperties stochast)
        {
            return new StochastValue[1] { new StochastValue(0.0, 0.0, 0.0) };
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
