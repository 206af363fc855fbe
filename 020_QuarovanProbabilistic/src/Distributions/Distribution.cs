using System;
using Quarovan.Mathematics;
using Quarovan.Probabilistic.Calculation;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Probabilistic.Distributions
{
    /// <summary>
    /// Base class for all distribution types.
    /// </summary>
    [XmlOldName("Quarovan.Probabilistic.Distribution")]
    public class Distribution
    {
        /// <summary>
        /// Returns true if the property is a derived property.
        /// </summary>
        /// <param name="property">The property name.</param>
        /// <returns>True if the property is derived.</returns>
        public virtual bool IsDerivedProperty(string property)
        {
            return false;
        }

        /// <summary>
        /// Returns the value of the derived property for this stochast.
        /// </summary>
        /// <param name="stochast">The stochast properties.</param>
        /// <param name="property">The particular property.</param>
        /// <returns>The value.</returns>
        public virtual double GetDerivedValue(IStochastProperties stochast, string property)
        {
            throw new NotSupportedException($"Get derived property {property}");
        }

        /// <summary>
        /// Set the value of the derived property for this stochast.
        /// </summary>
        /// <param name="stochast">The stochast the property belongs to.</param>
        /// <param name="property">The property name of the stochast.</param>
        /// <param name="value">The value of the derived property.</param>
        public virtual void SetDerivedValue(IStochastProperties stochast, string property, double value)
        {
            throw new NotSupportedException($"Set derived property {property}");
        }

        /// <summary>
        /// For this distribution, the value for the relevant point on the probability
        /// distribution for the given reliability index.
        /// </summary>
        /// <param name="u">
        /// The reliability index. positive reliability index corresponds with
        /// return values on the upper side of the probability density distribution,
        /// negative reliability index corresponds with
        /// return values on the lower side of the probability density distribution,
        /// 0 corresponds with the mean.
        /// </param>
        /// <param name="stochast">The stochast properties.</param>
        /// <returns>The x-value for the given reliability index <paramref name="u"/>.</returns>
        public virtual double GetXFromU(double u, IStochastProperties stochast)
        {
            // Default path: u is turned into a non-exceedance probability p and then inverted
            // through the CDF. Subclasses override this or GetInverseCDF, because one must not
            // call the other forever.
            var p = Reliability.GetPQFromU(u).p;
            return GetInverseCDF(p, stochast);
        }

        /// <summary>
        /// Gets the reliability index for the given value.
        /// </summary>
        /// <param name="x">The known value for the given distribution <paramref name="stochast"/>.</param>
        /// <param name="stochast">The stochast to get the reliability index from.</param>
        /// <returns>The reliability index.</returns>
        public virtual double GetUFromX(double x, IStochastProperties stochast)
        {
            return Reliability.GetUFromP(GetCDF(x, stochast));
        }

        /// <summary>
        /// Sets the value for <paramref name="x"/> for the given distribution <paramref name="stochast"/>
        /// such that the returned value <paramref name="u"/> is within margins.
        /// </summary>
        /// <param name="x">The known value from which the returned u is calculated.</param>
        /// <param name="u">The known value for which the returned x is close.</param>
        /// <param name="stochast">The stochast to get the value from.</param>
        public virtual void SetXAtU(double x, double u, Stochast stochast)
        {
            // The tolerance scales with |x|, capped at 1e-5. For x = 3 it is 3e-6, and for x = 0
            // it is 0.
            var margin = Math.Min(0.00001, Math.Abs(x / 1e6));
            var stochastRunner = new DistributionWithStochast(stochast, this, u);

            var bisection = new BisectionCalculation();
            // Events are suppressed because the runner writes the mean on every bisection step.
            // Only the final mean is kept.
            DataEventPublisher.InvokeWithoutPublishingEvents(() =>
            {
                var value = bisection.CalculateValue(x, stochast.Mean, x, margin, stochastRunner.GetX);
                stochast.Mean = value;
            });
        }

        /// <summary>
        /// Gets the probability density for the given distribution <paramref name="stochast"/>
        /// for a given value.
        /// </summary>
        /// <param name="x">The known value.</param>
        /// <param name="stochast">The stochast to get the pdf from.</param>
        /// <returns>The value of the probability density.</returns>
        public virtual double GetPDF(double x, IStochastProperties stochast)
        {
            throw new NotSupportedException("Unknown distribution type: " + GetType().Name);
        }

        /// <summary>
        /// Gets the cumulative density for the given distribution <paramref name="stochast"/>
        /// for a given value.
        /// </summary>
        /// <param name="x">The known value.</param>
        /// <param name="stochast">The stochast to get the cdf from.</param>
        /// <returns>The value of the cumulative density.</returns>
        public virtual double GetCDF(double x, IStochastProperties stochast)
        {
            // Default CDF goes through u. Subclasses must override GetUFromX or GetCDF, or the two
            // calls recurse into each other.
            var u = GetUFromX(x, stochast);
            return Reliability.GetPQFromU(u).p;
        }

        /// <summary>
        /// Gets the inverse of the cumulative density for the given distribution <paramref name="stochast"/>
        /// for a given value <paramref name="x"/>.
        /// </summary>
        /// <param name="x">The value for which to calculate the inverse value.</param>
        /// <param name="stochast">The stochast to get the value from.</param>
        /// <returns>The inverse cumulative value regarding the given value.</returns>
        public virtual double GetInverseCDF(double x, IStochastProperties stochast)
        {
            // Here x is a probability, not a value.
            var u = Reliability.GetUFromP(x);
            return GetXFromU(u, stochast);
        }

        /// <summary>
        /// Returns whether the stochast is valid.
        /// </summary>
        /// <param name="stochast">The stochast to get the validity from.</param>
        public virtual bool IsValid(IStochastProperties stochast)
        {
            return true;
        }

        /// <summary>
        /// Returns the special points of this stochast.
        /// </summary>
        /// <param name="stochast">The stochast to get the snecial points from.</param>
        public virtual StochastValue[] GetSpecialPoints(IStochastProperties stochast)
        {
            return new StochastValue[0];
        }

        /// <summary>
        /// Returns whether the distribution supports all u values.
        /// </summary>
        public virtual bool SupportsAllUValues()
        {
            return true;
        }

        /// <summary>
        /// Returns the visibility for a given value.
        /// </summary>
        /// <param name="property">The property in question.</param>
        public virtual bool IsVisible(string property)
        {
            return false;
        }

        /// <summary>
        /// Returns the enabled state of the property.
        /// </summary>
        /// <param name="property">The property in question.</param>
        public virtual bool IsEnabled(string property)
        {
            return IsVisible(property);
        }

        /// <summary>
        /// Sets the distribution dirty, that is, it can not be assumed to contain valid data.
        /// </summary>
        public virtual void SetDirty() {}

        /// <summary>
        /// Fits the stochast by known x values.
        /// </summary>
        /// <param name="stochast">The distribution to fit.</param>
        /// <param name="x">The known x values.</param>
        public virtual void Fit(Stochast stochast, double[] x)
        {
            throw new NotSupportedException("Unknown distribution type: " + GetType().Name);
        }

        /// <summary>
        ///     Fits the stochast by known x values.
        /// </summary>
        /// <param name="stochast">The distribution to fit.</param>
        /// <param name="samples">The known x values.</param>
        public virtual void Fit(Stochast stochast, SortedWeightedSamples samples)
        {
            throw new NotSupportedException("Unknown distribution type: " + GetType().Name);
        }

        /// <summary>
        /// Sets whether this distribution is varying.
        /// </summary>
        /// <param name="stochast">The distribution to check.</param>
        public virtual bool IsVarying(IStochastProperties stochast)
        {
            return true;
        }

        /// <summary>
        /// Gets the maximal U for displaying the distribution.
        /// </summary>
        /// <param name="stochast">The stochast to get the maximal value from.</param>
        public virtual double GetMaxUForDisplay(Stochast stochast)
        {
            return 5;
        }

        /// <summary>
        ///     Gets the minimum U for displaying the distribution.
        /// </summary>
        /// <param name="stochast">The distribution to get the minimum value from.</param>
        public virtual double GetMinUForDisplay(Stochast stochast)
        {
            return -5;
        }

        /// <summary>
        /// Gets the inverse probability by iteraion.
        /// </summary>
        /// <param name="cdf">The cumulative density function.</param>
        /// <param name="stochast">The stochast to get the inverse value from.</param>
        protected double GetInverseCDFByIteration(double cdf, IStochastProperties stochast)
        {
            // The tolerance shrinks near either end, at most 1e-5. For cdf = 0.999 it is 1e-6.
            var margin = Math.Min(Math.Abs(1 - cdf) / 1000, Math.Abs(cdf) / 1000);
            margin = Math.Min(0.00001, margin);
            var stochastRunner = new DistributionWithStochast(stochast, this, 0);

            var bisection = new BisectionCalculation();
            // The search starts in the bracket 0 to 1, which matches the unit interval of the
            // beta case.
            return bisection.CalculateValue(0, 1, cdf, margin, stochastRunner.GetCDF);
        }

        private class DistributionWithStochast
        {
            private readonly Distribution distribution;

            private readonly IStochastProperties stochast;

            private readonly double u;

            public DistributionWithStochast(IStochastProperties stochast, Distribution distribution, double u)
            {
                this.stochast = stochast;
                this.distribution = distribution;
                this.u = u;
            }

            public double GetCDF(double x)
            {
                return distribution.GetCDF(x, stochast);
            }

            /// <summary>
            /// Changes the mean of the shared stochast as a side effect, so that the bisection can
            /// read x at the fixed u for each trial mean.
            /// </summary>
            public double GetX(double x)
            {
                stochast.Mean = x;
                return distribution.GetXFromU(u, stochast);
            }
        }
    }
}
