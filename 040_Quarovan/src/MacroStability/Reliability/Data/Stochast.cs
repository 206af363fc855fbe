using System;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.MacroStability.Reliability.Data
{
    /// <summary>
    /// A stochast.
    /// </summary>
    public class Stochast
    {
        /// <summary>
        /// Gets or sets the type of the distribution.
        /// </summary>
        public DistributionType DistributionType { get; set; }

        /// <summary>
        /// Gets or sets the mean value.
        /// </summary>
        public double Mean { get; set; }

        /// <summary>
        /// Gets or sets the deviation.
        /// </summary>
        public double StandardDeviation { get; set; }

        /// <summary>
        /// Gets or sets the shift.
        /// </summary>
        public double Shift { get; set; }

        /// <summary>
        /// Gets or sets the partial factor.
        /// Field is not defined if <see cref="IsVariationCoefficientUsed"/> = true.
        /// </summary>
        public double PartialFactor { get; set; }

        /// <summary>
        /// Gets or sets the percentile.
        /// </summary>
        public double Percentile { get; set; }

        /// <summary>
        /// Gets or sets the owner.
        /// Object of the stochast.
        /// </summary>
        public object Owner { get; set; }

        /// <summary>
        /// Gets or sets the property.
        /// Property belonging to the owner.
        /// </summary>
        public string Property { get; set; }

        /// <summary>
        /// Gets or sets the variation coefficient.
        /// Field is not defined if <see cref="IsVariationCoefficientUsed"/> = false.
        /// </summary>
        public double VariationCoefficient { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether variation coefficient is used.
        /// </summary>
        public bool IsVariationCoefficientUsed { get; set; }
    } 
}
