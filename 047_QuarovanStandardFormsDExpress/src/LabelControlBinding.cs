/*
 * Shows a bound value as text in a DevExpress LabelControl and ignores enabling. SetValue converts
 * the value with ValueToString and routes it through SetLabel, which touches the label only when
 * the text actually changes.
 */
using System;
using System.ComponentModel;
using System.Resources;
using Quarovan.Standard.Forms;
using DevExpress.XtraEditors;

namespace Quarovan.Standard.Forms.DExpress
{
    public class LabelControlBinding : BaseControlBinding
    {
        private readonly LabelControl label;

        public LabelControlBinding(Component component)
            : base(component)
        {
            label = (LabelControl)component;
        }

        public override bool IsTransparant
        {
            get
            {
                return true;
            }
        }

        public override void SetEnabled(bool enabled)
        {
            
        }

        public override void SetValue(object value)
        {
            // NOTE: Label is used to show values in a plain way as text.
            SetLabel(ValueToString(value));
        }

        public override void SetLabel(string text)
        {
            // Unchanged text returns early, so the auto-size toggle below runs only for new text.
            if (!label.Text.Equals(text))
            {
                label.Text = text;
                // Switching AutoSizeMode to None and back to Default makes the label recompute its
                // size for the new text.
                label.AutoSizeMode = LabelAutoSizeMode.None;
                label.AutoSizeMode = LabelAutoSizeMode.Default;
            }
        }
    }
}
