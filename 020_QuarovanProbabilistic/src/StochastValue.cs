using System;

namespace Quarovan.Probabilistic
{
    /// <summary>
    ///     A stochatic value.
    /// </summary>
    public class StochastValue : IComparable<StochastValue>
    {
        /// <summary>
        ///     Returns the value.
        /// </summary>
        public double X { get; }

        /// <summary>
        ///     Returns the probability density.
        /// </summary>
        public double Pdf { get; }

        /// <summary>
        ///     Returns the probability.
        /// </summary>
        public double Cdf { get; }

        /// <summary>
        ///     Creates an instance.
        /// </summary>
        /// <param name="x">The X value.</param>
        /// <param name="pdf">The probability density.</param>
        /// <param name="cdf">The cumulative density function.</param>
        public StochastValue(double x, double pdf, double cdf)
        {
            X = x;
            Pdf = pdf;
            Cdf = cdf;
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return string.Format("{0:g3}, {1:g3}, {2:g3}", X, Pdf, Cdf);
        }

        /// <inheritdoc />
        public int CompareTo(StochastValue other)
        {
            // Ordering uses X only, so sorted lists are in value order. A null other throws.
            return X.CompareTo(other.X);
        }
    }
}
