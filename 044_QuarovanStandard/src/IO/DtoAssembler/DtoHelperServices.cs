using System;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;

namespace Quarovan.Standard.IO.DtoAssembler
{
    /// <summary>
    /// Reading and writing the values of data transfer elements in XML's own (culture free) form.
    /// </summary>
    public static class DtoHelperServices
    {
        /// <summary>
        /// The attribute's value as T; default(T) when the element has no such attribute.
        /// </summary>
        public static T AttributeAs<T>(this XElement element, string attributeName)
        {
            var attribute = element.Attribute(attributeName);
            return attribute == null ? default(T) : (T)ConvertFromXml(attribute.Value, typeof(T));
        }

        /// <summary>
        /// Converts an XML text to a value of the given (simple, enum or nullable) type.
        /// </summary>
        public static object ConvertFromXml(string text, Type type)
        {
            var underlying = Nullable.GetUnderlyingType(type);
            if (underlying != null)
            {
                return string.IsNullOrEmpty(text) ? null : ConvertFromXml(text, underlying);
            }
            if (type == typeof(string))
            {
                return text;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, text);
            }
            if (type == typeof(bool))
            {
                return XmlConvert.ToBoolean(text.ToLowerInvariant());
            }
            if (type == typeof(double))
            {
                return XmlConvert.ToDouble(text);
            }
            if (type == typeof(DateTime))
            {
                return XmlConvert.ToDateTime(text, XmlDateTimeSerializationMode.RoundtripKind);
            }
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Whether values of the type are written as attributes (text, numbers, enums, dates).
        /// </summary>
        public static bool IsSimpleType(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime);
        }
    }
}
