/*
 * Validates an enum-valued property against the available licences. When LicenseManager reports
 * that the value's required licence is not allowed, one error result is returned, carrying a
 * translated message that includes the value's translated name; otherwise the result array is
 * empty.
 */
using System;
using Quarovan.Standard.Language;
using Quarovan.Standard.Validation;

namespace Quarovan.Standard.Attributes
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public sealed class LicensedAttribute : ValidationAttribute
    {
        public LicensedAttribute()
        {
        }

        public override ValidationResult[] Validate(object source, object sourceValue, string property, Units.UnitType unitType)
        {
            // Non-enum values, null included, fall through to the empty result, so only enum
            // properties can fail this check.
            var enumSourceValue = sourceValue as Enum;
            if (enumSourceValue != null)
            {
                var requiredLicense = LicenseManager.GetRequiredLicense(enumSourceValue);
                if (!LicenseManager.IsAllowed(requiredLicense))
                {
                    var enumValue = LocalizationManager.GetTranslatedText(enumSourceValue.GetType(), enumSourceValue.ToString());
                    return new[]
                    {
                        new ValidationResult(ValidationResultType.Error, string.Format(LocalizationManager.GetTranslatedText(typeof(LicensedAttribute), "RequiredLicenseNotAvailable"), enumValue), source, property)
                    };
                }
            }
            return new ValidationResult[]{};
        }
    }
}
