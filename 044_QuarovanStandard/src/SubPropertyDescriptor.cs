/*
 * Presents one named property of an IPropertyObject as a PropertyDescriptor, asking the instance
 * for read-only state, visibility, labels, type and value on each call. The component argument of
 * GetValue and SetValue is ignored, so the descriptor always works on the instance it was built
 * with. Enum properties are shown as strings, converted with EnumSupport and offered through
 * ChoiceConverter. Editors come from a static registry keyed by property type and shared by all
 * descriptors.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Collections;
using System.Reflection;
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard
{
    public class SubPropertyDescriptor : PropertyDescriptor
    {
        /// <summary>
        /// Maps a property type to its UITypeEditor for every descriptor in the process; a
        /// Hashtable gives null for a missing key.
        /// </summary>
        private static Hashtable editors = new Hashtable();
        /// <summary>
        /// When set, replaces the category the instance reports; PropertyObjectDescriptor sets it
        /// for list items numbered under their owner.
        /// </summary>
        private string category = null;
        private IPropertyObject instance;
        private int order;
        private bool orderDetermined = false;
        private string property;

        public SubPropertyDescriptor(IPropertyObject instance, string property) : base(property, null)
        {
            this.instance = instance;
            this.property = property;
        }

        public SubPropertyDescriptor(IPropertyObject instance, string property, string category) : base(property, null)
        {
            this.instance = instance;
            this.property = property;
            this.category = category;
        }

        /// <summary>
        /// The PrimaryRank of the property's PropertyOrderAttribute, or 0 without one; computed on
        /// first read and then cached.
        /// </summary>
        public int Order
        {
            get
            {
                if (!orderDetermined)
                {
                    order = 0;
                    // Looks up the property by name on the instance's own type, so a nested "a_b"
                    // name finds no PropertyInfo here and keeps order 0.
                    PropertyInfo info = instance.GetType().GetProperty(property);
                    foreach (Attribute attribute in (info != null ? info.GetCustomAttributes(true) : new object[0]))
                    {
                        if (attribute is PropertyOrderAttribute)
                        {
                            order = ((PropertyOrderAttribute)attribute).PrimaryRank;
                        }
                    }
                    orderDetermined = true;
                }
                return order;
            }
        }

        public override bool IsReadOnly
        {
            get
            {
                // Read-only exactly when the instance reports the property as not enabled.
                return !instance.IsEnabled(property);
            }
        }

        public override bool IsBrowsable
        {
            get
            {
                return instance.IsVisible(property);
            }
        }
        
        public override string DisplayName
        {
            get 
            {
                if (instance is IDescriptive)
                {
                    return ((IDescriptive)instance).GetName(property);
                }
                else
                {
                    return property;
                }
            }
        }

        public override string Category
        {
            get 
            {
                if (category != null)
                {
                    return category;
                }
                if (instance is IDescriptive)
                {
                    return ((IDescriptive)instance).GetCategory(property);
                }
                else
                {
                    return "";
                }
            }
        }

        public override string Description
        {
            get
            {
                if (instance is IDescriptive)
                {
                    return ((IDescriptive)instance).GetDescription(property);
                }
                else
                {
                    return "";
                }
            }
        }

        public override TypeConverter Converter
        {
            get
            {
                // Enum properties get a ChoiceConverter over this instance and property; the type
                // reported for the name must not be null.
                if (instance.GetType(property).IsSubclassOf(typeof(Enum)))
                {
                    return new ChoiceConverter(instance, property);
                }
                return base.Converter;
            }
        }

        public override Type ComponentType
        {
            get 
            {
                return instance.GetType();
            }
        }

        public override Type PropertyType
        {
            get
            {
                // Reported as string for enums, to match the text GetValue returns and SetValue
                // expects.
                if (instance.GetType(property).IsSubclassOf(typeof(Enum)))
                {
                    return typeof(string);
                }
                else
                {
                    return instance.GetType(property);
                }
            }
        }

        /// <summary>
        /// Registering a type again replaces its earlier editor.
        /// </summary>
        public static void RegisterEditor(Type type, UITypeEditor editor)
        {
            editors[type] = editor;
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

        public override object GetEditor(Type editorBaseType)
        {
            // Looked up by the exact property type; an assignable editor is pointed at this
            // instance and property each time it is fetched, since one editor object serves every
            // descriptor of that type.
            object editor = editors[instance.GetType(property)];
            if (editor != null)
            {
                if (editor is IPropertyObjectAssignable)
                {
                    ((IPropertyObjectAssignable)editor).Assign(instance, property);
                }
                return editor;
            }
            return base.GetEditor(editorBaseType);
        }

        public override object GetValue(object component)
        {
            if (instance.GetType(property).IsSubclassOf(typeof(Enum)))
            {
                return EnumSupport.EnumToString(instance[property]);
            }
            else
            {
                return instance[property];
            }
        }

        public override void SetValue(object component, object value)
        {
            if (instance.GetType(property).IsSubclassOf(typeof(Enum)))
            {
                // The value must be a string here; EnumSupport turns it back into a member of the
                // property's enum type.
                instance[property] = EnumSupport.StringToEnum((string)value, instance.GetType(property));
            }
            else
            {
                // Goes through the instance indexer, so null or unchanged values are not written
                // and real changes are published.
                instance[property] = value;
            }
        }
    }
}
