/*
 * Exposes the public properties and parameterless public methods of a subclass by name through
 * reflection, so callers can read, write, describe and run them using strings. A name that
 * contains an underscore is a path: the part before the first underscore is read through the
 * indexer, and must yield an IPropertyObject or IDescriptive that then receives the rest, so
 * "Motor_Speed" reaches Speed on the object held in Motor. Labels, descriptions, categories,
 * impact, read-only and browsable flags, limits and formats all come from attributes on the
 * member. An accepted write through the indexer calls Publish, which reports the change to
 * EventPublisher.DataEventPublisher.
 */
using System;
using System.Xml.Serialization;
using System.Reflection;
using System.Globalization;
using Quarovan.Standard.Language;
using Quarovan.Standard.Attributes;
using System.ComponentModel;
using Quarovan.Standard.Units;

namespace Quarovan.Standard
{
    /// <summary>
    /// Implements a generic property object with reflection.
    /// </summary>
    /// <example>
    /// public class MyObject : PropertyObject
    /// {
    ///     [Category("Basic")]
    ///     [Label("Model name")]
    ///     public string Name
    ///     {
    ///         get { ... }
    ///         set { ... }
    ///     }
    /// } 
    /// </example>
    [TypeDescriptionProvider(typeof(PropertyObjectDescriptionProvider))]
    internal class PropertyObject : IPropertyObject, IDescriptive
    {
        #region IDescriptive Members

