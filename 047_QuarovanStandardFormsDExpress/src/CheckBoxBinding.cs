/*
 * Binds a Windows Forms CheckBox to a bool: CheckedChanged raises value-changed, Leave raises
 * leave, and the label becomes the checkbox's own text.
 */
using System;
using Quarovan.Standard.Reflection;
using System.ComponentModel;
using System.Windows.Forms;

namespace Quarovan.Standard.Forms.DExpress
{
    public class CheckBoxBinding : ControlBinding
    {
        private CheckBox checkBox;

        public CheckBoxBinding(Component component) : base(component)
        {
            checkBox = (CheckBox)component;
        }

        public override void Initialize(BindPropertyInfo propertyInfo, params string[] properties)
        {
            checkBox.CheckedChanged += new EventHandler(CheckBoxValueChanged);
            checkBox.Leave += new EventHandler(CheckBoxLeave);

            base.Initialize(propertyInfo, properties);
        }

        public override void SetValue(object value)
        {
            // Value must be a boxed bool; null or any other type fails on the cast.
            checkBox.Checked = (bool) value;
        }

        public override object GetValue()
        {
            // Checked is a plain bool, so the result is never null.
            return checkBox.Checked;
        }

        public override void SetLabel(string text)
        {
            // The checkbox shows the label itself, and the base binding still receives it.
            checkBox.Text = text;
            base.SetLabel(text);
        }

        private void CheckBoxValueChanged(object sender, EventArgs eventArgs)
        {
            RaiseValueChanged();
        }

        private void CheckBoxLeave(object sender, EventArgs e)
        {
            RaiseLeave();
        }
    }
}
