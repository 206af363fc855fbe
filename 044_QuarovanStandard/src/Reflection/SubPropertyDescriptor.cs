/*
 * Describes one named property of an IPropertyObject to System.ComponentModel, for example for a
 * property grid. Visibility, editability, labels and category come from the instance, the last
 * three through IDescriptive when the instance implements it. Values are read and written through
 * the instance's indexer. Enum-typed properties are shown as strings, converted with EnumSupport
 * and offered through ChoiceConverter. Editors come from a static registry keyed by property type.
 * The component arguments passed in are ignored in favour of the instance given at construction.
 */
namespace Quarovan.Standard.Reflection
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using Quarovan.Standard.Attributes;

    public class SubPropertyDescriptor : PropertyDescriptor
    {
        /// <summary>
        /// Null means the category comes from IDescriptive, or is empty.
        /// </summary>
        private readonly string category;
        private readonly IPropertyObject instance;
        private readonly string property;
        private int order;
        private bool orderDetermined;

        /// <summary>
        /// Shared by every descriptor. Registering the same type again replaces its editor.
        /// </summary>
        private static readonly Hashtable editors = new Hashtable();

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


        public override bool IsReadOnly => !instance.IsEnabled(property);

        public override bool IsBrowsable => instance.IsVisible(property);

        /// <summary>
        /// Without IDescriptive the raw property name is shown.
        /// </summary>
        public override string DisplayName => instance is IDescriptive ? ((IDescriptive) instance).GetName(property) : property;

        /// <summary>
        /// A category passed to the constructor wins over IDescriptive.
        /// </summary>
        public override string Category => category != null ? category : 
            instance is IDescriptive ? ((IDescriptive) instance).GetCategory(property) : "";

        public override string Description => instance is IDescriptive ? ((IDescriptive) instance).GetDescription(property) : "";

        /// <summary>
        /// IsSubclassOf(typeof(Enum)) is true for enum types; a new converter is built on each
        /// read.
        /// </summary>
        public override TypeConverter Converter => instance.GetType(property).IsSubclassOf(typeof(Enum)) ? 
            new ChoiceConverter(instance, property) : base.Converter;

        public override Type ComponentType => instance.GetType();

        /// <summary>
        /// Reports string for enum properties to match GetValue, which returns their text.
        /// </summary>
        public override Type PropertyType => instance.GetType(property).IsSubclassOf(typeof(Enum)) ? typeof(string) : instance.GetType(property);

        /// <summary>
        /// Computed once and cached; a name with no CLR property on the instance type finds no
        /// attributes.
        /// </summary>
        public int Order
        {
            get
            {
                if (!orderDetermined)
                {
                    order = 0;
                    // Uses CLR reflection on the instance's own type, not
                    // instance.GetType(property). The last PropertyOrderAttribute found wins; with
                    // none, the order is 0.
                    foreach (var attribute in instance.GetType().GetProperty(property)?.GetCustomAttributes(true) ?? new object[0])
                    {
                        if (attribute is PropertyOrderAttribute)
                        {
                            order = ((PropertyOrderAttribute) attribute).PrimaryRank;
                        }
                    }
                    orderDetermined = true;
                }
                return order;
            }
        }

        public static void RegisterEditor(Type type, object editor)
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

        /// <summary>
        /// Always true, so the value always counts as worth saving.
        /// </summary>
        public override bool ShouldSerializeValue(object component)
        {
            return true;
        }

        public override object GetEditor(Type editorBaseType)
        {
            // Looked up by the exact property type; a Hashtable miss gives null and falls back to
            // the base editor.
            var editor = editors[instance.GetType(property)];
            if (editor != null)
            {
                // One editor object serves all descriptors, so it is told the instance and
                // property each time before being returned.
                if (editor is IPropertyObjectAssignable)
                {
                    ((IPropertyObjectAssignable) editor).Assign(instance, property);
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
            return instance[property];
        }

        public override void SetValue(object component, object value)
        {
            if (instance.GetType(property).IsSubclassOf(typeof(Enum)))
            {
                // The value must be a string here, as the grid edits enums through their text.
                instance[property] = EnumSupport.StringToEnum((string) value, instance.GetType(property));
                return;
            }
            instance[property] = value;
        }
    }
}
