/*
 * Binds a RadioButton in one of two modes. By default it binds as a plain bool. After
 * SetTrueMapping is called with a non-null value, it binds to that value, and the button is
 * checked exactly when the bound value equals it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Quarovan.Standard.Reflection;

namespace Quarovan.Standard.Forms.DExpress
{    
    /// <summary>
    /// A Binding for displaying boolean types as a RadioButton control.
    /// </summary>
    public class RadioButtonBinding : ControlBinding
    {
        private readonly RadioButton radioButton;
        private object trueMapping;

        public RadioButtonBinding(Component component)
            : base(component)
        {
            radioButton = (RadioButton)component;
        }

        public override void Initialize(BindPropertyInfo propertyInfo, params string[] properties)
        {
            // CheckedChanged and Leave are forwarded to the base binding's RaiseValueChanged and
            // RaiseLeave.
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
                // Example: with the mapping "A", the value "A" checks the button and "B" unchecks
                // it.
                radioButton.Checked = trueMapping.Equals(value);
            }
            else
            {
                // In bool mode, a value that is not a bool, null included, leaves Checked as it
                // is.
                if (value is bool)
                {
                    radioButton.Checked = (bool)value;
                }
            }
        }

        public override object GetValue()
        {
            if (trueMapping != null)
            {
                // In mapped mode an unchecked button gives null rather than false.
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
