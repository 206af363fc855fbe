/*
 * Maps between u and x for a shifted exponential with parameters Rate and Shift, in closed form in
 * both directions through the exceedance probability q. SetXAtU moves only Shift so that the point
 * at u lands on x, leaving Rate unchanged. IsValid requires a positive Rate.
 */
using System;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;

namespace Quarovan.Probabilistic.Distributions
{
    /// <summary>
    ///     https://en.wikipedia.org/wiki/Exponential_distribution
    /// </summary>
    [XmlOldName("Quarovan.Probabilistic.ExponentialDistribution")]
    public class ExponentialDistribution : Distribution
    {
        /// <inheritdoc/>
        public override double GetXFromU(double u, IStochastProperties stochast)
        {
            var reliability = Reliability.GetPQFromU(u);
            // Inverse of q = exp(−Rate·(x − Shift)): with Rate 2, Shift 1 and u = 0 (q = 0.5), x =
            // 1 + 0.693/2 ≈ 1.347.
            return stochast.Shift - Math.Log(reliability.q) / stochast.Rate;
        }

        /// <inheritdoc/>
        public override double GetUFromX(double x, IStochastProperties stochast)
        {
            // Exp((Shift - x) * Rate) is the exceedance probability, consistent with the PDF,
            // which also multiplies by Rate.
            return Reliability.GetUFromQ(Math.Exp((stochast.Shift - x) * stochast.Rate));
        }

        /// <inheritdoc/>
        public override double GetPDF(double x, IStochastProperties stochast)
        {
            if (x < stochast.Shift)
            {
                // The support starts at Shift, so there is no density below it.
                return 0;
            }

            return stochast.Rate * Math.Exp(-stochast.Rate * (x - stochast.Shift));
        }

        /// <inheritdoc/>
        public override void SetXAtU(double x, double u, Stochast stochast)
        {
            var currentXAtU = GetXFromU(u, stochast);
            var shift = x - currentXAtU;
            // A shift moves every quantile by the same amount, so one step is exact: if x at u is
            // 1.35 and the target is 2, Shift grows by 0.65.
            stochast.Shift += shift;
        }

        /// <inheritdoc/>
        public override bool IsValid(IStochastProperties stochast)
        {
            return stochast.Rate > 0;
        }

        /// <inheritdoc/>
        public override StochastValue[] GetSpecialPoints(IStochastProperties stochast)
        {
            // The special point is the start of the support, and its Pdf slot holds Rate, which
            // equals the density at x = Shift.
            var point1 = new StochastValue(stochast.Shift, stochast.Rate, 0);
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
                case nameof(IStochastProperties.Shift):
                case nameof(IStochastProperties.Rate):
                    return true;
            }

            return false;
        }
    }
}
