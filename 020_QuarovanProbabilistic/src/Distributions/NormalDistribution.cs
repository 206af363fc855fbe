/*
 * Maps u to x linearly for a normal stochast, x = Mean + u·Deviation, with the inverse mapping and
 * the Gaussian density written out directly. Zero Deviation makes the stochast non-varying, and a
 * negative Deviation makes it invalid.
 */
using System;
using Quarovan.Standard.Attributes;

namespace Quarovan.Probabilistic.Distributions
{
    /// <summary>
    ///     This class represents a normal distribution.
    ///     http://en.wikipedia.org/wiki/Normal_distribution
    /// </summary>
    [XmlOldName("Quarovan.Probabilistic.NormalDistribution")]
    public class NormalDistribution : Distribution
    {
        /// <inheritdoc/>
        public override double GetXFromU(double u, IStochastProperties stochast)
        {
            // Mean 5, Deviation 2 and u = 1.5 give 8.
            return stochast.Mean + u * stochast.Deviation;
        }

        /// <inheritdoc/>
        public override double GetUFromX(double x, IStochastProperties stochast)
        {
            return (x - stochast.Mean) / stochast.Deviation;
        }

        /// <inheritdoc/>
        public override void SetXAtU(double x, double u, Stochast stochast)
        {
            // For the Relative deviation type the base bisection searches Mean numerically; for
            // other types Mean is solved directly.
            if (stochast.DeviationType == StochastDeviationType.Relative)
            {
                base.SetXAtU(x, u, stochast);
            }
            else
            {
                // x = 8, u = 1.5 and Deviation 2 give Mean 5.
                stochast.Mean = x - u * stochast.Deviation;
            }
        }

        /// <inheritdoc/>
        public override double GetPDF(double x, IStochastProperties stochast)
        {
            // At x = Mean with Deviation 1 this is 1/sqrt(2π) ≈ 0.399.
            var factor1 = 1 / (stochast.Deviation * Math.Sqrt(2 * Math.PI));
            var factor2 = -(x - stochast.Mean) * (x - stochast.Mean) / (2 * stochast.Deviation * stochast.Deviation);
            return factor1 * Math.Exp(factor2);
        }

        /// <inheritdoc/>
        public override bool IsValid(IStochastProperties stochast)
        {
            return stochast.Deviation >= 0;
        }

        /// <inheritdoc/>
        public override bool IsVarying(IStochastProperties stochast)
        {
            return stochast.Deviation != 0;
        }

        /// <inheritdoc/>
        public override bool IsVisible(string property)
        {
            switch (property)
            {
                case nameof(IStochastProperties.Mean):
                case nameof(IStochastProperties.Deviation):
                    return true;
            }

            return false;
        }
    }
}
