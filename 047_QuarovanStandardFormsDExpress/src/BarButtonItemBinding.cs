/*
 * Binds a DevExpress BarButtonItem in one of two modes, chosen in Initialize from the kind of the
 * bound member. A property makes the button a toggle whose Down state carries a bool. Any other
 * member makes it a plain button whose click raises an action. SetValue and GetValue act only in
 * property mode, and GetValue returns null otherwise.
 */
using System.ComponentModel;
using System.Drawing;
using DevExpress.XtraBars;
using System.Reflection;

namespace Quarovan.Standard.Forms.DExpress
{
    public class BarButtonItemBinding : BarItemBinding
    {
        private BarButtonItem barButtonItem;

        public BarButtonItemBinding(Component component) : base(component)
        {
            barButtonItem = (BarButtonItem) component;
        }

        public override void Initialize(Reflection.BindPropertyInfo propertyInfo, params string[] properties)
        {
            // Stored before branching because SetValue and GetValue later test propInfo.MemberType
            // to pick the same mode.
            propInfo = propertyInfo;

            if (propInfo.MemberType == MemberTypes.Property)
            {
                barButtonItem.ButtonStyle = BarButtonStyle.Check;
                barButtonItem.ItemClick += new ItemClickEventHandler(BarItemValueChanged);
            }
            else
            {
                barButtonItem.ButtonStyle = BarButtonStyle.Default;
                barButtonItem.ItemClick += new ItemClickEventHandler(BarItemClick);
            }
            
            base.Initialize(propertyInfo, properties);
        }

        public override void SetValue(object value)
        {
            if (propInfo.MemberType == MemberTypes.Property)
            {
                // Value must be a boxed bool; a null value fails on unboxing.
                barButtonItem.Down = (bool)value;
            }
        }

        public override object GetValue()
        {
            if (propInfo.MemberType == MemberTypes.Property)
            {
                return barButtonItem.Down;
            }
            else
            {
                return null;
            }
        }

        public override void SetForegroundColor(Color color)
        {
            // disabled the color setting, seems not to be working anyway.
        }

        private void BarItemValueChanged(object sender, System.EventArgs eventArgs)
        {
            RaiseValueChanged();
        }

        private void BarItemClick(object sender, System.EventArgs eventArgs)
        {
            RaiseActionPerformed();
        }
    }
}
