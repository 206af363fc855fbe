using Quarovan.Standard.Language;
using Quarovan.Standard.Units;

namespace Quarovan.Probabilistic
{
    /// <summary>
    /// This class allows you to transform a design value for a specific stochast into a partial
    /// design factor and vice versa.
    /// </summary>
    /// <remarks>
    /// <para>A design factor is defined as Xk = dX * Xd. The partial design factor defined in 
    /// the LRFD format is defined as Xd = a(Xk)^-1, where a = exp(alpha*Vx*Beta).</para>
    /// <para>This getter and setter make it easy to transform the design value (Xd) into the 
    /// LRFD partial safety factor format and vice versa.</para>
    /// </remarks>
    public class PartialDesignFactorTransformer
    {
        /// <summary>
        /// Gets a design value based on a partial design factor for a certain <paramref name="stochast"/>.
        /// </summary>
        /// <param name="stochast"><see cref="Stochast"/> to get design the value from.</param>
        /// <returns>A design value based on the a partial design factor.</returns>
        public virtual double GetDesignValue(Stochast stochast)
        {
            // Value at the 0.05 quantile, divided by the factor; with the base factor 1 this is
            // the plain quantile.
            return stochast.GetXFromP(GetPartialDesignFactor(stochast)) / GetFactor(stochast);
        }

        /// <summary>
        /// Sets a <paramref name="value"/> of a partial design factor for a certain <paramref name="stochast"/>.
        /// </summary>
        /// <param name="stochast"><see cref="Stochast"/> to set the value in.</param>
        /// <param name="value">The design value of the stochast.</param>
        public virtual void SetDesignValue(Stochast stochast, double value)
        {
            // Only the local parameter changes; the stochast is not modified.
            value *= GetFactor(stochast);
        }

        /// <summary>
        /// Gets a partial design factor for a certain <paramref name="stochast"/>.
        /// </summary>
        /// <param name="stochast"><see cref="Stochast"/> to get partial design factor from.</param>
        /// <returns><see cref="double"/> with the partial design factor.</returns>
        protected virtual double GetPartialDesignFactor(Stochast stochast)
        {
            // Fixed 0.05 probability for the characteristic value; derived classes can override
            // it.
            return 0.05;
        }

        /// <summary>
        /// Gets a conservative factor based on the <paramref name="stochast"/>.
        /// </summary>
        /// <param name="stochast"><see cref="Stochast"/> to get factor from.</param>
        /// <returns><see cref="double"/> containing a certain factor value.</returns>
        /// <remarks>
        /// <para>This method can be overridden in derived classes to 
        /// get the design values for the stochasts in LRFD format.</para>
        /// </remarks>
        protected virtual double GetFactor(Stochast stochast)
        {
            // A factor of 1 leaves the design value equal to the quantile.
            return 1;
        }
    }
}
