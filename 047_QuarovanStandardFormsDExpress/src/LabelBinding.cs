/*
 * Binds a plain WinForms Label as a read-only display: values become the label's caption text, and
 * enabling requests are ignored.
 */
using System.ComponentModel;
using Quarovan.Standard.Forms;
using Label = System.Windows.Forms.Label;

namespace Quarovan.Standard.Forms.DExpress
{
    public class LabelBinding : ControlBinding
    {
        public LabelBinding(Component component)
            : base(component)
        {
        }
        
        public override bool IsTransparant
        {
            get
            {
                return true;
            }
        }

        public override void SetValue(object value)
        {
            // The value's text goes through SetLabel, so showing a value and setting the caption
            // share one path.
            SetLabel(ValueToString(value));
        }

        public override void SetEnabled(bool enabled)
        {
        }
    }
}
