using System;
using System.ComponentModel;
using System.Windows.Forms;
using Quarovan.Standard.Reflection;

namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
    /// <summary>
    /// Present a property of type <see cref="bool"/> or <see cref="Nullable"/> of type <see cref="bool"/> with a <see cref="CheckBox"/>
    /// </summary>
    public class CheckBoxBinding : ControlBinding
    {
        private readonly CheckBox checkBox;

        public CheckBoxBinding(Component component): base(component)
        {
            checkBox = (CheckBox)component;
        }

        public override void Initialize(BindPropertyInfo propertyInfo, params string[] properties)
        {
            checkBox.CheckedChanged += CheckBoxValueChanged;
            checkBox.Leave += CheckBoxLeave;
            base.Initialize(propertyInfo, properties);
        }

        /// <summary>
        /// A null value, as from a nullable bool with no value, is shown unchecked.
        /// </summary>
        public override void SetValue(object value)
        {
            checkBox.Checked = value != null && (bool)value;
        }

        public override object GetValue()
        {
            return checkBox.Checked;
        }

        public override void SetLabel(string text)
        {
            checkBox.Text = text;
            base.SetLabel(text);
        }

        /// <summary>
        /// Fires on every check change, including ones made by SetValue, not only on user clicks.
        /// </summary>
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