        /// <summary>
        /// Returns the display label for a property or method. This is the LabelAttribute name when
        /// one is present, otherwise the member name itself, and both are passed through
        /// LanguageSupport.GetText. Null gives an empty string.
        /// </summary>
        public virtual string GetName(string property)
        {
            if (property == null) {
                return "";
            }
            // Split with a count of 2 keeps later underscores together, so "A_B_C" resolves A here
            // and hands "B_C" to that object, which splits again. The lookup goes through the
            // virtual indexer, so an override of it changes how the first segment resolves. If A
            // is not IDescriptive, the result is empty.
            if (property.Contains("_")) {
                string[] parts = property.Split(new char[] { '_' }, 2);
                IDescriptive subObject = this[parts[0]] as IDescriptive;
                if (subObject != null) {
                    return subObject.GetName(parts[1]);
                }
                return "";
            }
            object[] nameAttributes = GetAttributes(property, typeof(LabelAttribute));
            if (nameAttributes.Length > 0) {
                return LanguageSupport.GetText(((LabelAttribute)nameAttributes[0]).Name);
            }
            // Without a LabelAttribute, the raw member name is used as the text key in the current
            // culture.
            return LanguageSupport.GetText(property, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Translates the first DescriptionAttribute on the member in the current culture. Members
        /// without one, unknown names and unresolved paths all give an empty string.
        /// </summary>
        public virtual string GetDescription(string property)
        {
            if (property == null) {
                return "";
            }
            if (property.Contains("_")) {
                string[] parts = property.Split(new char[] { '_' }, 2);
                IDescriptive subObject = this[parts[0]] as IDescriptive;
                if (subObject != null) {
                    return subObject.GetDescription(parts[1]);
                }
                return "";
            }
            object[] descriptionAttributes = GetAttributes(property, typeof(DescriptionAttribute));
            if (descriptionAttributes.Length > 0) {
                return LanguageSupport.GetText(((DescriptionAttribute)descriptionAttributes[0]).Description, CultureInfo.CurrentCulture);
            }
            return "";
        }

        /// <summary>
        /// Resolves the same way as GetDescription, but uses CategoryAttribute.
        /// </summary>
        public virtual string GetCategory(string property)
        {
            if (property == null) {
                return "";
            }
            if (property.Contains("_")) {
                string[] parts = property.Split(new char[] { '_' }, 2);
                IDescriptive subObject = this[parts[0]] as IDescriptive;
                if (subObject != null) {
                    return subObject.GetCategory(parts[1]);
                }
                return "";
            }
            object[] categoryAttributes = GetAttributes(property, typeof(CategoryAttribute));
            if (categoryAttributes.Length > 0) {
                return LanguageSupport.GetText(((CategoryAttribute)categoryAttributes[0]).Category, CultureInfo.CurrentCulture);
            }
            return "";
        }

        /// <summary>
        /// Returns the Impact of the first ImpactAttribute untranslated. Null stands for no
        /// attribute, an unknown member or an unresolved path, so callers can tell "none" apart
        /// from a default enum value.
        /// </summary>
        public virtual Impact? GetImpact(string property)
        {
            if (property == null) {
                return null;
            }
            if (property.Contains("_")) {
                string[] parts = property.Split(new char[] { '_' }, 2);
                IDescriptive subObject = this[parts[0]] as IDescriptive;
                if (subObject != null) {
                    return subObject.GetImpact(parts[1]);
                }
                return null;
            }
            object[] impactAttributes = GetAttributes(property, typeof(ImpactAttribute));
            if (impactAttributes.Length > 0) {
                return ((ImpactAttribute)impactAttributes[0]).Impact;
            }
            return null;
        }

        public UnitType? GetUnit(string property)
        {
            return null;
        }

        #endregion

        #region IPropertyObject Members

        /// <summary>
        /// Reads or writes a public property by name or underscore path. Unknown names read as null
        /// and are ignored on write, without any exception.
        /// </summary>
        public virtual object this[string property]
        {
            get 
            {
                if (property == null) {
                    return null;
                }
                if (property.Contains("_")) {
                    string[] parts = property.Split(new char[] { '_' }, 2);
                    // The first segment is read through this same indexer, so paths of any depth
                    // work as long as every intermediate value implements IPropertyObject.
                    IPropertyObject subObject = this[parts[0]] as IPropertyObject;
                    if (subObject != null) {
                        return subObject[parts[1]];
                    }
                    return null;
                }
                // Type.GetProperty finds public properties, including inherited ones, by exact
                // case-sensitive name.
                PropertyInfo pi = GetType().GetProperty(property);
                if (pi != null) {
                    return pi.GetValue(this, null);
                }
                return null;
            }

            set
            {
                if (property == null) {
                    return;
                }
                if (property.Contains("_")) {
                    string[] parts = property.Split(new char[] { '_' }, 2);
                    // Only the intermediate object is read here. The assignment runs inside that
                    // object's indexer, so the change is published by the nested object under its
                    // own property name, not by this owner.
                    IPropertyObject subObject = this[parts[0]] as IPropertyObject;
                    if (subObject != null) {
                        subObject[parts[1]] = value;
                    }
                }
                else {
                    PropertyInfo pi = GetType().GetProperty(property);
                    // Writes only when the property has a setter, the value is not null and the
                    // value differs by Equals from the current one. For example, assigning 5 to an
                    // int property that already holds 5 does nothing and publishes nothing. It
                    // follows that null can never be assigned through the indexer.
                    if (pi != null && pi.CanWrite && value != null && !value.Equals(pi.GetValue(this, null))) {
                        pi.SetValue(this, value, null);
                        // Publish runs after SetValue, so listeners already see the new value.
                        Publish(property);
                    }
                }
            }
        }

        /// <summary>
        /// Translates the name itself, not the property's value, through LanguageSupport in the
        /// given culture. The property does not need to exist.
        /// </summary>
        public virtual string GetText(string property, CultureInfo culture)
        {
            if (property == null) {
                return "";
            }
            if (property.Contains("_")) {
                string[] parts = property.Split(new char[] { '_' }, 2);
                IPropertyObject subObject = this[parts[0]] as IPropertyObject;
                if (subObject != null) {
                    return subObject.GetText(parts[1], culture);
                }
                return null;
            }
            return LanguageSupport.GetText(property, culture);
        }

        public virtual string GetFormat(string property)
        {
            if (property == null) {
                return null;
            }
            if (property.Contains("_")) {
                string[] parts = property.Split(new char[] { '_' }, 2);
                IPropertyObject subObject = this[parts[0]] as IPropertyObject;
                if (subObject != null) {
                    return subObject.GetFormat(parts[1]);
                }
                return null;
            }
            PropertyInfo pi = GetType().GetProperty(property);
            if (pi != null) {
                // The property is checked for existence first because GetAttributeValue works on
                // its PropertyInfo directly. The result is the FormatAttribute string or null,
                // which GetFormattedString passes to IFormattable.ToString.
                return GetAttributeValue(property, "Format", null) as string;
            }
            return null;
        }

        public virtual bool HasProperty(string property)
        {
            if (property == null) {
                return false;
            }
            // If the intermediate object is missing, the whole path reports false.
            if (property.Contains("_")) {
                string[] parts = property.Split(new char[] { '_' }, 2);
                IPropertyObject subObject = this[parts[0]] as IPropertyObject;
                return subObject != null && subObject.HasProperty(parts[1]);
            }
            // Parameterless methods also count, so HasProperty is true for names
            // that Execute can run.
            return GetType().GetProperty(property) != null || GetMethod(property) != null;
        }

        /// <summary>
        /// Lists public property names in the order Type.GetProperties returns them. Path names
        /// into nested objects are not included.
        /// </summary>
        public virtual string[] GetProperties()
        {
            var names = new System.Collections.ArrayList();
            foreach (PropertyInfo pi in GetType().GetProperties()) {
                // A C# indexer is reflected as a property named Item, so this skips the string
                // indexer. A real property called Item would be skipped as well.
                if (!pi.Name.Equals("Item")) {
                    names.Add(pi.Name);
                }
            }
            return (string[])names.ToArray(typeof(string));
        }

        /// <summary>
        /// A member counts as enabled unless it carries ReadOnlyAttribute with IsReadOnly true.
        /// ReadOnly(false) and a missing attribute both give true.
        /// </summary>
        public virtual bool IsEnabled(string property)
        {
            if (property == null) {
                return false;
            }
            if (property.Contains("_")) {
                string[] parts = property.Split(new char[] { '_' }, 2);
                IPropertyObject subObject = this[parts[0]] as IPropertyObject;
                return subObject != null && subObject.IsEnabled(parts[1]);
            }
            object[] ro = GetAttributes(property, typeof(ReadOnlyAttribute));
            if (ro.Length > 0) {
                return !((ReadOnlyAttribute)ro[0]).IsReadOnly;
            }
            return true;
        }

        /// <summary>
        /// A member is visible unless BrowsableAttribute(false) is present.
        /// PropertyObjectDescriptor uses this to leave hidden members out when browsing.
        /// </summary>
        public virtual bool IsVisible(string property)
        {
            if (property == null) {
                return false;
            }
            if (property.Contains("_")) {
                string[] parts = property.Split(new char[] { '_' }, 2);
                IPropertyObject subObject = this[parts[0]] as IPropertyObject;
                return subObject != null && subObject.IsVisible(parts[1]);
            }
            object[] vis = GetAttributes(property, typeof(BrowsableAttribute));
            if (vis.Length > 0) {
                return ((BrowsableAttribute)vis[0]).Browsable;
            }
            return true;
        }

        /// <summary>
        /// Only routes the column question along an underscore path. At the last object every
        /// column counts as visible, so hiding a column needs an override.
        /// </summary>
        public virtual bool IsColumnVisible(string listProperty, string columnProperty)
        {
            if (listProperty.Contains("_")) {
                string[] parts = listProperty.Split(new char[] { '_' }, 2);
                IPropertyObject subObject = this[parts[0]] as IPropertyObject;
                return subObject != null && subObject.IsColumnVisible(parts[1], columnProperty);
            }
            return true;
        }

        /// <summary>
        /// Returns the declared property type, or null for unknown names and unresolved paths.
        /// </summary>
        public virtual Type GetType(string property)
        {
            if (property == null) {
                // Null asks for the type of the object itself. The parameterless GetType called
                // here is Object.GetType, not this overload.
                return GetType();
            }
            if (property.Contains("_")) {
                string[] parts = property.Split(new char[] { '_' }, 2);
                IPropertyObject subObject = this[parts[0]] as IPropertyObject;
                if (subObject != null) {
                    return subObject.GetType(parts[1]);
                }
                return null;
            }
            PropertyInfo pi = GetType().GetProperty(property);
            if (pi != null) {
                return pi.PropertyType;
            }
            return null;
        }

        /// <summary>
        /// Describes the allowed values of a property. Int, double and DateTime give a two-element
        /// [minimum, maximum], enums give every member, and any other type gives a single element
        /// holding the current value. PropertyObjectSupport reads element 0 as the minimum and
        /// element 1 as the maximum.
        /// </summary>
        public virtual object[] GetChoices(string property)
        {
            if (property == null) {
                return new object[0];
            }
            if (property.Contains("_")) {
                string[] parts = property.Split(new char[] { '_' }, 2);
                IPropertyObject subObject = this[parts[0]] as IPropertyObject;
                if (subObject != null) {
                    return subObject.GetChoices(parts[1]);
                }
                return null;
            }
            Type type = GetType(property);
            // The bounds come from MinimumAttribute and MaximumAttribute, and Convert.ToInt32
            // turns whatever type the attribute holds into int. With neither attribute the result
            // is [int.MinValue, int.MaxValue].
            if (type.Equals(typeof(int))) {
                return new object[] { 
                    Convert.ToInt32(GetAttributeValue(property, "Minimum", int.MinValue)),
                    Convert.ToInt32(GetAttributeValue(property, "Maximum", int.MaxValue))
                };
            }
            if (type.Equals(typeof(double))) {
                return new object[] { 
                    Convert.ToDouble(GetAttributeValue(property, "Minimum", double.MinValue)),
                    Convert.ToDouble(GetAttributeValue(property, "Maximum", double.MaxValue)),
                };
            }
            if (type.Equals(typeof(DateTime))) {
                return new object[] { 
                    DateTime.MinValue,
                    DateTime.MaxValue,
                };
            }
            // Enum.GetValues returns members sorted by their underlying numbers. They are copied
            // into an object array so they can be listed as choices.
            if (type.IsSubclassOf(typeof(Enum))) {
                return new System.Collections.ArrayList(Enum.GetValues(type)).ToArray();
            }
            // This single-element result has length 1, so the range clamping in
            // PropertyObjectSupport.GetAllowedValue leaves such values unchanged.
            return new object[] { this[property] };
        }

        /// <summary>
        /// Returns 1 when the member carries any BrowsableAttribute, whatever its value, and 0
        /// otherwise. Path segments are forwarded to the nested object.
        /// </summary>
        public virtual int GetActiveTabIndex(string property, ref int currentNewIndex)
        {
            if (property == null) {
                return 0;
            }
            if (property.Contains("_")) {
                string[] parts = property.Split(new char[] { '_' }, 2);
                IPropertyObject subObject = this[parts[0]] as IPropertyObject;
                if (subObject != null) {
                    return subObject.GetActiveTabIndex(parts[1], ref currentNewIndex);
                }
                return 0;
            }
            var browsables = GetAttributes(property, typeof(BrowsableAttribute));
            // Only the presence of the attribute is tested here, so Browsable(false) also gives 1.
            if (browsables.Length > 0) {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Runs a public parameterless method by name or underscore path. Unknown names and
        /// unresolved paths do nothing. Exceptions thrown by the method arrive wrapped in
        /// TargetInvocationException by MethodInfo.Invoke.
        /// </summary>
        public virtual void Execute(string method)
        {
            if (method == null) {
                return;
            }
            if (method.Contains("_")) {
                string[] parts = method.Split(new char[] { '_' }, 2);
                IPropertyObject subObject = this[parts[0]] as IPropertyObject;
                if (subObject != null) {
                    subObject.Execute(parts[1]);
                }
            }
            else {
                MethodInfo mi = GetMethod(method);
                if (mi != null) {
                    // The empty argument array matches the parameterless signature that GetMethod
                    // selected. Inherited public parameterless methods such as ToString also
                    // qualify.
                    mi.Invoke(this, new object[] { });
                }
            }
        }

        /// <summary>
        /// Declared virtual so that a subclass can change how changes are reported. The indexer
        /// setter calls it after each accepted write.
        /// </summary>
        public virtual void Publish(string propertyName)
        {
            EventPublisher.DataEventPublisher.Changed(this, propertyName);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the value of the first attribute of the requested kind, chosen by one of the
        /// strings Minimum, Maximum, Format, Impact or PropertyOrder. If the property has no such
        /// attribute it returns defaultValue, and any other string always yields defaultValue. The
        /// property must exist, because its PropertyInfo is used directly.
        /// </summary>
        internal object GetAttributeValue(string property, string attributeType, object defaultValue)
        {
            object content = defaultValue;
            // The switch runs inside the loop, so attributes are checked one at a time in
            // reflection order and the first match wins.
            foreach (Attribute attribute in GetProperty(property).GetCustomAttributes(true)) {
                switch (attributeType) {
                    case "Minimum":
                        if (attribute is MinimumAttribute) {
                            return ((MinimumAttribute)attribute).Minimum;
                        }
                        break;
                    case "Maximum":
                        if (attribute is MaximumAttribute) {
                            return ((MaximumAttribute)attribute).Maximum;
                        }
                        break;
                    case "Format":
                        if (attribute is FormatAttribute) {
                            return ((FormatAttribute)attribute).Format;
                        }
                        break;
                    case "Impact":
                        if (attribute is ImpactAttribute) {
                            return ((ImpactAttribute)attribute).Impact;
                        }
                        break;
                    case "PropertyOrder":
                        if (attribute is PropertyOrderAttribute) {
                            return ((PropertyOrderAttribute)attribute).PrimaryRank;
                        }
                        break;
                    default:
                        break;
                }
            }
            return content;
        }

        private PropertyInfo GetProperty(string property)
        {
            return GetType().GetProperty(property);
        }

        /// <summary>
        /// The empty Type array restricts the lookup to an overload without parameters, so Execute
        /// never has to supply arguments.
        /// </summary>
        private MethodInfo GetMethod(string method)
        {
            return GetType().GetMethod(method, new Type[0]);
        }

        /// <summary>
        /// Looks for attributes on a property first, and only then on a parameterless method of the
        /// same name, so a property wins a name clash. Unknown members give an empty array, which
        /// callers treat as "no attribute".
        /// </summary>
        private object[] GetAttributes(string member, Type attributeType)
        {
            if (GetProperty(member) != null) {
                return GetProperty(member).GetCustomAttributes(attributeType, true);
            }
            if (GetMethod(member) != null) {
                return GetMethod(member).GetCustomAttributes(attributeType, true);
            }
            return new object[] { };
        }
        #endregion
    }
}
