/*
 * Validation attribute that reports a member as having no value and can repair it by assigning
 * RepairValue. Each constructor sets one option and leaves the rest at their defaults: checking
 * on, no repair value, severity Error.
 */
using System;
using Quarovan.Standard.Language;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Units;

namespace Quarovan.Standard.Validation
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field)]
    public class NotClearAttribute : ValidationAttribute, IRepairer
    {
        /// <summary>
        /// When false, null and NaN values pass, but blank strings are still reported because that
        /// test sits outside this flag.
        /// </summary>
        public bool ValidateOnNotClear { get; } = true;

        /// <summary>
        /// NaN means no repair is offered.
        /// </summary>
        public double RepairValue { get; } = double.NaN;

        public NotClearAttribute() {}

        public NotClearAttribute(double repairValue)
        {
            RepairValue = repairValue;
        }

        public ValidationResultType ValidationResultType { get; } = ValidationResultType.Error;

        public NotClearAttribute(ValidationResultType validationResultType)
        {
            ValidationResultType = validationResultType;
        }

        public NotClearAttribute(bool validateOnNotClear)
        {
            ValidateOnNotClear = validateOnNotClear;
        }

        #region ValidationAttribute overrides

        public override ValidationResult[] Validate(object source, object sourceValue, string property, UnitType unitType)
        {
            // Fails on null or a NaN double while ValidateOnNotClear is set, and on an empty or
            // whitespace string whatever the flag says.
            if ((ValidateOnNotClear && (sourceValue == null || sourceValue is double && double.IsNaN((double)sourceValue))) || (sourceValue is string && string.IsNullOrWhiteSpace((string)sourceValue)))
            {
                BindPropertyInfo info = PropertyInfoSupport.GetPropertyInfo(source.GetType(), property);
                string propertyLabel = info != null ? info.GetLabel(source) : LocalizationManager.GetTranslatedText(source.GetType(), property);

                string message = string.Format(LocalizationManager.GetTranslatedText(this, "NoValueAssigned {0}"), propertyLabel);

                // Without a repair value the result carries id "NULL" and no repairer; otherwise
                // it carries id "notclearrepair" and this attribute, which Repair matches on.
                if (double.IsNaN(RepairValue))
                {
                    return new[] { new ValidationResult(ValidationResultType, message, source, property, "NULL", null) };
                }

                return new[] { new ValidationResult(ValidationResultType, message, source, property, "notclearrepair", this) };
            }
            return new ValidationResult[0];
        }

        #endregion

        #region IRepairer Members

        public void Repair(object subject, string property, string id)
        {
            if (id == "notclearrepair")
            {
                // Writes the boxed double through reflection, so the property must accept a double
                // value.
                subject.GetType().GetProperty(property).SetValue(subject, RepairValue, null);
            }
        }

        public string GetRepairDescription(object subject, string property, string id)
        {
            if (double.IsNaN(RepairValue))
            {
                return "";
            }

            return string.Format(TranslateHelper.Translate(this, "AssignNotClearValue_0_"), RepairValue);
        }
        #endregion
    }
}
