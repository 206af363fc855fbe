/*
 * Binds a bar button either to a boolean property or to an action, depending on what kind of
 * member the binding info describes. Initialize checks the member type. For a property, the button
 * becomes a check button, its Down state is the bound value, and each click raises value-changed.
 * For any other member, it stays a plain button and each click raises action-performed. SetValue
 * and GetValue read propInfo, so Initialize has to run before either of them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Quarovan.Standard.Reflection;
using DevExpress.XtraBars;

namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
    public class BarButtonItemBinding : BarItemBinding
    {
        private readonly BarButtonItem barButtonItem;

        public BarButtonItemBinding(System.ComponentModel.Component component) : base(component)
        {
            // The cast throws InvalidCastException for any component that is not a BarButtonItem.
            barButtonItem = (BarButtonItem)component;
        }

        public override void Initialize(BindPropertyInfo propertyInfo, params string[] properties)
        {
            // Stored before the branch because SetValue and GetValue decide their behaviour from
            // this same member type.
            propInfo = propertyInfo;

            if (propInfo.MemberType == System.Reflection.MemberTypes.Property)
            {
                barButtonItem.ButtonStyle = BarButtonStyle.Check;
                barButtonItem.ItemClick += BarItemValueChanged;
            }
            else 
            {
                barButtonItem.ButtonStyle = BarButtonStyle.Default;
                barButtonItem.ItemClick += BarItemClick;
            }

            base.Initialize(propertyInfo, properties);
        }

        public override void SetValue(object value)
        {
            // For non-property members SetValue does nothing; for properties, value must be a
            // boxed bool, and null or another type fails the cast.
            if (propInfo.MemberType == System.Reflection.MemberTypes.Property)
            {
                (barButtonItem).Down = (bool)value;
            }
        }

        public override object GetValue()
        {                      
            if (propInfo.MemberType == System.Reflection.MemberTypes.Property)
            {
                return barButtonItem.Down;
            }
            
            // Non-property members carry no state, so null is returned for them.
            return null;
        }

        public override void SetForegroundColor(Color color)
        {
            // Do not implement, will cause buttons with image icons to become invisible.
        }

        private void BarItemValueChanged(object sender, EventArgs eventArgs)
        {
            RaiseValueChanged();
        }

        private void BarItemClick(object sender, EventArgs eventArgs)
        {
            RaiseActionPerformed();
        }
    }
}
