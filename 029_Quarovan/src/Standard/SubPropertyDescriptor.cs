/*
 * Presents one named property of an IPropertyObject to System.ComponentModel property grids.
 * Values are read and written through the object's string indexer. Read-only and visible state
 * come from IsEnabled and IsVisible, and names, categories and descriptions come from IDescriptive
 * when the object implements it. Enum-typed properties are presented as strings: PropertyType
 * reports string, values pass through EnumSupport, and Converter returns a ChoiceConverter.
 * Editors are looked up by property type in a static registry shared by every descriptor.
 */
using System;
using System.Collections;
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard
{
    internal class SubPropertyDescriptor :

        System.ComponentModel.PropertyDescriptor
    {
        /// <summary>
        /// When set through the constructor, this overrides the category IDescriptive would give.
        /// </summary>
        private readonly string category;
        private readonly IPropertyObject instance;
        private int order;
        private bool orderDetermined;
        private readonly string property;
        /// <summary>
        /// Maps a property type to a UITypeEditor; RegisterEditor fills it and GetEditor reads it.
        /// </summary>
        private static readonly Hashtable editors = new Hashtable();

        /// <summary>
        /// Passes no attributes to the base, so all metadata comes from the overrides below.
        /// </summary>
        public SubPropertyDescriptor(IPropertyObject instance, string property)
            : base(property, null)
        {
            this.instance = instance;
            this.property = property;
        }

        public SubPropertyDescriptor(IPropertyObject instance, string property, string category)
            : base(property, null)
        {
            this.instance = instance;
            this.property = property;
            this.category = category;
        }

        /// <summary>
        /// Computed once and then cached. It reads a public CLR property with the same name on the
        /// instance's runtime type. If several PropertyOrderAttributes are present, the last one
        /// read wins; with none, or without such a property, the order is 0.
        /// </summary>
        public int Order
        {
            get
            {
                if (!orderDetermined)
                {
                    order = 0;
                    System.Reflection.PropertyInfo memberProperty = instance.GetType().GetProperty(property);
                    object[] customAttributes = memberProperty != null ? memberProperty.GetCustomAttributes(true) : new object[0];
                    foreach (Attribute candidate in customAttributes)
                    {
                        if (candidate is PropertyOrderAttribute)
                        {
                            order = ((PropertyOrderAttribute)candidate).PrimaryRank;
                        }
                    }
                    orderDetermined = true;
                }
                return order;
            }
        }

        public static void RegisterEditor(Type type, System.Drawing.Design.UITypeEditor editor)
        {
            // Registering a type again replaces its editor, and one editor instance serves every
            // descriptor for that type.
            editors[type] = editor;
        }

        public override bool IsReadOnly
        {
            get
            {
                // The property is editable only while the object reports it as enabled, so this
                // can change between reads.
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
                return (instance is IDescriptive) ? ((IDescriptive)instance).GetName(property) : property;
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
                return (instance is IDescriptive) ? ((IDescriptive)instance).GetCategory(property) : "";
            }
        }

        public override string Description
        {
            get
            {
                return (instance is IDescriptive) ? ((IDescriptive)instance).GetDescription(property) : "";
            }
        }

        public override System.ComponentModel.TypeConverter Converter
        {
            get
            {
                // Uses the object's own GetType(string) to get the property's value type;
                // IsSubclassOf is true for every concrete enum type.
                Type type = instance.GetType(property);
                if (type.IsSubclassOf(typeof(Enum)))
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
                // Reports the wrapped instance's type whatever component the grid passes.
                return instance.GetType();
            }
        }

        public override Type PropertyType
        {
            get
            {
                Type type = instance.GetType(property);
                if (type.IsSubclassOf(typeof(Enum)))
                {
                    return typeof(string);
                }

                return type;
            }
        }

        public override void ResetValue(object component)
        {
        }

        public override bool CanResetValue(object component)
        {
            // Resetting is never offered, which matches the empty ResetValue.
            return false;
        }

        public override bool ShouldSerializeValue(object component)
        {
            return true;
        }


        public override object GetEditor(Type editorBaseType)
        {
            // A Hashtable returns null for a missing key, which leads to the base editor. A
            // registered editor that implements IPropertyObjectAssignable is bound to this
            // instance and property first; because editors are shared, the most recent binding is
            // the one it holds.
            var editor = editors[instance.GetType(property)];
            if (editor != null)
            {
                var editorAssignable = editor as IPropertyObjectAssignable;
                if (editorAssignable != null)
                {
                    editorAssignable.Assign(instance, property);
                }
                return editor;
            }
            return base.GetEditor(editorBaseType);
        }

        public override object GetValue(object component)
        {
            // The component argument is ignored; values always come from the instance given to the
            // constructor.
            if (instance.GetType(property).IsSubclassOf(typeof(Enum)))
            {
                return EnumSupport.EnumToString(instance[property]);
            }
            return instance[property];
        }

        public override void SetValue(object component, object value)
        {
            if (instance.GetType(property).IsSubclassOf(typeof(Enum)))
            {
                // Expects the string form that PropertyType advertises for enums; any other value
                // type fails the cast with InvalidCastException.
                instance[property] = EnumSupport.StringToEnum((string)value, instance.GetType(property));
            }
            else
            {
                instance[property] = value;
            }
        }
    }
}
