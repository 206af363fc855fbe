using System;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Validation;

namespace Quarovan.Probabilistic
{
    /// <summary>
    ///     Attribute for properties to which a stochast is linked.
    /// </summary>
    public class StochastAttribute : Attribute
    {
        #region Settings

        /// <summary>
        ///     Indicates whether only the error part of the stochast is used.
        /// </summary>
        public bool ErrorOnly { get; set; }

        /// <summary>
        ///     Indicates whether the stochast has a design value.
        /// </summary>
        public bool HasDesign { get; set; }

        /// <summary>
        ///     Indicates whether the mean value is disabled.
        /// </summary>
        public bool MeanDisabled { get; set; }

        /// <summary>
        ///     Indicates whether the error is disabled.
        /// </summary>
        public bool ErrorDisabled { get; set; }

        /// <summary>
        ///     Indicates whether the associated property is determined automatically.
        /// </summary>
        public bool AutoAssociatedProperty { get; set; }

        /// <summary>
        ///     The name of the associated property.
        /// </summary>
        public string AssociatedProperty { get; set; } = string.Empty;

        /// <summary>
        ///     The name of the property linked to the mean value property.
        /// </summary>
        public string MeanProperty { get; set; } = string.Empty;

        #endregion
    }
}
