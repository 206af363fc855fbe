using System;
using System.ComponentModel;
using System.Reflection;
using System.Xml.Serialization;

namespace Quarovan.Standard.Attributes
{
    /// <summary>
    /// Reads attributes from members.
    /// </summary>
    public static class AttributesHelper
    {
        /// <summary>
        /// The first attribute of type T on the member (inherited ones included), or null.
        /// </summary>
        public static T GetAttribute<T>(this MemberInfo memberInfo) where T : Attribute
        {
            return memberInfo == null ? null : (T)Attribute.GetCustomAttribute(memberInfo, typeof(T), true);
        }

        /// <summary>
        /// True when the property is marked ReadOnly(true).
        /// </summary>
        public static bool IsReadOnly(this PropertyInfo property)
        {
            var attribute = GetAttribute<ReadOnlyAttribute>(property);
            return attribute != null && attribute.IsReadOnly;
        }

        /// <summary>
        /// A property is saved unless it is marked XmlIgnore.
        /// </summary>
        public static bool ShouldSave(PropertyInfo property)
        {
            return !Attribute.IsDefined(property, typeof(XmlIgnoreAttribute), true);
        }
    }
}
