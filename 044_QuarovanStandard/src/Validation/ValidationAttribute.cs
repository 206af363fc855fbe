using System;
using Quarovan.Standard.Units;

namespace Quarovan.Standard.Validation
{
    /// <summary>
    /// Base class for validation attributes -- you can extend this to create your own set of validation
    /// attributes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class ValidationAttribute : Attribute
    {
        /// <summary>
        /// Executes validation, using <paramref name="sourceValue" /> and returns a validation
        /// result which indicates whether the validation succeeded or not.
        /// </summary>
        public virtual ValidationResult[] Validate(object source, object sourceValue, string property, UnitType unitType)
        {
            // Default: no results, which means the value is valid.
            return new ValidationResult[0];
        }
    }
}
