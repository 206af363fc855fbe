/*
 * Validation attribute that bounds a numeric member from below, either by a fixed Minimum or by
 * the current value of another property of the same object. Validate returns one result with id
 * "minimum", naming this attribute as the repairer, when the value is too small. Repair later
 * writes the bound back into the property. In compare mode Validate overwrites Minimum, so Repair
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
    public partial class MinimumAttribute : ValidationAttribute, IRepairer
    {
        private bool isInclusiveBound;
        /// <summary>
        /// Empty means a fixed Minimum; otherwise this names the property whose value becomes the
        /// bound.
        /// </summary>
        private readonly string compareProperty = "";
        /// <summary>
        /// Amount added to Minimum when repairing an exclusive bound; NaN makes Validate offer no
        /// repairer.
        /// </summary>
        private double repairCorrectionExclusiveBound;
        /// <summary>
        /// Looked up from the type of the first source validated and reused on later calls.
        /// </summary>
        private BindPropertyInfo comparePropertyInfo;

        public ValidationResultType ValidationResultType { get; } = ValidationResultType.Error;

        public MinimumAttribute(double minimum, bool inclusive = true, double repairCorrectionExclusiveBound = 1e-06)
        {
            Minimum = minimum;
            isInclusiveBound = inclusive;
            this.repairCorrectionExclusiveBound = repairCorrectionExclusiveBound;
        }

        public MinimumAttribute(string property, bool inclusive = true, double repairCorrectionExclusiveBound = 1e-06)
        {
            compareProperty = property;
            isInclusiveBound = inclusive;
            this.repairCorrectionExclusiveBound = repairCorrectionExclusiveBound;
        }

        public MinimumAttribute(double minimum, ValidationResultType resultType, bool inclusive = true, double repairCorrectionExclusiveBound = 1e-06)
        {
            Minimum = minimum;
            ValidationResultType = resultType;
            isInclusiveBound = inclusive;
            this.repairCorrectionExclusiveBound = repairCorrectionExclusiveBound;
        }

        public MinimumAttribute(string property, ValidationResultType resultType, bool inclusive = true, double repairCorrectionExclusiveBound = 1e-06)
        {
            compareProperty = property;
            ValidationResultType = resultType;
            isInclusiveBound = inclusive;
            this.repairCorrectionExclusiveBound = repairCorrectionExclusiveBound;
        }

        public double Minimum { get; private set; }

        #region ValidationAttribute overrides

        public override ValidationResult[] Validate(object source, object sourceValue, string property, UnitType unitType)
        {
            // Validate on minimum of other property
            if (!string.IsNullOrEmpty(compareProperty))
            {
                if (comparePropertyInfo == null)
                {
                    comparePropertyInfo = PropertyInfoSupport.GetPropertyInfo(source.GetType(), compareProperty);
                }

                // A hidden compare property sets the bound to Double.MinValue, the most negative
                // double, so nearly every value passes.
                if (comparePropertyInfo.IsVisible(source))
                {
                    Minimum = Convert.ToDouble(comparePropertyInfo.GetValue(source, null));
                }
                else
                {
                    Minimum = Double.MinValue;
                }
            }

            // Only double, decimal and int values are checked; other types, and NaN on either
            // side, produce no result.
            if (sourceValue is double || sourceValue is decimal || sourceValue is int)
            {
                var d = Convert.ToDouble(sourceValue);
                if (!double.IsNaN(d) && !double.IsNaN(Minimum))
                {
                    // With Minimum 0 and an inclusive bound, 0 passes and -0.5 fails; with an
                    // exclusive bound, 0 fails as well.
                    if ((d.CompareTo(Minimum) == -1) || (!isInclusiveBound && d.CompareTo(Minimum) == 0)) // -1 is sourceValue is less than Minimum
                    {
                        BindPropertyInfo info = PropertyInfoSupport.GetPropertyInfo(source.GetType(), property);
                        string propertyLabel = info != null ? info.GetLabel(source) : LocalizationManager.GetTranslatedText(source.GetType(), property);
                        string sourceUnit = info != null ? info.GetUnitString(source) : UnitsManager.GetUserUnitString(unitType);
                        string layoutLessGreater = isInclusiveBound ? LocalizationManager.GetTranslatedText(this, "LessThan") : LocalizationManager.GetTranslatedText(this, "LessThanOrEqual");
                        // The bound is converted to the user's units for unitType and rounded to
                        // three decimals, e.g. a user value of 0.12345 is shown as "0.123".
                        string shownMinimum = Math.Round(UnitsManager.GetUserValue(unitType, Minimum), 3).ToString();

                        string errorMessage;

                        if (string.IsNullOrEmpty(compareProperty))
                        {
                            errorMessage = $"{propertyLabel} {layoutLessGreater} {shownMinimum} {sourceUnit}";
                        }
                        else
                        {
                            // Compare with other property
                            errorMessage = $"{propertyLabel} {layoutLessGreater} {LocalizationManager.GetTranslatedText(comparePropertyInfo.DeclaringType, compareProperty)}";
                        }
                        // Repair matches on the id "minimum".
                        return new[] { new ValidationResult(ValidationResultType, errorMessage, source, property, "minimum", double.IsNaN(repairCorrectionExclusiveBound) ? null : this) };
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
            if (id == "minimum")
            {
                // Int properties get an integer bound. Convert.ToInt32 rounds Minimum to the
                // nearest integer and throws OverflowException outside the int range, such as the
                // Double.MinValue set for a hidden compare property. An exclusive bound then adds
                // the correction rounded up, e.g. Minimum 0 with 1e-06 gives 1.
                if (subject.GetType().GetProperty(property).PropertyType == typeof(int))
                {
                    int minimum = Convert.ToInt32(Minimum);
                    if (!isInclusiveBound)
                    {
                        minimum += (int)Math.Ceiling(repairCorrectionExclusiveBound);
                    }
                    subject.GetType().GetProperty(property).SetValue(subject, minimum, null);
                }
                else
                {
                    // Other properties get Minimum directly, plus the correction when the bound is
                    // exclusive, e.g. 0 + 1e-06 = 0.000001.
                    double correctedMinimum = Minimum;
                    if (!isInclusiveBound)
                    {
                        correctedMinimum += repairCorrectionExclusiveBound;
                    }
                    subject.GetType().GetProperty(property).SetValue(subject, correctedMinimum, null);
                }
            }
        }

        public string GetRepairDescription(object subject, string property, string id)
        {
            // The exclusive case shows the exact value Repair would write to a non-int property;
            // the inclusive case uses a fixed text.
            if (!isInclusiveBound)
            {
                return string.Format(LocalizationManager.GetTranslatedText(this, "AssignValue"), Minimum + repairCorrectionExclusiveBound);
            }
            return LocalizationManager.GetTranslatedText(this, "AssignMinimumValue");
        }

        #endregion
    }
}
