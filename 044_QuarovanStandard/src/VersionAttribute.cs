/*
 * Checks that a string value is a well-formed version and, when a minimum is set, not lower than
 * it. Both failures offer a "Clear" repair that writes the minimum version into the property.
 * Values that are not strings always pass. Each failure names this attribute as its repairer,
 * which is how Repair is later reached with the id "Clear".
 */
using Quarovan.Standard.Language;
using Quarovan.Standard.Validation;
using Quarovan.Standard.Reflection;
using System;
using Quarovan.Standard.Units;

namespace Quarovan.Standard
{
    /// <summary>
    /// Class that can be used to attribute classes or properties/fields to state that
    /// it stores a value of a certain version number.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public class VersionAttribute : ValidationAttribute, Validation.IRepairer
    {
        /// <summary>
        /// Stays empty when the parameterless constructor is used, which turns off the minimum
        /// check and makes the repair write an empty string.
        /// </summary>
        private readonly string minimumVersion = string.Empty;

        private BindPropertyInfo propertyInfo = null;

        public VersionAttribute() : base() { }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="VersionAttribute"/> class.
        /// </summary>
        public VersionAttribute(string minimumVersion) 
        {
            this.minimumVersion = minimumVersion;
        }

        public string MinimumVersion
        {
            get { return minimumVersion; }
        }

        public override ValidationResult[] Validate(object source, object sourceValue, string property, UnitType unitType)
        {
            if (sourceValue is string sourceString)
            {
                if (!sourceString.IsValidVersion())
                {
                    return new ValidationResult[] { new ValidationResult(ValidationResultType.Error, LocalizationManager.GetTranslatedText(typeof(VersionAttribute), "VersionInvalid"), source, property, "Clear", this) };
                }

                // IsVersion is checked first so an equal version skips the comparison; only a
                // negative CompareVersions result counts as too low.
                if (!string.IsNullOrWhiteSpace(minimumVersion) && !sourceString.IsVersion(minimumVersion))
                {
                    if (sourceString.CompareVersions(minimumVersion) < 0)
                    {
                        return new ValidationResult[] { new ValidationResult(ValidationResultType.Error, LocalizationManager.GetTranslatedText(typeof(VersionAttribute), "VersionTooLow"), source, property, "Clear", this) };
                    }
                }
            }
            return new ValidationResult[0];
        }

        public void Repair(object subject, string property, string id)
        {
            if (id == "Clear")
            {
                // The property lookup is cached on the first repair, using the first subject's
                // type, and reused for later subjects.
                if (propertyInfo == null)
                {
                    propertyInfo = PropertyInfoSupport.GetPropertyInfo(subject.GetType(), property);
                }
                propertyInfo.SetValue(subject, minimumVersion);
            }
        }

        public string GetRepairDescription(object subject, string property, string id)
        {
            // The same description is returned whatever the id.
            return LocalizationManager.GetTranslatedText(typeof(NotClearAttribute), "ClearVersion");
        }
    }
}
