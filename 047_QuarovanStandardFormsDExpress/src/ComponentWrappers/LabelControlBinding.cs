/*
 * Shows a bound value as the text of a DevExpress LabelControl, reports IsTransparant as true and
 * ignores enable requests.
 */
using System.ComponentModel;
using DevExpress.XtraEditors;

namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
    public class LabelControlBinding : BaseControlBinding
    {
        private readonly LabelControl label;

        public LabelControlBinding(Component component) : base(component)
        {
            label = (LabelControl) component;
        }

        public override bool IsTransparant
        {
            get { return true; }
        }

        public override void SetEnabled(bool enabled)
        {
            // intentionally
        }

        public override void SetValue(object value)
        {
            SetLabel(ValueToString(value));
        }

        public override void SetLabel(string text)
        {
            // The text is only written when it differs, so an unchanged value skips both the
            // assignment and the auto-size toggle below.
            if (!label.Text.Equals(text))
            {
                label.Text = text;
                // Labels with auto-size turned off keep their size; for the others the mode is set
                // to Horizontal and then back to Default after each text change.
                if (label.AutoSizeMode != LabelAutoSizeMode.None)
                {
                    // workaround for devexpress 10.2 label issue
                    label.AutoSizeMode = LabelAutoSizeMode.Horizontal;
                    label.AutoSizeMode = LabelAutoSizeMode.Default;
                }
            }
        }
    }
}
