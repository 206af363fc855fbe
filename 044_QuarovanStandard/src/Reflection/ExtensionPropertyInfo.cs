/*
 * Exposes a member declared on an extension object as if it were a property of the extended
 * object. Every override first hands the target object to the shared extension through SetSource.
 * It then forwards the call to a BindPropertyInfo over the same member, with the extension as the
 * target. The extension keeps whichever source was set last, so each method must keep the
 * set-then-forward pair together.
 */
using System.Collections;
using System.Globalization;
using System.Reflection;
using Quarovan.Standard.Units;

namespace Quarovan.Standard.Reflection
{
    /// <summary>
    /// Class for setting and retrieving extension property values.
    /// </summary>
    public class ExtensionPropertyInfo : BindPropertyInfo
    {
        /// <summary>
        /// Does the reflection work against the extension object; the base class is built on the
        /// same member, but the overrides here route through this field.
        /// </summary>
        private BindPropertyInfo finalProperty;

        /// <summary>
        /// One extension instance serves every object this property is used with, and its source
        /// changes with each call.
        /// </summary>
        private IExtension extension;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExtensionPropertyInfo"/> class.
        /// </summary>
        /// <param name="extension">The extension that provides the property.</param>
        /// <param name="member">The <see cref="PropertyInfo"/> to use.</param>
        public ExtensionPropertyInfo(IExtension extension, MemberInfo member) : base(member) 
        {
            this.extension = extension;
            this.finalProperty = new BindPropertyInfo(member);
        }

        public override object GetValue(object obj, BindingFlags invokeAttr, Binder binder, object[] index, CultureInfo culture)
        {
            // Without this call the getter would read the extension's state for whichever object
            // was set before.
            extension.SetSource(obj);
            return finalProperty.GetValue(extension, invokeAttr, binder, index, culture);
        }

        public override void SetValue(object obj, object value, BindingFlags invokeAttr, Binder binder, object[] index, CultureInfo culture)
        {
            extension.SetSource(obj);
            finalProperty.SetValue(extension, value, invokeAttr, binder, index, culture);
        }

        public override object Invoke(object source, object[] parameters)
        {
            extension.SetSource(source);
            return finalProperty.Invoke(extension, parameters);
        }

        public override bool IsVisible(object source)
        {
            extension.SetSource(source);
            return finalProperty.IsVisible(extension);
        }

        public override bool IsEnabled(object source)
        {
            extension.SetSource(source);
            return finalProperty.IsEnabled(extension);
        }

        public override string GetLabel(object source)
        {
            extension.SetSource(source);
            return finalProperty.GetLabel(extension);
        }

        public override string GetDescription(object source)
        {
            extension.SetSource(source);
            return finalProperty.GetDescription(extension);
        }

        public override string GetFormat(object source)
        {
            extension.SetSource(source);
            return finalProperty.GetFormat(extension);
        }

        public override Impact GetImpact(object source)
        {
            extension.SetSource(source);
            return finalProperty.GetImpact(extension);
        }

        public override UnitType GetUnit(object source)
        {
            extension.SetSource(source);
            return finalProperty.GetUnit(extension);
        }

        /// <summary>
        /// The domain values come from the extension, so they can depend on the source that was
        /// just set.
        /// </summary>
        public override ICollection GetDomain(object source)
        {
            extension.SetSource(source);
            return finalProperty.GetDomain(extension);
        }
    }
}
