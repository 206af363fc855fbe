/*
 * Binds a static bar item as a read-only display: every value is shown as its label text, and
 * enabled-state changes are ignored.
 */
using DevExpress.XtraBars;
using System.ComponentModel;

namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
    public class BarStaticItemBinding : BarItemBinding
    {
        public BarStaticItemBinding(Component component) : base(component)
        {
        }

        public override void SetValue(object value)
        {
            SetLabel(ValueToString(value));
        }

        public override void SetEnabled(bool enabled)
        {
        }
    }
}
