/*
 * Gives a subclass a name-driven view of its public properties: values, display texts, enablement,
 * visibility, ranges and formats are found by property name through reflection and attributes.
 * Names may form a path with underscores: the text before the first underscore names a property of
 * this object and the rest goes to the object found there, so "Engine_Power" asks this["Engine"]
 * about "Power". When that first part is not an object of the needed interface, each method
 * returns its own fallback. Writing a changed value through the indexer publishes a change event
 * through DataEventPublisher.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Collections;
using Quarovan.Standard.Units;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Language;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Validation;

namespace Quarovan.Standard
{
    [TypeDescriptionProvider(typeof(PropertyObjectDescriptionProvider))]
    public class PropertyObject : IPropertyObject, IDescriptive
    {
        #region IDescriptive Members

        /// <summary>
        /// Uses the LabelAttribute name as the text key when present, else the property name
        /// itself; the label key is translated without an explicit culture.
        /// </summary>
        public virtual string GetName(string property)
        {
            if (property == null)
            {
                return "";
            }
            
            // A property whose own name contains an underscore cannot be reached directly, because
            // such a name is always treated as a path.
            if (property.Contains("_"))
            {
                string[] parts = property.Split(new char[] {'_'}, 2);
                if (this[parts[0]] is IDescriptive)
                {
                    return ((IDescriptive) this[parts[0]]).GetName(parts[1]);
                }
                else
                {
                    return "";
                }
            }
            
            Object[] attributes = GetAttributes(property,typeof(LabelAttribute));
            if (attributes.Length > 0)
            {
                return LanguageSupport.GetText(((LabelAttribute)attributes[0]).Name);
            }
            else
            {
                return LanguageSupport.GetText(property, CultureInfo.CurrentCulture);
            }
        }

        /// <summary>
        /// The DescriptionAttribute text is a translation key; with no attribute the description is
        /// empty rather than the property name.
        /// </summary>
        public virtual string GetDescription(string property)
        {
            if (property == null)
            {
                return "";
            }
            if (property.Contains("_"))
            {
                string[] parts = property.Split(new char[] { '_' }, 2);
                if (this[parts[0]] is IDescriptive)
                {
                    return ((IDescriptive)this[parts[0]]).GetDescription(parts[1]);
                }
                else
                {
                    return "";
                }
            }

            Object [] attributes = GetAttributes(property, typeof(DescriptionAttribute));

            if (attributes.Length > 0)
            {
                return LanguageSupport.GetText(((DescriptionAttribute)attributes[0]).Description,
                                               CultureInfo.CurrentCulture);
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Category text comes from CategoryAttribute and is translated; without the attribute it
        /// is empty.
        /// </summary>
        public virtual string GetCategory(string property)
        {
            if (property == null)
            {
                return "";
            }
            if (property.Contains("_"))
            {
                string[] parts = property.Split(new char[] {'_'}, 2);
                if (this[parts[0]] is IDescriptive)
                {
                    return ((IDescriptive) this[parts[0]]).GetCategory(parts[1]);
                }
                else
                {
                    return "";
                }
            }

            Object[] attributes = GetAttributes(property, typeof(CategoryAttribute));
            if (attributes.Length > 0)
            {
                return LanguageSupport.GetText(((CategoryAttribute)attributes[0]).Category, CultureInfo.CurrentCulture);
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Null means the attribute is missing or the path did not resolve, so callers must treat
        /// null as no impact.
        /// </summary>
        public virtual System.Nullable<Impact> GetImpact(string property)
        {
            if (property == null)
            {
                return null;
            }
            if (property.Contains("_"))
            {
                string[] parts = property.Split(new char[] { '_' }, 2);
                if (this[parts[0]] is IDescriptive)
                {
                    return ((IDescriptive)this[parts[0]]).GetImpact(parts[1]);
                }
                else
                {
                    return null;
                }
            }

            Object[] attributes = GetAttributes(property, typeof(ImpactAttribute));
            if (attributes.Length > 0)
            {
                return ((ImpactAttribute)attributes[0]).Impact;

            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Always null: this class attaches no units to its properties.
        /// </summary>
        public System.Nullable<UnitType> GetUnit(string property)
        {
            return null;
        }
        #endregion

        #region IPropertyObject Members

        /// <summary>
        /// Reads through reflection on the runtime type, so subclass properties are found; a null
        /// or unknown name gives null, not an exception.
        /// </summary>
        public virtual object this[string property]
        {
            get
            {
                if (property == null)
                {
                    return null;
                }
                // The prefix is read through this same indexer, so paths of any depth resolve one
                // object at a time.
                if (property.Contains("_"))
                {
                    string[] parts = property.Split(new char[] { '_' }, 2);
                    if (this[parts[0]] is IPropertyObject)
                    {
                        return ((IPropertyObject)this[parts[0]])[parts[1]];
                    }
                    else
                    {
                        return null;
                    }
                }

                PropertyInfo info = GetType().GetProperty(property);
                if (info != null)
                {
                    return info.GetValue(this, null);
                }
                else
                {
                    return null;
                }
            }
            // A write is dropped without notice when the name is null, the prefix is not an
            // IPropertyObject, the property is missing or read-only, value is null, or value
            // equals the current value by Equals. Example: setting Count to 5 while it is 5
            // neither writes nor publishes.
            set
            {
                if (property == null)
                {
                    return;
                }

                if (property.Contains("_"))
                {
                    string[] parts = property.Split(new char[] {'_'}, 2);
                    if (this[parts[0]] is IPropertyObject)
                    {
                        ((IPropertyObject) this[parts[0]])[parts[1]] = value;
                        return;
                    }
                }
                else
                {
                    PropertyInfo info = GetType().GetProperty(property);
                    if (info != null)
                    {
                        if (info.CanWrite)
                        {
                            if (null != value && !value.Equals(info.GetValue(this, null)))
                            {
                                info.SetValue(this, value, null);
                                // Runs only after a real change, so listeners hear nothing about
                                // writes that change nothing.
                                Publish(property);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gives an empty string for a null name but null when the prefix does not resolve;
        /// otherwise it translates the name itself, not the property's value.
        /// </summary>
        public virtual string GetText(string property, CultureInfo culture)
        {
            if (property == null)
            {
                return "";
            }
            if (property.Contains("_"))
            {
                string[] parts = property.Split(new char[] {'_'}, 2);
                if (this[parts[0]] is IPropertyObject)
                {
                    return ((IPropertyObject) this[parts[0]]).GetText(parts[1], culture);
                }
                else
                {
                    return null;
                }
            }
            return LanguageSupport.GetText(property, culture);
        }

        /// <summary>
        /// Gives the FormatAttribute value of an existing property, or null when it has none or the
        /// property is missing.
        /// </summary>
        public virtual String GetFormat(String property)
        {
            if (property == null)
            {
                return null;
            }
            if (property.Contains("_"))
            {
                string[] parts = property.Split(new char[] { '_' }, 2);
                if (this[parts[0]] is IPropertyObject)
                {
                    return ((IPropertyObject)this[parts[0]]).GetFormat(parts[1]);
                }
                else
                {
                    return null;
                }
            }
            PropertyInfo info = this.GetType().GetProperty(property);
            if (info != null)
            {
                return GetAttributeValue(property, "Format", null) as String;
            }
            else
            {
                return null;
            }
        }



        public virtual bool HasProperty(string property)
        {
            if (property == null)
            {
                return false;
            }
            if (property.Contains("_"))
            {
                string[] parts = property.Split(new char[] { '_' }, 2);
                if (this[parts[0]] is IPropertyObject)
                {
                    return ((IPropertyObject)this[parts[0]]).HasProperty(parts[1]);
                }
                else
                {
                    return false;
                }
            }
            // Parameterless methods count as properties too, so Execute targets are reported as present.
            return (GetType().GetProperty(property) != null || GetMethod(property) != null);
        }


        /// <summary>
        /// Skips the name Item, under which reflection lists this class's indexer; only this
        /// object's own names are returned, not nested paths.
        /// </summary>
        public virtual string[] GetProperties()
        {
            ArrayList list = new ArrayList();
            foreach (PropertyInfo info in GetType().GetProperties())
            {
                if (!info.Name.Equals("Item"))
                {
                    list.Add(info.Name);
                }
            }
            return (string[])list.ToArray(typeof(string));
        }

        /// <summary>
        /// Enabled unless ReadOnlyAttribute(true) is found; GetAttributes also checks parameterless
        /// methods of that name.
        /// </summary>
        public virtual bool IsEnabled(string property)
        {
            if (property == null )
            {
                return false;
            }
            if (property.Contains("_"))
            {
                string[] parts = property.Split(new char[] { '_' }, 2);
                if (this[parts[0]] is IPropertyObject)
                {
                    return ((IPropertyObject)this[parts[0]]).IsEnabled(parts[1]);
                }
                else
                {
                    return false;
                }
            }
            Object[] attributes = GetAttributes(property, typeof(ReadOnlyAttribute));
            
            if (attributes.Length > 0)
            {
                return !((ReadOnlyAttribute)attributes[0]).IsReadOnly;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Visible unless BrowsableAttribute(false) is found; no attribute means visible.
        /// </summary>
        public virtual bool IsVisible(string property)
        {
            if (property == null)
            {
                return false;
            }
            if (property.Contains("_"))
            {
                string[] parts = property.Split(new char[] { '_' }, 2);
                if (this[parts[0]] is IPropertyObject)
                {
                    return ((IPropertyObject)this[parts[0]]).IsVisible(parts[1]);
                }
                else
                {
                    return false;
                }
            }
            Object[] attributes = GetAttributes(property, typeof(BrowsableAttribute));
            
            if (attributes.Length > 0)
            {
                return ((BrowsableAttribute)attributes[0]).Browsable;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// listProperty must not be null; every column of a list that belongs to this object itself
        /// counts as visible.
        /// </summary>
        public virtual bool IsColumnVisible(string listProperty, string columnProperty)
        {
            if (listProperty.Contains("_"))
            {
                string[] parts = listProperty.Split(new char[] { '_' }, 2);
                if (this[parts[0]] is IPropertyObject)
                {
                    return ((IPropertyObject)(this[parts[0]])).IsColumnVisible(parts[1], columnProperty);
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return true;
            }
        }


        /// <summary>
        /// A null name yields this object's own type; an unknown name yields null.
        /// </summary>
        public virtual Type GetType(string property)
        {
            if (property == null)
            {
                return GetType();
            }
            if (property.Contains("_"))
            {
                string[] parts = property.Split(new char[] { '_' }, 2);
                if (this[parts[0]] is IPropertyObject)
                {
                    return ((IPropertyObject)this[parts[0]]).GetType(parts[1]);
                }
                else
                {
                    return null;
                }
            }

            PropertyInfo info = GetType().GetProperty(property);
            if (info != null)
            {
                return info.PropertyType;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// For int and double returns {minimum, maximum} from the Minimum and Maximum attributes or
        /// the type's full range; DateTime gives its full range, enums all their values, other
        /// types just the current value. Example: an int with MinimumAttribute 1 and no maximum
        /// gives {1, Int32.MaxValue}. The name must be an existing public property.
        /// </summary>
        public virtual object[] GetChoices(string property)
        {
            if (property == null)
            {
                return new object[0];
            }
            if (property.Contains("_"))
            {
                string[] parts = property.Split(new char[] { '_' }, 2);
                if (this[parts[0]] is IPropertyObject)
                {
                    return ((IPropertyObject)this[parts[0]]).GetChoices(parts[1]);
                }
                else
                {
                    return null;
                }
            }

            Type propertyType = GetType(property);
            if (propertyType.Equals(typeof(System.Int32)))
            {
                return new object[] {Convert.ToInt32(GetAttributeValue(property, "Minimum", Int32.MinValue)),Convert.ToInt32(GetAttributeValue(property, "Maximum", Int32.MaxValue))};
            }
            if (propertyType.Equals(typeof(System.Double)))
            {
                return new object[] {Convert.ToDouble(GetAttributeValue(property, "Minimum", Double.MinValue)),Convert.ToDouble(GetAttributeValue(property, "Maximum", Double.MaxValue))};
            }
            if (propertyType.Equals(typeof(DateTime)))
            {
                return new object[] {DateTime.MinValue, DateTime.MaxValue};
            }
            if (propertyType.IsSubclassOf(typeof(System.Enum)))
            {
                return new ArrayList(Enum.GetValues(propertyType)).ToArray();
            }

            return new object[] {this[property]};
        }

        /// <summary>
        /// Returns 1 when the property has any BrowsableAttribute, whatever its value, else 0;
        /// currentNewIndex is only handed on to nested objects and is never changed here.
        /// </summary>
        public virtual int GetActiveTabIndex(string property, ref int currentNewIndex)
        {
            if (property == null)
            {
                return 0;
            }
            if (property.Contains("_"))
            {
                string[] parts = property.Split(new char[] { '_' }, 2);
                if (this[parts[0]] is IPropertyObject)
                {
                    return ((IPropertyObject)this[parts[0]]).GetActiveTabIndex(parts[1], ref currentNewIndex);
                }
                else
                {
                    return 0;
                }
            }
            Object[] attributes = GetAttributes(property, typeof(BrowsableAttribute));
            
            if (attributes.Length > 0)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Invokes a public parameterless method by name; an unknown name or unresolved path does
        /// nothing, and exceptions from the method arrive wrapped by reflection.
        /// </summary>
        public virtual void Execute(string method)
        {
            if (method == null)
            {
                return;
            }
            if (method.Contains("_"))
            {
                string[] parts = method.Split(new char[] { '_' }, 2);
                if (this[parts[0]] is IPropertyObject)
                {
                    ((IPropertyObject)this[parts[0]]).Execute(parts[1]);
                }
            }
            else
            {
                MethodInfo info = GetMethod(method);
                if (info != null)
                {
                    info.Invoke(this, new object[] { });
                }
            }
        }

        /// <summary>
        /// Sends this object and an array holding the property name to DataEventPublisher.Changed.
        /// </summary>
        public virtual void Publish(string propertyName)
        {
            DataEventPublisher.Changed(this, new object[] { propertyName}); 
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Returns the value of the first attribute on the property that matches the requested
        /// kind, one of the five names in the switch; any other name, or no match, gives
        /// defaultValue. The property must exist.
        /// </summary>
        internal object GetAttributeValue(string property, string attributeType, Object defaultValue)
        {
            foreach (Attribute attribute in GetProperty(property).GetCustomAttributes(true))
            {
                
                switch (attributeType)
                {
                    case "Minimum":
                        if (attribute is MinimumAttribute)
                        {
                            return ((MinimumAttribute)attribute).Minimum;
                        }
                        break;
                    case "Maximum":
                        if (attribute is MaximumAttribute)
                        {
                            return ((MaximumAttribute)attribute).Maximum;
                        }
                        break;
                    case "Format":
                        if (attribute is FormatAttribute)
                        {
                            return ((FormatAttribute)attribute).Format;
                        }
                        break;
                    case "Impact":
                        if (attribute is ImpactAttribute)
                        {
                            return ((ImpactAttribute)attribute).Impact;
                        }
                        break;
                    case "PropertyOrder":
                        if (attribute is PropertyOrderAttribute)
                        {
                            return ((PropertyOrderAttribute)attribute).PrimaryRank;
                        }
                        break;
                }
            }
            return defaultValue;
        }

        private PropertyInfo GetProperty(string property)
        {
            return GetType().GetProperty(property);
        }

        private MethodInfo GetMethod(string method)
        {
            // Finds only methods with no parameters, which Execute and HasProperty depend on.
            return GetType().GetMethod(method, new Type[] { });
        }

        /// <summary>
        /// A property wins over a parameterless method of the same name; attributes are read with
        /// inheritance, and an unknown member gives an empty array so callers fall back to their
        /// defaults.
        /// </summary>
        private object[] GetAttributes(string member, Type attributeType)
        {
            if (GetProperty(member)!=null)
            {
                return GetProperty(member).GetCustomAttributes(attributeType, true);
            }
            if (GetMethod(member)!=null)
            {
                return GetMethod(member).GetCustomAttributes(attributeType, true);
            }
            return new object[] { };
        }
        #endregion
    }
}
