/*
 * Binds a property whose allowed values come from a domain to a DevExpress ComboBoxEdit. SetDomain
 * fills the item list, while SetValue and GetValue go through SelectedItem. Selection changes and
 * focus loss are raised as value-changed and leave notifications.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using Quarovan.Standard.Reflection;

namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
    /// <summary>
    /// Present a property with a domain of values with a <see cref="ComboBoxEdit"/>
    /// </summary>
    public class ComboBoxEditBinding : BaseControlBinding
    {
        private readonly ComboBoxEdit comboBox;

        public ComboBoxEditBinding(Component component): base(component)
        {
            comboBox = (ComboBoxEdit)component;
        }

        /// <summary>
        /// Marks this binding as one that takes its choices through SetDomain.
        /// </summary>
        public override bool HasDomain
        {
            get { return true; }
        }

        public override void Initialize(BindPropertyInfo propertyInfo, params string[] properties)
        {
            // Whether the editor may be left empty follows the bound property.
            bool allowNullInput = propertyInfo.AllowNullInput();
            comboBox.Properties.AllowNullInput = allowNullInput ? DefaultBoolean.True : DefaultBoolean.False;
            // Typing is switched off, so the value can only be picked from the domain items.
            comboBox.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;

            comboBox.Leave += ComboBoxLeave;
            comboBox.SelectedIndexChanged += ComboBoxValueChanged;
            base.Initialize(propertyInfo, properties);
        }

        public override void SetDomain(ICollection domain)
        {
            // A null domain keeps the current items; any other collection replaces them all, and
            // an empty one clears the list.
            if (domain != null)
            {
                comboBox.Properties.Items.Clear();
                comboBox.Properties.Items.AddRange(domain);
            }
        }

        public override void SetValue(object value)
        {
            comboBox.SelectedItem = value;
        }

        public override object GetValue()
        {
           return comboBox.SelectedItem;
        }

        private void ComboBoxValueChanged(object sender, EventArgs eventArgs)
        {
            RaiseValueChanged();
        }

        private void ComboBoxLeave(object sender, EventArgs e)
        {
            RaiseLeave();
        }
    }
}
