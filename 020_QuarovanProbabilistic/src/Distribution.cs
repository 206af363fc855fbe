using System;

using Quarovan.Mathematics;
using Quarovan.Standard;
using Quarovan.Standard.EventPublisher;
using System.Linq;

namespace Quarovan.Probabilistic
{
    /// <summary>
    /// Base for all distribution types. GetXFromU/GetUFromX and GetCDF/GetInverseCDF are each
    /// defined through the other, so a subclass must override at least one of each pair or the
    /// calls recurse without end.
    /// </summary>
    public class Distribution
    {
        /// <summary>Whether the property is a derived property</summary>
        /// <param name="property"></param>
        /// <returns></returns>
        public virtual bool IsDerivedProperty(string property)
        {
            return false;
        }

        /// <summary>Get value of derived property</summary>
        /// <param name="stochast"></param>
        /// <param name="property"></param>
        /// <returns></returns>
        public virtual double GetDerivedValue(IStochastProperties stochast, string property)
        {
            throw new NotSupportedException(string.Format("Get derived property {0}", property));
        }

        /// <summary>Derived properties need to calculated and the other properties set to new values</summary>
        /// <param name="stochast"></param>
        /// <param name="property"></param>
        /// <param name="value"></param>
        public virtual void SetDerivedValue(IStochastProperties stochast, string property, double value)
        {
            throw new NotSupportedException(string.Format("Set derived property {0}", property));
        }

        /// <summary>Get the value of the stochast so that its probability in the normal space equals <paramref name="u">u</paramref></summary>
        /// <param name="u">Value in standard normal space</param>
        /// <param name="stochast">Stochast</param>
        /// <returns></returns>
        public virtual double GetXFromU(double u, IStochastProperties stochast)
        {
            // The p part of GetPQFromU is the non-exceedance probability of u, so u = 0 maps to
            // the median.
            var probability = Reliability.GetPQFromU(u).p;
            return GetInverseCDF(probability, stochast);
        }

        /// <summary>Get the probability in the normal space of the stochast value <paramref name="x">x</paramref></summary>
        /// <param name="x">Stochast value</param>
        /// <param name="stochast">Stochast</param>
        /// <returns></returns>
        public virtual double GetUFromX(double x, IStochastProperties stochast)
        {
            var cdf = GetCDF(x, stochast);
            return Reliability.GetUFromP(cdf);
        }

        /// <summary>Changes a stochastical property (e.g. <see cref="Stochast.Mean"/>) so that it passes through the point (<paramref name="x">x</paramref>, <paramref name="u">u</paramref>)</summary>
        /// <param name="x">Target stochastic value</param>
        /// <param name="u">Value in standard normal space</param>
        /// <param name="stochast">Stochast</param>
        public virtual void SetXAtU(double x, double u, Stochast stochast)
        {
            // Tolerance is relative to x but capped at 1e-5; for x = 2 it is 2e-6, and for x = 0
            // it is 0.
            var margin = Math.Min(0.00001, Math.Abs(x/1e6));
            
            // The runner writes each trial value into stochast.Mean, so the stochast is changed
            // while the bisection runs.
            var stochastRunner = new DistributionWithStochast(stochast, this, u);
            Quarovan.Mathematics.BisectionCalculation bisection = new Quarovan.Mathematics.BisectionCalculation();
            // Events are suppressed so the trial means set during bisection raise no change
            // notifications; only the final mean is kept.
            DataEventPublisher.InvokeWithoutPublishingEvents(() =>
            {
                // The search starts from the current mean and x, and looks for the mean whose x at
                // u equals x.
                var mean = bisection.CalculateValue(x, stochast.Mean, x, margin, stochastRunner.GetX);

                stochast.Mean = mean;
            }); 
        }

        /// <summary>
        /// Subclasses without a density formula throw here.
        /// </summary>
        public virtual double GetPDF(double x, IStochastProperties stochast)
        {
            throw new NotSupportedException("Unknown distribution type: " + GetType().Name);
        }

        /// <summary>
        /// Only valid when a subclass overrides GetUFromX or GetXFromU.
        /// </summary>
        public virtual double GetCDF(double x, IStochastProperties stochast)
        {
            var u = GetUFromX(x, stochast);
            return Reliability.GetPQFromU(u).p;
        }

