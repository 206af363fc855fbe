/*
 * Checks that a property value is one of the values its owner lists as the domain for that
 * property. The check runs only for owners that implement IDomain and for values that are not null
 * or blank, and an owner that returns a null or empty domain accepts any value. A miss yields one
 * result of the configured severity with a translated message; otherwise the result is an empty
 * array.
 */
using Quarovan.Standard.Language;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;
using System;

namespace Quarovan.Standard
{
    /// <summary>
    /// Class that can be used to attribute properties/fields to state that
    /// their value must be part of the domain of the property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class InDomainAttribute : ValidationAttribute
    {
        /// <summary>
        /// Severity of the result when the value is not found; it stays Error unless set through
        /// ValidationType.
        /// </summary>
        ValidationResultType validationType = ValidationResultType.Error;

        bool caseSensitive = true;

        public InDomainAttribute(bool caseSensitive = true)
        {
            this.caseSensitive = caseSensitive;
        }

        public ValidationResultType ValidationType
        {
            get { return validationType; }
            set { validationType = value; }
        }

        public override ValidationResult[] Validate(object source, object sourceValue, string property, UnitType unitType)
        {
            if (ShouldValidate(source, sourceValue))
            {
                var domain = ((IDomain)source).GetDomain(property);

                if (domain != null && domain.Count > 0)
                {
                    bool found = false;

                    // Strings are trimmed and compared with each domain item's ToString, so "
                    // Steel " matches a domain item "steel" only when caseSensitive is false.
                    if (sourceValue is string stringValue)
                    {
                        stringValue = stringValue.Trim();

                        var comparison = (caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);

                        foreach (var value in domain)
                        {
                            if (value != null && value.ToString().Equals(stringValue, comparison))
                            {
                                found = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Other values rely on the domain item's Equals, which for boxed numbers
                        // also compares types: an int 3 does not match a double 3.0 in the domain.
                        foreach (var value in domain)
                        {
                            if (value != null && value.Equals(sourceValue))
                            {
                                found = true;
                                break;
                            }
                        }
                    }

                    if (!found)
                    {
                        var propertyName = LocalizationManager.GetTranslatedText(source.GetType(), property);
                        // The translated template gets the translated property name and the raw
                        // value as its two format arguments.
                        var message = string.Format(LocalizationManager.GetTranslatedText(typeof(InDomainAttribute), "PropertyValueDoesNotExist"), propertyName, sourceValue);
                        return new ValidationResult[] { new ValidationResult(validationType, message, source, property) };
                    }
                }
            }

            return new ValidationResult[0];
        }

        /// <summary>
        /// The string check comes first so that an empty or whitespace string is skipped; a null
        /// value is not a string and is caught by the null check after it.
        /// </summary>
        private bool ShouldValidate(object source, object sourceValue)
        {
            if (!(source is IDomain))
            {
                return false;
            }

            if (sourceValue is string sourceString && string.IsNullOrWhiteSpace(sourceString))
            {
                return false;
            }

            if (sourceValue == null)
            {
                return false;
            }

            return true;
        }
    }
}
