/*
 * Evaluates a Beta distribution from the stochast's two shape parameters, Shape and ShapeB. The
 * CDF comes from the regularized incomplete beta function and the density from the closed formula.
 * The inverse CDF inverts GetCDF with the base class bisection. Each evaluation first checks that
 * both shapes are positive and returns a step-like fallback instead of throwing when they are not.
 */
using System;
using Quarovan.Standard.Attributes;

namespace Quarovan.Probabilistic.Distributions
{
    /// <summary>
    ///     This class represents a Beta distribution.
    ///     http://en.wikipedia.org/wiki/Beta_distribution
    /// </summary>
    [XmlOldName("Quarovan.Probabilistic.BetaDistribution")]
    public class BetaDistribution : Distribution
    {
        /// <inheritdoc/>
        public override double GetInverseCDF(double p, IStochastProperties stochast)
        {
            // Invalid shapes give 0 rather than throwing. Only positive shapes for both
            // parameters count as valid.
            if (!IsValidStochast(stochast))
            {
                return 0;
            }

            return GetInverseCDFByIteration(p, stochast);
        }

        /// <inheritdoc/>
        public override double GetCDF(double x, IStochastProperties stochast)
        {
            if (!IsValidStochast(stochast))
            {
                // With invalid shapes the CDF acts as a step at zero: x = 0.5 gives 1 and x = 0
                // gives 0.
                return x > 0 ? 1 : 0;
            }

            try
            {
                // BetaRegularized takes (a, b, x) with a = Shape and b = ShapeB; for Shape =
                // ShapeB = 1 it returns x itself, so x = 0.3 gives 0.3.
                return MathNet.Numerics.SpecialFunctions.BetaRegularized(stochast.Shape, stochast.ShapeB, x);
            }
            catch
            {
                // Any exception from the library call falls back to the same step at zero as an
                // invalid stochast.
                return x > 0 ? 1 : 0;
            }
        }

        /// <inheritdoc/>
        public override double GetPDF(double x, IStochastProperties stochast)
        {
            if (!IsValidStochast(stochast))
            {
                return x == 0 ? 1 : 0;
            }

            // Density x^(a−1)·(1−x)^(b−1)/B(a, b); for a = b = 2, B = 1/6, so x = 0.5 gives 0.25·6
            // = 1.5.
            return Math.Pow(x, stochast.Shape - 1) * Math.Pow(1 - x, stochast.ShapeB - 1) / MathNet.Numerics.SpecialFunctions.Beta(stochast.Shape, stochast.ShapeB);
        }

        /// <inheritdoc/>
        public override bool IsVisible(string property)
        {
            switch (property)
            {
                case nameof(IStochastProperties.Shape):
                case nameof(IStochastProperties.ShapeB):
                    return true;
            }

            return false;
        }

        private bool IsValidStochast(IStochastProperties stochast)
        {
            // Non-positive shapes are rejected. Any positive shapes are valid.
            if (stochast.Shape <= 0 || stochast.ShapeB <= 0)
            {
                return false;
            }

            return true;
        }
    }
}