        /// <summary>
        /// Here x is a probability, not a stochast value.
        /// </summary>
        public virtual double GetInverseCDF(double x, IStochastProperties stochast)
        {
            var u = Reliability.GetUFromP(x);
            return GetXFromU(u, stochast);
        }

        /// <summary>
        /// Returns whether the stochast is valid
        /// </summary>
        /// <param name="stochast"></param>
        /// <returns></returns>
        public virtual bool IsValid(IStochastProperties stochast)
        {
            return true;
        }

        /// <summary>
        /// Get special points of the stochast to graph. The distribution might have an obvious change point or something else to graph besides a scattered line.
        /// </summary>
        /// <param name="stochast"></param>
        /// <returns></returns>
        public virtual StochastValue[] GetSpecialPoints(IStochastProperties stochast)
        {
            return new StochastValue[] { };
        }

        /// <summary>
        /// Whether the distribution supports calculations at all u values in the plane
        /// </summary>
        /// <returns></returns>
        public virtual bool SupportsAllUValues()
        {
            return true;
        }

        /// <summary>
        /// Whether teh property is visible in the user interface
        /// </summary>
        /// <param name="property"></param>
        /// <returns></returns>
        public virtual bool IsVisible(string property)
        {
            return false;
        }

        /// <summary>Whether the property is enabled in the user interface</summary>
        /// <param name="property"></param>
        /// <returns></returns>
        public virtual bool IsEnabled(string property)
        {
            return IsVisible(property);
        }

        /// <summary>Mark the distribution as dirty to signal that some recalculation is necessary</summary>
        public virtual void SetDirty()
        {
        }

        /// <summary>
        /// Fit the <see cref="Stochast"/> to the samples
        /// </summary>
        /// <param name="stochast">Stochast to fit</param>
        /// <param name="x">Samples to fit to</param>
        public virtual void Fit(Stochast stochast, double[] x)
        {
            throw new NotSupportedException("Unknown distribution type: " + GetType().Name);
        }

        /// <summary>
        /// Fit the <see cref="Stochast"/> to the <see cref="SortedWeightedSamples"/>
        /// </summary>
        /// <param name="stochast">Stochast to fit</param>
        /// <param name="samples">Samples to fit to</param>
        public virtual void Fit(Stochast stochast, SortedWeightedSamples samples)
        {
            throw new NotSupportedException("Unknown distribution type: " + GetType().Name);
        }

        /// <summary>Returns whether the <paramref name="stochast"/> has variation</summary>
        /// <param name="stochast">Stochast to test</param>
        /// <returns></returns>
        public virtual bool IsVarying(IStochastProperties stochast)
        {
            return true;
        }

        /// <summary>
        /// Solves GetCDF(value) = cdf by bisection starting from 0 and 1.0. The margin is the
        /// smaller of one thousandth of the distance to 0 or 1 and 1e-5; for cdf = 0.999 it is
        /// 1e-6.
        /// </summary>
        protected double GetInverseCDFByIteration(double cdf, IStochastProperties stochast)
        {
            var m = Math.Min(Math.Abs(1.0 - cdf) / 1000, Math.Abs(cdf) / 1000.0);
            m = Math.Min(0.00001, m);

            var stochastRunner = new DistributionWithStochast(stochast, this, 0);
            Quarovan.Mathematics.BisectionCalculation bisection = new Quarovan.Mathematics.BisectionCalculation();
            double value = bisection.CalculateValue(0.0, 1.0, cdf, m , stochastRunner.GetCDF);
            return value;
        }

        /// <summary>
        /// Adapts a distribution and a stochast to the single-argument functions that the bisection
        /// calls.
        /// </summary>
        private class DistributionWithStochast
        {
            private Distribution distribution;
            private IStochastProperties stochast;
            private double u;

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
            /// Side effect: overwrites the stochast's Mean with the trial value before evaluating.
            /// </summary>
            public double GetX(double x)
            {
                stochast.Mean = x;
                return distribution.GetXFromU(u, stochast);
            }
        }

        /// <summary>
        /// Gets preferred maximum U value for display of scatter chart. 
        /// </summary>
        /// <returns></returns>
        public virtual double GetMaxUForDisplay(Stochast stochast)
        {
            return 5.0;
        }
        
        /// <summary>
        /// Gets preferred minimum U value for display of scatter chart. 
        /// </summary>
        public virtual double GetMinUForDisplay(Stochast stochast)
        {
            return -5.0;
        }
    }
}
