/*
 * Classifies types and boxed values as numeric and turns a bound value into a double for a
 * control. Only double, decimal, float and int count as numeric here; other numeric types such as
 * long do not. TryConvert2Double returns its input unchanged whenever it cannot read it as a
 * number.
 */
using System;
using System.ComponentModel;
using Quarovan.Standard.Extensions;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Forms;
using Convert = System.Convert;
using Quarovan.Standard;


namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// Support class to bind numeric properties to controls
    /// </summary>
    public static class BindNumericSupport
    {
        public static bool IsNumericType(Type type, bool includeNullables)
        {
            if (includeNullables)
            {
                // With nullables allowed, the four nullable forms also pass, so typeof(int?) is
                // accepted here but not by the branch below.
                return (type == typeof(double)) || (type == typeof(decimal)) || (type == typeof(float)) ||
                       (type == typeof(int)) || (type == typeof(double?)) || (type == typeof(decimal?)) ||
                       (type == typeof(float?)) || (type == typeof(int?));
            }
            return (type == typeof(double)) || (type == typeof(decimal)) || (type == typeof(float)) ||
                   (type == typeof(int));
        }

        public static bool IsNumericValue(object value)
        {
            // A boxed nullable that has a value boxes as its underlying type, so it passes; a null
            // value fails every test.
            return (value is double) || (value is decimal) || (value is float) || (value is int);
        }

        internal static object TryConvert2Double(Component control, BindPropertyInfo propertyInfo, object source,
                                                 object value)
        {
            double cellValue;
            if (value is string)
            {
                var valueString = value as string;
                if (valueString.IsNumeric())
                {
                    cellValue = valueString.GetNumericValue();
                }
                else
                {
                    return value;
                }
            }
            else
            {
                try
                {
                    cellValue = Convert.ToDouble(value);
                }
                catch (FormatException)
                {
                    return value;
                }
            }

            var bindingInfo = BindSupport.GetBindingInfo(control);
            if (bindingInfo != null)
            {
                // When the control has binding info, its conversion is applied to the parsed
                // number before the number is returned as a boxed double.
                cellValue = bindingInfo.GetConvertedValue(cellValue);
            }
            return cellValue;
        }
    }
}
