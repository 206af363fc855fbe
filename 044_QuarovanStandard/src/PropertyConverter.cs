/*
 * Converts an object to the value of one named property, which is looked up from the given type
 * once, at construction. A null source or an unresolved property gives null.
 */
using System;
using Quarovan.Standard.Language;
using Quarovan.Standard.Reflection;

namespace Quarovan.Standard
{
    /// <summary>
    /// The converter transforms an object using a property
    /// </summary>
    public class PropertyConverter : IConverter
    {
        private BindPropertyInfo propertyInfo = null;

        public PropertyConverter(Type type, string property)
        {
            propertyInfo = PropertyInfoSupport.GetPropertyInfo(type, property);
        }

        public object Convert(object source)
        {
            if (source == null || propertyInfo == null)
                return null;
            return propertyInfo.GetValue(source, null);
        }
    }
}
