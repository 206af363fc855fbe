using System.ComponentModel;
using DevExpress.XtraBars;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// Binds a static bar item that shows a value as its caption.
    /// </summary>
    public class BarStaticItemBinding : BarItemBinding
    {
        public BarStaticItemBinding(Component component) : base(component)
        {
        }

        public override void SetValue(object value)
        {
            // The value is shown as the label, which also rebuilds the tooltip title.
            SetLabel(ValueToString(value));
        }

        public override void SetEnabled(bool enabled)
        {
            //turn-off functionality for enabling and disabling this type of bar item
        }
    }
}
