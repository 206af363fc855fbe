/*
 * Binds a WinForms RadioButton either to a bool or, once a true mapping is set, to one specific
 * value. The button is checked when the bound value equals the mapping, and reading it back gives
 * the mapping or null. Check changes and leaving the button are forwarded as value-changed and
 * leave notifications.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
    public class RadioButtonBinding : ControlBinding
    {
        private readonly RadioButton radioButton;
        private object trueMapping;

        public RadioButtonBinding(Component component) : base(component)
        {
            radioButton = (RadioButton) component;
        }

        public override void Initialize(Reflection.BindPropertyInfo propertyInfo, params string[] properties)
        {
            radioButton.CheckedChanged += RadioButtonValueChanged;
            radioButton.Leave += RadioButtonLeave;
            base.Initialize(propertyInfo, properties);
        }

        public override void SetTrueMapping(object trueMapping)
        {
            this.trueMapping = trueMapping;
        }
        public override void SetValue(object value)
        {
            if (trueMapping != null)
            {
                // With a mapping of 3, a value of 3 checks the button and any other value, null
                // included, unchecks it.
                radioButton.Checked = trueMapping.Equals(value);
            }
            else if (value is bool)
            {
                // Without a mapping, a value that is not a bool leaves the check state as it is.
                radioButton.Checked = (bool) value;
            }
        }

        public override object GetValue()
        {
            if (trueMapping != null)
            {
                // When a mapping is set, an unchecked button gives null rather than false.
                return radioButton.Checked ? trueMapping : null;
            }
            return radioButton.Checked;
        }

        private void RadioButtonValueChanged(object sender, EventArgs eventArgs)
        {
            RaiseValueChanged();
        }

        private void RadioButtonLeave(object sender, EventArgs e)
        {
            RaiseLeave();
        }
    }
}
