/*
 * Lets System.ComponentModel browse IPropertyObject objects. PropertyObjectDescriptor lists either
 * the declared properties of a type, through PropertyInfoDescriptor, or the visible properties of
 * a live instance. For an instance, list items are flattened into numbered SubPropertyDescriptor
 * entries and sorted with PropertyDescriptorComparer. ChoiceConverter turns GetChoices into an
 * exclusive pick list whose strings come from EnumSupport, which can also map translated text back
 * to enum values.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Language;
using System.Collections;

namespace Quarovan.Standard
{
    /// <summary>
    /// Support for browsing a class that implements the IPropertyObject interface
    /// </summary>
    internal class PropertyObjectDescriptor : CustomTypeDescriptor
    {
        /// <summary>
        /// When this is null, GetProperties lists the declared properties of baseType instead of
        /// values from a live object.
        /// </summary>
        IPropertyObject instance;
        Type baseType = typeof(IPropertyObject);
        
        public PropertyObjectDescriptor(Type baseType, IPropertyObject instance)
            : base()
        {
            this.instance = instance;
            this.baseType = baseType;
        }

        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            ArrayList descriptors = new ArrayList();
            
            // Displaying the base type only those properties will be displayed that
            // are part of the base type.
            if (instance == null) {
                // No sorting is applied in this mode, so the descriptors stay in reflection order.
                foreach (PropertyInfo propertyInfo in baseType.GetProperties()) {
                    PropertyInfoDescriptor descriptor = new PropertyInfoDescriptor(propertyInfo);
                    descriptors.Add(descriptor);
                }
            }
            // Displaying an instance with its actual properties
            // The names of the properties will be obtained from the instance
            // and associated with the properties of the instance.
            else {
                foreach (string property in instance.GetProperties()) {
                    if (instance.IsVisible(property)) {
                        // A list-valued property is not shown itself. Instead, each
                        // IPropertyObject element contributes its own visible properties under a
                        // numbered group name.
                        if (instance[property] is IList) {
                            int i = 0;
                            foreach (object item in (IList)instance[property]) {
                                if (item is IPropertyObject) {
                                    string name = property;
                                    if (instance is IDescriptive) {
                                        name = ((IDescriptive)instance).GetName(property);
                                    }
                                    // The counter is padded to the digit count of the list length.
                                    // For example, a list of 12 gives the format D2 and names from
                                    // "Axis 01" to "Axis 12". The counter only advances for
                                    // IPropertyObject items, so other items leave no gaps in the
                                    // numbering.
                                    name += " " + (++i).ToString("D" + ((IList)instance[property]).Count.ToString().Length);

                                    IPropertyObject subInstance = (IPropertyObject)item;
                                    foreach (string subProperty in subInstance.GetProperties()) {
                                        if (subInstance.IsVisible(subProperty)) {
                                            SubPropertyDescriptor descriptor = new SubPropertyDescriptor(subInstance, subProperty, name);
                                            descriptors.Add(descriptor);
                                        }
                                    }
                                }
                            }
                        }
                        else {
                            // Each non-list value gets one descriptor bound to the owning
                            // instance.
                            SubPropertyDescriptor descriptor = new SubPropertyDescriptor(instance, property);
                            descriptors.Add(descriptor);
                        }
                    }
                }
            }

            PropertyDescriptorCollection c = new PropertyDescriptorCollection((PropertyDescriptor[])descriptors.ToArray(typeof(PropertyDescriptor)));
            if (instance != null) {
                // In instance mode only SubPropertyDescriptor objects are added, and
                // PropertyDescriptorComparer relies on this when it casts both arguments.
                c.Sort(new PropertyDescriptorComparer());
            }
            return c;
        }

        public override PropertyDescriptorCollection GetProperties()
        {
            return GetProperties(null);
        }
    }

    /// <summary>
    /// Adapter for PropertyInfo to the PropertyDescriptor interface
    /// </summary>
    internal class PropertyInfoDescriptor : PropertyDescriptor
    {
        private PropertyInfo property;

        /// <summary>
        /// Wraps a PropertyInfo with fixed metadata: an empty category and description, always
        /// browsable, and read-only when the property has no setter.
        /// </summary>
        public PropertyInfoDescriptor(PropertyInfo property)
            : base(property.Name, null)
        {
            this.property = property;
        }

        #region PropertyDescriptor Members

        public override bool IsReadOnly
        {
            get { return !property.CanWrite; }
        }

        public override bool IsBrowsable
        {
            get { return true; }
        }

        public override string DisplayName
        {
            get { return property.Name; }
        }

        public override string Category
        {
            get { return "";  }
        }

        public override string Description
        {
            get { return ""; }
        }

        public override Type ComponentType
        {
            get { return property.ReflectedType; }
        }

        public override Type PropertyType
        {
            get { return property.PropertyType; }
        }
        
        public override void ResetValue(object component)
        {
        }

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override bool ShouldSerializeValue(object component)
        {
            return true;
        }

        public override object GetValue(object component)
        {
            return property.GetValue(component, null);
        }

        /// <summary>
        /// Writes straight through reflection, so the value is neither compared with the current
        /// one nor published, unlike writes through the PropertyObject indexer.
        /// </summary>
        public override void SetValue(object component, object value)
        {
            property.SetValue(component, value, null);
        }

        #endregion
    }

    /// <summary>
    /// Converter to create pick lists with values and their corresponding text representations
    /// </summary>
    internal class ChoiceConverter : StringConverter
    {
        private IPropertyObject instance;
        private string[] displayValues = new string[] { };
        private string property = "";
        private object[] propertyValues = new object[] { };

        /// <summary>
        /// Binds the pick list to one property of one instance. The values are fetched again on
        /// every GetStandardValues call.
        /// </summary>
        public ChoiceConverter(IPropertyObject instance, string property)
        {
            this.instance = instance;
            this.property = property;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // Being exclusive means the editor accepts only the listed strings, not free text.
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // propertyValues and displayValues stay index-aligned, so display string j belongs to
            // value j.
            propertyValues = instance.GetChoices(property);
            displayValues = new string[propertyValues.Length];
            for (int j = 0; j < propertyValues.Length; j++) {
                displayValues[j] = EnumSupport.EnumToString(propertyValues[j]);
            }
            return new StandardValuesCollection(displayValues);
        }
    }

    /// <summary>
    /// Support class for working with enumerations
    /// </summary>
    internal class EnumSupport
    {
        /// <summary>
        /// Looks up the enum field named by the value, so Unit.Metric leads to field Metric. It
        /// then translates that field's LabelAttribute name or, when there is none, the field name.
        /// </summary>
        public static string EnumToString(object enumValue)
        {
            FieldInfo fi = enumValue.GetType().GetField(enumValue.ToString());
            object[] attributes = fi.GetCustomAttributes(typeof(LabelAttribute), true);
            if (attributes.Length > 0) {
                return LanguageSupport.GetText(((LabelAttribute)attributes[0]).Name);
            }
            return LanguageSupport.GetText(enumValue.ToString());
        }

        /// <summary>
        /// Reverses EnumToString by comparing the translated text of each value in order. It
        /// returns the first match, or null when no value matches in the current language.
        /// </summary>
        public static object StringToEnum(string stringValue, Type enumType)
        {
            foreach (Object value in Enum.GetValues(enumType)) {
                if (EnumToString(value).Equals(stringValue)) {
                    return value;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds a dictionary from each member name, lower-cased with the invariant culture, to
        /// its value. Only the type of the argument matters: any value of an enum with members On
        /// and Off yields the keys "on" and "off".
        /// </summary>
        public static System.Collections.Generic.IDictionary<string, T> ToEnumTranslationTable<T>(T @enum)
        {
            Type enumType = @enum.GetType();
            return Enum.GetValues(enumType).Cast<object>().ToDictionary(e =>
                Enum.GetName(enumType, e).ToLowerInvariant(), CastValue<T>);
        }

        static T CastValue<T>(object e)
        {
            return (T)e;
        }
    }

    internal class PropertyDescriptorComparer : IComparer
    {

        #region IComparer Members

        /// <summary>
        /// Orders by category text, then by Order, then by display name. Strings are compared with
        /// the culture-sensitive String.CompareTo.
        /// </summary>
        public int Compare(object x, object y)
        {
            SubPropertyDescriptor a = x as SubPropertyDescriptor;
            SubPropertyDescriptor b = y as SubPropertyDescriptor;
            
            int categoryOrder = a.Category.CompareTo(b.Category);
            if (categoryOrder != 0) {
                return a.Category.CompareTo(b.Category);
            }
            int propertyOrder = a.Order.CompareTo(b.Order);
            if (propertyOrder != 0) {
                return a.Order.CompareTo(b.Order);
            }
            return a.DisplayName.CompareTo(b.DisplayName);
        }

        #endregion
    }
}
