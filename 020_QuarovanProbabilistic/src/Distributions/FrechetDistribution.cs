using System;
using Quarovan.Standard.Attributes;

namespace Quarovan.Probabilistic.Distributions
{
    /// <summary>
    ///     This class represents a Inverse Weibull distribution.
    ///     http://en.wikipedia.org/wiki/inverse_weibull_distribution
    /// </summary>
    [XmlOldName("Quarovan.Probabilistic.FrechetDistribution")]
    public class FrechetDistribution : Distribution
    {
        /// <summary>
        /// Gets the inverse of the cumulative density for the given distribution <paramref name="stochast"/>
        /// for a given value <paramref name="p"/>.
        /// </summary>
        /// <param name="p">The value for which to calculate the inverse value.</param>
        /// <param name="stochast">The stochast to get the value from.</param>
        /// <returns>The inverse cumulative value regarding the given value.</returns>
        public override double GetInverseCDF(double p, IStochastProperties stochast)
        {
            // p = 0 returns the mean, which avoids Log(0) and a power of infinity.
            if (p == 0)
            {
                return stochast.Mean;
            }

            // This is the closed-form inverse of exp(-z^-Shape) with z = (x - Shift) / Scale.
            return Math.Pow(-Math.Log(p), -1 / stochast.Shape) * stochast.Scale + stochast.Shift;
        }

        /// <inheritdoc/>
        public override double GetCDF(double x, IStochastProperties stochast)
        {
            var value = (x - stochast.Shift) / stochast.Scale;
            // The distribution has no mass at or below Shift. This also keeps the negative power
            // off 0 and off negative bases.
            if (value <= 0)
            {
                return 0;
            }

            return Math.Exp(-Math.Pow(value, -stochast.Shape));
        }

        /// <inheritdoc/>
        public override double GetPDF(double x, IStochastProperties stochast)
        {
            var value = (x - stochast.Shift) / stochast.Scale;
            if (value <= 0)
            {
                return 0;
            }

            // The PDF reuses GetCDF as the factor exp(-z^-Shape).
            return (stochast.Shape / stochast.Scale) * Math.Pow(value, -1 - stochast.Shape) *
                   GetCDF(x, stochast);
        }

        /// <inheritdoc/>
        public override StochastValue[] GetSpecialPoints(IStochastProperties stochast)
        {
            var point1 = new StochastValue(stochast.Shift, 0, 0);
            return new[]
            {
                point1
            };
        }

        /// <inheritdoc/>
        public override bool IsValid(IStochastProperties stochast)
        {
            return stochast.Shape > 0 && stochast.Scale > 0;
        }

        /// <inheritdoc/>
        public override bool IsVisible(string property)
        {
            switch (property)
            {
                case nameof(IStochastProperties.Shape):
                case nameof(IStochastProperties.Scale):
                case nameof(IStochastProperties.Shift):
                    return true;
            }

            return false;
        }

        /// <inheritdoc/>
        public override double GetMaxUForDisplay(Stochast stochast)
        {
            // The upper tail is heavy, so the display stops at u = 2 to keep extreme values out of
            // the plot.
            return 2.0;
        }

        /// <inheritdoc/>
        public override double GetMinUForDisplay(Stochast stochast)
        {
            return -5;
        }
    }
}
