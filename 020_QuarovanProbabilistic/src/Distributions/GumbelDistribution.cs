using System;
using Quarovan.Standard.Attributes;

namespace Quarovan.Probabilistic.Distributions
{
    /// <summary>
    ///     This class represents a Gumbel (right) distribution.
    ///     http://en.wikipedia.org/wiki/Gumbel_distribution
    /// </summary>
    [XmlOldName("Quarovan.Probabilistic.GumbelDistribution")]
    public class GumbelDistribution : Distribution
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
            // Returns Shift for p = 0, the bound used for display, because Log(0) is undefined.
            if (p == 0)
            {
                return stochast.Shift;
            }

            // This is the inverse of exp(-exp(-(x - Shift) / Scale)). For p = e^-1, x equals
            // Shift.
            return -Math.Log(-Math.Log(p)) * stochast.Scale + stochast.Shift;
        }

        /// <inheritdoc/>
        public override double GetCDF(double x, IStochastProperties stochast)
        {
            x -= stochast.Shift;
            return Math.Exp(-Math.Exp(-x / stochast.Scale));
        }

        /// <inheritdoc/>
        public override double GetPDF(double x, IStochastProperties stochast)
        {
            x = (x - stochast.Shift) / stochast.Scale;
            return 1.0 / stochast.Scale * Math.Exp(-(x + Math.Exp(-x)));
        }

        /// <inheritdoc/>
        public override void SetXAtU(double x, double u, Stochast stochast)
        {
            var currentXAtU = GetXFromU(u, stochast);
            var shift = x - currentXAtU;
            // Translates the distribution by the gap, and Scale is kept.
            stochast.Shift += shift;
        }

        /// <inheritdoc/>
        public override bool IsValid(IStochastProperties stochast)
        {
            return stochast.Scale > 0;
        }

        /// <inheritdoc/>
        public override StochastValue[] GetSpecialPoints(IStochastProperties stochast)
        {
            var point1 = new StochastValue(stochast.Shift, GetPDF(stochast.Shift, stochast), GetCDF(stochast.Shift, stochast));
            return new[]
            {
                point1
            };
        }

        /// <inheritdoc/>
        public override bool IsVisible(string property)
        {
            switch (property)
            {
                case nameof(IStochastProperties.Scale):
                case nameof(IStochastProperties.Shift):
                    return true;
            }

            return false;
        }
    }
}
