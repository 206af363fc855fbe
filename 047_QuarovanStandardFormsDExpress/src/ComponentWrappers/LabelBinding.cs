/*
 * Binds a property to a label: the value is shown as text through ValueToString and SetLabel,
 * IsTransparant reports true, and enable requests are ignored.
 */
using System.ComponentModel;

namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
    public class LabelBinding : ControlBinding
    {
        public LabelBinding(Component component) : base(component)
        {
        }

        public override bool IsTransparant
        {
            get { return true; }
        }

        public override void SetValue(object value)
        {
            SetLabel(ValueToString(value));
        }

        public override void SetEnabled(bool enabled)
        {
            // intentionally
        }
    }
}
