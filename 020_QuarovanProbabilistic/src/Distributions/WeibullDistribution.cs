/*
 * Computes a two-parameter Weibull distribution on x > 0 with Scale and Shape. The density is
 * formed as Shape/Scale·(x/Scale)^(Shape-1) times the survival 1 - CDF.
 */
using Quarovan.Standard.Attributes;
using System;

namespace Quarovan.Probabilistic.Distributions
{
    [XmlOldName("Quarovan.Probabilistic.WeibullDistribution")]
    public class WeibullDistribution : Distribution
    {
        public override double GetInverseCDF(double p, IStochastProperties stochast)
        {
            // Example: p = 1 - e^-1 (about 0.632) gives (-ln e^-1)^(1/Shape) = 1, so x = Scale for
            // any Shape.
            return Math.Pow(-Math.Log(1 - p), 1 / stochast.Shape) * stochast.Scale;
        }

        public override double GetCDF(double x, IStochastProperties stochast)
        {
            // There is no shift parameter, so all mass lies above 0.
            if (x <= 0)
            {
                return 0;
            }

            return 1 - Math.Exp(-Math.Pow(x / stochast.Scale, stochast.Shape));
        }

        public override double GetPDF(double x, IStochastProperties stochast)
        {
            if (x <= 0)
            {
                return 0;
            }

            return stochast.Shape / stochast.Scale * Math.Pow(x / stochast.Scale, stochast.Shape - 1) *
                   (1 - GetCDF(x, stochast));
        }

        public override bool IsValid(IStochastProperties stochast)
        {
            return stochast.Shape > 0;
        }

        public override StochastValue[] GetSpecialPoints(IStochastProperties stochast)
        {
            // The support starts at 0, where density and probability are listed as 0.
            return new[]
            {
                new StochastValue(0, 0, 0),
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
