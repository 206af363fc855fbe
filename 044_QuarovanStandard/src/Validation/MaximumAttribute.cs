/*
 * Validation attribute that bounds a numeric member from above, either by a fixed Maximum or by
 * the current value of another property of the same object. Validate returns one result with id
 * "maximum", naming this attribute as the repairer, when the value is too large. Repair later
 * writes the bound back into the property. In compare mode Validate overwrites Maximum, so Repair
 * and GetRepairDescription use the bound from the most recent Validate call.
 */
using System;
using System.Reflection;
using Quarovan.Standard.Language;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Units;

namespace Quarovan.Standard.Validation
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public partial class MaximumAttribute : ValidationAttribute, IRepairer
    {
        private bool isInclusiveBound;
        /// <summary>
        /// Empty means a fixed Maximum; otherwise this names the property whose value becomes the
        /// bound.
        /// </summary>
        private readonly string compareProperty = "";
        /// <summary>
        /// Amount subtracted from Maximum when repairing an exclusive bound; NaN makes Validate
        /// offer no repairer.
        /// </summary>
        private double repairCorrectionExclusiveBound;
        /// <summary>
        /// Looked up from the type of the first source validated and reused on later calls.
        /// </summary>
        private BindPropertyInfo comparePropertyInfo;

        public ValidationResultType ValidationResultType { get; } = ValidationResultType.Error;

        public MaximumAttribute(double maximum, bool inclusive = true, double repairCorrectionExclusiveBound = 1e-06)
        {
            Maximum = maximum;
            isInclusiveBound = inclusive;
            this.repairCorrectionExclusiveBound = repairCorrectionExclusiveBound;
        }

        public MaximumAttribute(string property, bool inclusive = true, double repairCorrectionExclusiveBound = 1e-06)
        {
            compareProperty = property;
            isInclusiveBound = inclusive;
            this.repairCorrectionExclusiveBound = repairCorrectionExclusiveBound;
        }

        public MaximumAttribute(double maximum, ValidationResultType resultType, bool inclusive = true, double repairCorrectionExclusiveBound = 1e-06)
        {
            Maximum = maximum;
            ValidationResultType = resultType;
            isInclusiveBound = inclusive;
            this.repairCorrectionExclusiveBound = repairCorrectionExclusiveBound;
        }

        public MaximumAttribute(string property, ValidationResultType resultType, bool inclusive = true, double repairCorrectionExclusiveBound = 1e-06)
        {
            compareProperty = property;
            ValidationResultType = resultType;
            isInclusiveBound = inclusive;
            this.repairCorrectionExclusiveBound = repairCorrectionExclusiveBound;
        }

        public double Maximum { get; private set; }

        #region ValidationAttribute overrides

        public override ValidationResult[] Validate(object source, object sourceValue, string property, UnitType unitType)
        {
            // Validate on maximum of other property
            if (!string.IsNullOrEmpty(compareProperty))
            {
                if (comparePropertyInfo == null)
                {
                    comparePropertyInfo = PropertyInfoSupport.GetPropertyInfo(source.GetType(), compareProperty);
                }

                // A hidden compare property sets the bound to Double.MaxValue, so nearly every
                // value passes.
                if (comparePropertyInfo.IsVisible(source))
                {
                    Maximum = Convert.ToDouble(comparePropertyInfo.GetValue(source, null));
                }
                else
                {
                    Maximum = Double.MaxValue;
                }
            }

            // Only double, decimal and int values are checked; other types, and NaN on either
            // side, produce no result.
            if (sourceValue is double || sourceValue is decimal || sourceValue is int)
            {
                var d = Convert.ToDouble(sourceValue);
                if (!double.IsNaN(d) && !double.IsNaN(Maximum))
                {
                    // With Maximum 10 and an inclusive bound, 10 passes and 10.5 fails; with an
                    // exclusive bound, 10 fails as well.
                    if ((d.CompareTo(Maximum) == 1) || (!isInclusiveBound && d.CompareTo(Maximum) == 0)) // 1 is sourceValue is greater than Maximum
                    {
                        BindPropertyInfo info = PropertyInfoSupport.GetPropertyInfo(source.GetType(), property);
                        string propertyLabel = info != null ? info.GetLabel(source) : LocalizationManager.GetTranslatedText(source.GetType(), property);
                        string sourceUnit = info != null ? info.GetUnitString(source) : UnitsManager.GetUserUnitString(unitType);
                        string layoutLessGreater = isInclusiveBound ? LocalizationManager.GetTranslatedText(this, "GreaterThan") : LocalizationManager.GetTranslatedText(this, "GreaterThanOrEqual");
                        // The bound is converted to the user's units for unitType and rounded to
                        // three decimals, e.g. a user value of 2.34567 is shown as "2.346".
                        string shownMaximum = Math.Round(UnitsManager.GetUserValue(unitType, Maximum), 3).ToString();

                        string errorMessage;

                        if (string.IsNullOrEmpty(compareProperty))
                        {
                            errorMessage = $"{propertyLabel} {layoutLessGreater} {shownMaximum} {sourceUnit}";
                        }
                        else
                        {
                            // Compare with other property
                            errorMessage = $"{propertyLabel} {layoutLessGreater} {LocalizationManager.GetTranslatedText(comparePropertyInfo.DeclaringType, compareProperty)}";
                        }

                        // Repair matches on the id "maximum".
                        return new[] { new ValidationResult(ValidationResultType, errorMessage, source, property, "maximum", double.IsNaN(repairCorrectionExclusiveBound) ? null : this) };
                    }
                }
                return new ValidationResult[0];
            }
            return new ValidationResult[0];
        }

        #endregion

        #region IRepairer Members

        public void Repair(object subject, string property, string id)
        {
            if (id == "maximum")
            {
                // Int properties get an integer bound. Convert.ToInt32 rounds Maximum to the
                // nearest integer and throws OverflowException outside the int range, such as the
                // Double.MaxValue set for a hidden compare property. An exclusive bound then
                // subtracts the correction rounded up, e.g. Maximum 10 with 1e-06 gives 9.
                if (subject.GetType().GetProperty(property).PropertyType == typeof(int))
                {
                    int maximum = Convert.ToInt32(Maximum);
                    if (!isInclusiveBound)
                    {
                        maximum -= (int)Math.Ceiling(repairCorrectionExclusiveBound);
                    }
                    subject.GetType().GetProperty(property).SetValue(subject, maximum, null);
                }
                else
                {
                    // Other properties get Maximum directly, minus the correction when the bound
                    // is exclusive, e.g. 10 - 1e-06 = 9.999999.
                    double correctedMaximum = Maximum;
                    if (!isInclusiveBound)
                    {
                        correctedMaximum -= repairCorrectionExclusiveBound;
                    }
                    subject.GetType().GetProperty(property).SetValue(subject, correctedMaximum, null);
                }
            }
        }

        public string GetRepairDescription(object subject, string property, string id)
        {
            // The exclusive case shows the exact value Repair would write to a non-int property;
            // the inclusive case uses a fixed text.
            if (!isInclusiveBound)
            {
                return string.Format(LocalizationManager.GetTranslatedText(this, "AssignValue"), Maximum - repairCorrectionExclusiveBound);
            }
            return LocalizationManager.GetTranslatedText(this, "AssignMaximumValue");
        }

        #endregion
    }
}
