/*
 * Evaluates a Gamma distribution with Shape and Scale. The CDF is the lower incomplete gamma
 * function divided by Gamma(Shape), and the density uses the closed formula. The inverse CDF uses
 * the base class bisection over GetCDF. A non-positive Shape switches the methods to step-at-zero
 * fallbacks, and negative x has CDF and density 0.
 */
using System;
using Quarovan.Standard.Attributes;

namespace Quarovan.Probabilistic.Distributions
{
    /// <summary>
    ///     https://en.wikipedia.org/wiki/Gamma_distribution
    /// </summary>
    [XmlOldName("Quarovan.Probabilistic.GammaDistribution")]
    public class GammaDistribution : Distribution
    {
        /// <inheritdoc/>
        public override double GetInverseCDF(double p, IStochastProperties stochast)
        {
            // An invalid Shape yields 0 instead of throwing.
            if (stochast.Shape <= 0)
            {
                return 0;
            }

            // There is no closed-form inverse. The iteration starts in the bracket 0 to 1.
            return GetInverseCDFByIteration(p, stochast);
        }

        /// <inheritdoc/>
        public override double GetCDF(double x, IStochastProperties stochast)
        {
            if (stochast.Shape <= 0)
            {
                return x > 0 ? 1 : 0;
            }

            if (x < 0)
            {
                return 0;
            }

            var gammaLowerIncomplete =
                MathNet.Numerics.SpecialFunctions.GammaLowerIncomplete(stochast.Shape, x / stochast.Scale);
            var gamma =
                MathNet.Numerics.SpecialFunctions.Gamma(stochast.Shape);

            // Shape 1 with Scale 2 reduces to an exponential: x = 2 gives γ(1, 1)/Γ(1) = 1 −
            // e^(−1) ≈ 0.632.
            return gammaLowerIncomplete / gamma;
        }

        /// <inheritdoc/>
        public override double GetPDF(double x, IStochastProperties stochast)
        {
            if (stochast.Shape <= 0)
            {
                return x == 0 ? 1 : 0;
            }

            if (x < 0)
            {
                return 0;
            }

            // For Shape 1 and Scale 2 at x = 0 this is 1·1/(2·1) = 0.5.
            return Math.Pow(x, (stochast.Shape - 1)) *
                   Math.Exp(-(x) / stochast.Scale) /
                   (Math.Pow(stochast.Scale, stochast.Shape) * MathNet.Numerics.SpecialFunctions.Gamma(stochast.Shape));
        }

        /// <inheritdoc/>
        public override bool IsVisible(string property)
        {
            switch (property)
            {
                case nameof(IStochastProperties.Scale):
                case nameof(IStochastProperties.Shape):
                    return true;
            }

            return false;
        }
    }
}
