/*
 * Models a constant value: every u maps to Mean, every x maps to u = 0, and the density is 1 only
 * at exactly Mean. Setting x at any u, or fitting to samples, only overwrites Mean, and IsVarying
 * reports false.
 */
using Quarovan.Standard.Attributes;

namespace Quarovan.Probabilistic.Distributions
{
    /// <summary>
    /// The distribution represent a deterministic constant value and negligible variation.
    /// </summary>
    [XmlOldName("Quarovan.Probabilistic.DeterministicDistribution")]
    public class DeterministicDistribution : Distribution
    {
        /// <inheritdoc/>
        public override double GetXFromU(double u, IStochastProperties stochast)
        {
            return stochast.Mean;
        }

        /// <inheritdoc/>
        public override double GetUFromX(double x, IStochastProperties stochast)
        {
            return 0;
        }
        
        /// <inheritdoc/>
        public override void SetXAtU(double x, double u, Stochast stochast)
        {
            stochast.Mean = x;
        }

        /// <inheritdoc/>
        public override double GetPDF(double x, IStochastProperties stochast)
        {
            // Exact floating-point comparison, so a value that differs from Mean by any rounding
            // gets density 0.
            return x == stochast.Mean ? 1 : 0;
        }

        /// <inheritdoc/>
        public override bool IsVarying(IStochastProperties stochast)
        {
            return false;
        }

        /// <inheritdoc/>
        public override void Fit(Stochast stochast, double[] x)
        {
            var mean = 0.0;
            for (var i = 0; i < x.Length; i++)
            {
                mean += x[i];
            }

            // Fit uses the plain average, so {2, 4, 9} gives Mean 5; an empty array gives 0.0 / 0,
            // which is NaN.
            stochast.Mean = mean / x.Length;
        }

        /// <inheritdoc/>
        public override bool IsVisible(string property)
        {
            switch (property)
            {
                case nameof(IStochastProperties.Mean):
                    return true;
            }

            return false;
        }
    }
}
