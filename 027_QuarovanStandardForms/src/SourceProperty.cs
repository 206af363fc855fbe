/*
 * Wraps one named property of one object. The constructor resolves the property through
 * PropertyInfoSupport, throws if it is absent, and reads a first value. Value stays as last read
 * until Update is called again, and IsVisible and IsEnabled combine that snapshot with the
 * resolved property info's per-source checks.
 */
using System;
using Quarovan.Standard.Reflection;

namespace Quarovan.Standard.Forms
{
    public class SourceProperty
    {
        /// <summary>
        /// Binding to the actual property info instance.
        /// </summary>
        private readonly BindPropertyInfo propertyInfo;

        /// <summary>
        /// A null source fails at source.GetType() before the lookup, so a constructed instance
        /// always has a non-null Source.
        /// </summary>
        public SourceProperty(object source, string property)
        {
            Source = source;
            Property = property;
            propertyInfo = PropertyInfoSupport.GetPropertyInfo(source.GetType(), property);
            if (propertyInfo == null)
                throw new Exception("Property " + property + " not found in " + source);

            // the value returned is already assigned in the Update() method
            Update();
        }

        /// <summary>
        /// Determines whether the current property is visible in the provided source.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                if (Source == null)
                {
                    return false;
                }

                // A null snapshot hides the property whatever the property info says, and it
                // reflects the last Update, not the live value.
                if (Value == null)
                {
                    return false;
                }

                return propertyInfo.IsVisible(Source);
            }
        }

        public bool IsEnabled
        {
            // Same gating as IsVisible: no source or a null snapshot means disabled, and otherwise
            // the property info decides for this source.
            get
            {
                if (Source == null)
                {
                    return false;
                }

                if (Value == null)
                {
                    return false;
                }

                return propertyInfo.IsEnabled(Source);
            }
        }

        public object Value { get; private set; }

        public string Property { get; }

        public object Source { get; }

        /// <summary>
        /// Refreshes the snapshot that Value, IsVisible and IsEnabled depend on.
        /// </summary>
        public void Update()
        {
            Value = propertyInfo.GetValue(Source, null);
        }

        public override string ToString()
        {
            return Property;
        }
    }
}
