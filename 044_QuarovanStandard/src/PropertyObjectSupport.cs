/*
 * Helpers that read formatting and range data from an IPropertyObject. For numeric properties, the
 * choices array acts as a [minimum, maximum] pair. GetMinimumValue and GetMaximumValue read
 * elements 0 and 1, and GetAllowedValue clamps a value to them. GetAllowedStringValue first makes
 * the text's separators fit the culture, then converts it to the property's type. It passes the
 * result through the same clamp and keeps the current value when conversion fails.
 */
using System;
using System.Globalization;

namespace Quarovan.Standard
{
    public class PropertyObjectSupport
    {
        /// <summary>
        /// Public static fields, so a change applies to every caller in the process.
        /// </summary>
        public static int ImageWidth = 400;
        public static int ImageHeight = 300;

        public static string GetFormattedString(IPropertyObject source, string property, string defaultText, CultureInfo culture)
        {
            object item = source[property];
            
            // Formattable values use the property's own format string with the given culture;
            // other non-null values use plain ToString.
            if (item is IFormattable)
            {
                return ((IFormattable)item).ToString(source.GetFormat(property), culture);
            }
            else if (item != null)
            {
                return item.ToString();
            }
            else
            {
                return defaultText;
            }
        }

        public static decimal GetMinimumValue(IPropertyObject source, string property)
        {
            // With no choices the bound stays at -Decimal.MaxValue; the check is done in double so
            // choices of any numeric type can be compared.
            decimal result = -Decimal.MaxValue;
            object[] values = source.GetChoices(property);
            if ((values.Length >= 1) && (Convert.ToDouble(values[0]) >= Convert.ToDouble(-Decimal.MaxValue)))
            {
                result = Convert.ToDecimal(values[0]);
            }
            return result;
        }

        public static decimal GetMaximumValue(IPropertyObject source, string property)
        {
            decimal result = Decimal.MaxValue;
            object[] values = source.GetChoices(property);
            // Needs at least two choices, since index 1 holds the maximum.
            if ((values.Length > 1) && (Convert.ToDouble(values[1]) <= Convert.ToDouble(Decimal.MaxValue)))
            {
                result = Convert.ToDecimal(values[1]);
            }
            return result;
        }

        public static object GetAllowedStringValue(IPropertyObject source, string property, string stringValue, CultureInfo culture)
        {
            // first, make sure that corect seperator characters are being used
            Type type = source.GetType(property);
            object result = source[property];
            if ((type.Equals(typeof(System.Double))) || (type.Equals(typeof(System.Decimal))))
            {
                // Both '.' and ',' become the culture's separator, so "1.5" and "1,5" both mean
                // 1.5; "1,000.5" gets two separators, fails to convert and keeps the current
                // value.
                stringValue = stringValue.Replace(".", culture.NumberFormat.NumberDecimalSeparator);
                stringValue = stringValue.Replace(",", culture.NumberFormat.NumberDecimalSeparator);
            }
            else if (type.Equals(typeof(System.Int32)))
            {
                // floats or doubles cannot be directly converted to integers
                stringValue = stringValue.Split(new char[] { '.', ',' })[0];
            }

            try
            {
                // Any conversion failure is swallowed, leaving result as the property's current
                // value.
                result = Convert.ChangeType(stringValue, type, culture);
            }
            catch { }

            return PropertyObjectSupport.GetAllowedValue(source, property, result);
        }

        public static object GetAllowedValue(IPropertyObject source, string property, object propertyValue)
        {
            // Non-IComparable values, null included, and properties with fewer than two choices
            // pass through unchanged.
            if (propertyValue is IComparable)
            {
                object[] values = source.GetChoices(property);
                if ((values.Length >= 2))
                {
                    // Bounds are converted to the value's type before comparing. With choices {0,
                    // 10} and value 12, values[1] is returned in the choices' own type, not the
                    // value's.
                    if (((IComparable)Convert.ChangeType(values[0], propertyValue.GetType())).CompareTo(propertyValue) > 0)
                    {
                        return values[0];
                    }
                    else if (((IComparable)Convert.ChangeType(values[1], propertyValue.GetType())).CompareTo(propertyValue) < 0)
                    {
                        return values[1];
                    }
                }
            }

            return propertyValue;
        }
    }
}//end namespace
