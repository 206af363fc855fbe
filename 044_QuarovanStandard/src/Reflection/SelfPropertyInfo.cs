using System;
using System.Collections;
using System.Globalization;
using System.Reflection;

namespace Quarovan.Standard.Reflection
{
    /// <summary>
    /// Class that is also a <see cref="PropertyInfo"/>, which returns the object it is called with.That is:
    /// <code>CurrentObject == currentObject.GetValue();</code>
    /// </summary>
    public class SelfPropertyInfo : BindPropertyInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SelfPropertyInfo"/> class.
        /// </summary>
        /// <param name="type">The type.</param>
        public SelfPropertyInfo(Type type) : base(type) { }

        public override object GetValue(object obj, BindingFlags invokeAttr, Binder binder, object[] index, CultureInfo culture)
        {
            // Returns the object it is called with, so binding a path to itself yields the bound
            // object.
            return obj;
        }

        /// <summary>
        /// Writes are ignored because the object cannot be replaced through itself.
        /// </summary>
        public override void SetValue(object source, object value, object[] index) { }

        public override bool IsVisible(object source)
        {
            return true;
        }

        public override bool IsEnabled(object source)
        {
            return true;
        }

        public override ICollection GetDomain(object dataSource)
        {
            // The domain of the object is the object itself, so a domain check on it always
            // passes.
            return new[] {dataSource};
        }
    }
}
