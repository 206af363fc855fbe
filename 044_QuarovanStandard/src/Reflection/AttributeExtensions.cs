using System;
using System.Linq;
using System.Reflection;

namespace Quarovan.Standard.Reflection
{
    /// <summary>
    /// Attribute look-ups on types and members, inherited attributes included (HasAttribute: AttributesExtensionHelper).
    /// </summary>
    public static class AttributeExtensions
    {
        public static bool TryGetFirstAttribute<T>(this MemberInfo memberInfo, out T attribute) where T : Attribute
        {
            attribute = memberInfo.GetCustomAttributes(typeof(T), true).OfType<T>().FirstOrDefault();
            return attribute != null;
        }
    }
}
