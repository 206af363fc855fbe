/*
 * Binds a DevExpress ComboBoxEdit to a value chosen from a domain. SetDomain fills the items, and
 * typing is disabled so a selection comes only from the list. SelectedIndexChanged raises
 * value-changed and Leave raises leave.
 */
using System;
using System.Collections;
using System.ComponentModel;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Quarovan.Standard.Reflection;

namespace Quarovan.Standard.Forms.DExpress
{
    public class ComboBoxEditBinding : BaseControlBinding
    {
        private ComboBoxEdit comboBox;

        public ComboBoxEditBinding(Component component) : base(component)
        {
            comboBox = (ComboBoxEdit)component;
        }

        public override bool HasDomain
        {
            get
            {
                // Always reports a domain, unlike the bar edit binding, which reports one only for
                // combo box editors.
                return true;
            }
        }
        
        public override void Initialize(BindPropertyInfo propertyInfo, params string[] properties)
        {
            bool allowNullInput = propertyInfo.AllowNullInput();
            comboBox.Properties.AllowNullInput = allowNullInput ? DefaultBoolean.True : DefaultBoolean.False;
            comboBox.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;

            comboBox.Leave += new EventHandler(ComboBoxLeave);
            comboBox.SelectedIndexChanged += new EventHandler(ComboBoxValueChanged);

            base.Initialize(propertyInfo, properties);
        }
        
        public override void SetDomain(ICollection domain)
        {
            // A null domain keeps the current items; otherwise they are replaced entirely.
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
            // Returns the selected item object itself, so the caller gets back a domain entry that
            // SetDomain supplied.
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
