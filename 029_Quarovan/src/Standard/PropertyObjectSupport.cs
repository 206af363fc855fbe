/*
 * Static helpers that turn IPropertyObject values into text and back, and keep numeric input
 * within the range reported by GetChoices, where element 0 is the minimum and element 1 is the
 * maximum.
 */
using System;
using System.Xml.Serialization;
using System.Globalization;
using Quarovan.Standard.Language;
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard
{
    /// <summary>
    /// Support class for dealing with IPropertyObject objects.
    /// </summary>
    internal class PropertyObjectSupport
    { 
        public static int ImageWidth = 400;
        public static int ImageHeight = 300;

        /// <summary>
        /// IFormattable values are formatted with the property's FormatAttribute string and the
        /// given culture. Other non-null values use plain ToString, and null yields defaultText.
        /// </summary>
        public static string GetFormattedString(IPropertyObject source, string property, string defaultText, CultureInfo culture)
        {
            object value = source[property];
            if (value is IFormattable) {
                return ((IFormattable)value).ToString(source.GetFormat(property), culture);
            }
            if (value != null) {
                return value.ToString();
            }
            return defaultText;
        }

        public static decimal GetMinimumValue(IPropertyObject source, string property)
        {
            decimal result = decimal.MinValue;
            object[] values = source.GetChoices(property);
            // The bound is used only if it fits in decimal. The default double.MinValue of an
            // unbounded double lies below decimal.MinValue, so decimal.MinValue is returned
            // instead of letting Convert.ToDecimal overflow.
            if (values.Length >= 1 && Convert.ToDouble(values[0]) >= Convert.ToDouble(decimal.MinValue)) {
                result = Convert.ToDecimal(values[0]);
            }
            return result;
        }

        public static decimal GetMaximumValue(IPropertyObject source, string property)
        {
            decimal result = decimal.MaxValue;
            object[] values = source.GetChoices(property);
            // This mirrors GetMinimumValue, using element 1 and needing at least two choices.
            if (values.Length >= 2 && Convert.ToDouble(values[1]) <= Convert.ToDouble(decimal.MaxValue)) {
                result = Convert.ToDecimal(values[1]);
            }
            return result;
        }

        public static object GetAllowedStringValue(IPropertyObject source, string property, string stringValue, CultureInfo culture)
        {
            Type type = source.GetType(property);
            object result = source[property];
            if (type.Equals(typeof(double)) || type.Equals(typeof(decimal))) {
                // Both separators are replaced with the culture's own. With a culture that uses a
                // comma, "2.5" and "2,5" both become "2,5" before parsing.
                stringValue = stringValue.Replace(".", culture.NumberFormat.NumberDecimalSeparator);
                stringValue = stringValue.Replace(",", culture.NumberFormat.NumberDecimalSeparator);
            }
            else if (type.Equals(typeof(int))) {
                // For int input, everything from the first separator on is dropped, so "12.7"
                // becomes "12".
                stringValue = stringValue.Split(new char[] { '.', ',' })[0];
            }
            // Convert.ChangeType uses the culture passed in here. If parsing
            // fails, the current value is kept.
            try {
                result = Convert.ChangeType(stringValue, type, culture);
            }
            catch {}
            // The parsed value is then clamped. For example, with bounds [0, 10] an input of "15"
            // returns 10.
            return GetAllowedValue(source, property, result);
        }

        public static object GetAllowedValue(IPropertyObject source, string property, object propertyValue)
        {
            if (propertyValue is IComparable) {
                object[] values = source.GetChoices(property);
                if (values.Length >= 2) {
                    // The bounds are converted to the value's own type before comparing, so an int
                    // bound is compared against a double value as a double.
                    if (((IComparable)Convert.ChangeType(values[0], propertyValue.GetType())).CompareTo(propertyValue) > 0) {
                        return Convert.ChangeType(values[0], propertyValue.GetType());
                    }
                    if (((IComparable)Convert.ChangeType(values[1], propertyValue.GetType())).CompareTo(propertyValue) < 0) {
                        return Convert.ChangeType(values[1], propertyValue.GetType());
                    }
                }
            }
            return propertyValue;
        }
    }
}
