using System.Linq;
using Quarovan.Standard;
using Quarovan.Standard.Reflection;

namespace Quarovan.Probabilistic
{
    /// <summary>
    /// Transformer object to calculate the design value of a stochast.
    /// </summary>
    public abstract class StochastTransformer : ITransformer
    {
        /// <summary>
        /// Calculates the design value from a variation coefficient for a stochast. If there is no stochast found
        /// or no variation coefficient is defined, the mean value is returned.
        /// </summary>
        /// <param name="owner">The owner of the property that uses the stochast.</param>
        /// <param name="property">The property name that uses the stochast.</param>
        /// <param name="defaultValue">The default value to return if nothing is found in the owner.</param>
        /// <returns>The design value.</returns>
        public virtual double GetTransformedValue(object owner, string property, double defaultValue)
        {
            // The default value is returned unchanged when no stochast is linked or the
            // coefficient is NaN.
            var value = defaultValue;

            var stochast = GetStochast(owner, property);
            var variationCoefficient = GetVariationCoefficient(owner, property);
            if (stochast != null && !double.IsNaN(variationCoefficient))
            {
                // The coefficient is passed to GetXFromP as a probability, so the design value is
                // the quantile at that probability.
                value = stochast.GetXFromP(variationCoefficient);
            }

            return value;
        }

        /// <summary>
        /// Calculate the variation cofficient on basis of a new value.
        /// </summary>
        /// <param name="owner">The owner of the stochast.</param>
        /// <param name="property">The transformed property value.</param>
        /// <param name="transformedValue">The new value of the variation coefficient.</param>
        /// <returns>The original value of the variation coefficient.</returns>
        public virtual double SetTransformedValue(object owner, string property, double transformedValue)
        {
            double value = transformedValue;

            var stochast = GetStochast(owner, property);
            var variationCoefficient = GetVariationCoefficient(owner, property);

            // The same guards as for reading apply. Without a stochast or coefficient, the
            // transformed value itself is returned.
            if (stochast != null && !double.IsNaN(variationCoefficient))
            {
                // The stochast is moved so that its quantile at the coefficient equals
                // transformedValue, and the mean it gets as a result is returned.
                stochast.SetXAtP(transformedValue, variationCoefficient);
                value = stochast.Mean;
            }

            return value;
        }

        private Stochast GetStochast(object owner, string property)
        {
            if (owner == null || property == null)
            {
                return null;
            }

            // Every Stochast-typed property of the owner is scanned, and null values are skipped.
            var stochasts = PropertyInfoSupport.GetProperties(owner.GetType()).Where(p => typeof(Stochast).IsAssignableFrom(p.PropertyType))
                 .Select(sp => sp.GetValue(owner, null) as Stochast)
                 .Where(sp => sp != null);
            // If several stochasts link to the same property, the first one in reflection order
            // wins.
            return stochasts.Where(stochast => stochast.GetAssociatedPropertyInfo().Name == property).FirstOrDefault();
        }

        /// <summary>
        /// Gets the variation coefficient.
        /// </summary>
        /// <param name="owner">The owner of the stochast.</param>
        /// <param name="property">The transformed property value.</param>
        /// <returns>The variation coefficient.</returns>
        protected abstract double GetVariationCoefficient(object owner, string property);
    }
}
