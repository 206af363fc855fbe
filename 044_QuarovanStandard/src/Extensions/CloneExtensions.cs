using System.Linq;
using System.Reflection;

namespace Quarovan.Standard.Extensions
{
    public static class CloneExtensions
    {
        /// <summary>
        /// Copies the values of source's public readable properties to the writable public
        /// properties of target with the same name and a compatible type, except the ignored names
        /// and indexers. A shallow copy: reference values are shared.
        /// </summary>
        public static void CloneProperties(this object source, object target, params string[] ignoredProperties)
        {
            foreach (var property in source.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!property.CanRead || property.GetIndexParameters().Length > 0 || ignoredProperties.Contains(property.Name))
                {
                    continue;
                }
                var targetProperty = target.GetType().GetProperty(property.Name, BindingFlags.Public | BindingFlags.Instance);
                if (targetProperty == null || !targetProperty.CanWrite || targetProperty.GetSetMethod() == null ||
                    targetProperty.GetIndexParameters().Length > 0 || !targetProperty.PropertyType.IsAssignableFrom(property.PropertyType))
                {
                    continue;
                }
                targetProperty.SetValue(target, property.GetValue(source, null), null);
            }
        }
    }
}
