using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Quarovan.Standard.Reflection
{
    public static partial class PropertyInfoSupport
    {
        /// <summary>
        /// The public instance properties of type whose type is propertyType or derives from it.
        /// </summary>
        public static IEnumerable<PropertyInfo> GetPropertiesOfType(Type type, Type propertyType)
        {
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                       .Where(p => propertyType.IsAssignableFrom(p.PropertyType));
        }

        /// <summary>
        /// Whether the property shows for source, as its <see cref="BindPropertyInfo"/> decides.
        /// </summary>
        public static bool IsVisible(this PropertyInfo propertyInfo, object source)
        {
            var info = GetPropertyInfo(source.GetType(), propertyInfo.Name);
            return info == null || info.IsVisible(source);
        }
    }
}
