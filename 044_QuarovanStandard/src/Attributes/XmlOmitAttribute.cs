using System;

namespace Quarovan.Standard.Attributes
{
    /// <summary>
    /// A property is not written to XML while it holds the given value. Without a value (or with
    /// Type.Missing) the property is never written.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
    public class XmlOmitAttribute : Attribute
    {
        public XmlOmitAttribute()
        {
            Value = Type.Missing;
        }

        public XmlOmitAttribute(object value)
        {
            Value = value;
        }

        public object Value { get; }

        /// <summary>
        /// True when a property holding the given value is to be left out.
        /// </summary>
        public bool Omits(object value)
        {
            if (Value == Type.Missing)
            {
                return true;
            }
            if (Value == null || value == null)
            {
                return Value == null && value == null;
            }
            if (value is double d && (Value is double || Value is int))
            {
                var omitted = Convert.ToDouble(Value);
                return double.IsNaN(omitted) ? double.IsNaN(d) : d == omitted;
            }
            if (value is Enum && !(Value is Enum))
            {
                return Convert.ToInt64(value).Equals(Convert.ToInt64(Value));
            }
            return Value.Equals(value);
        }
    }
}
