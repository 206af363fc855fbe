/*
 * Binds a DevExpress CheckEdit either to a bool or, once SetTrueMapping has supplied a value, to
 * "equals this value"; bool? properties also get a grayed third state. In mapped mode, checked
 * means the mapping and unchecked means null. Otherwise checked, unchecked and indeterminate read
 * back as true, false and null. SetLabel shows an enum mapping's display text instead of the given
 * label, so the mapping must be set before the label.
 */
using System;
using Quarovan.Standard.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Quarovan.Standard.Forms.DExpress
{
    public class CheckEditBinding : BaseControlBinding
    {
        private CheckEdit checkEdit;
        private object trueMapping;

        public CheckEditBinding(System.ComponentModel.Component component)
            : base(component)
        {
            checkEdit = (CheckEdit) component;
        }

        public override bool IsTransparant
        {
            get { return true; }
        }

        public override void Initialize(BindPropertyInfo propertyInfo, params string[] properties)
        {
            // Only bool? properties get the indeterminate state, which SetValue uses for null.
            checkEdit.Properties.AllowGrayed = propertyInfo.PropertyType.Equals(typeof(bool?));
            checkEdit.EditValueChanged += new EventHandler(checkEdit_EditValueChanged);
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
                if (value is DisplayItem)
                {
                    // A DisplayItem is compared by its wrapped Value. For example, with mapping M,
                    // a DisplayItem wrapping M checks the box and any other value clears it.
                    value = ((DisplayItem) value).Value;
                }
                checkEdit.CheckState = trueMapping.Equals(value) ? CheckState.Checked : CheckState.Unchecked;
            }
            else if (value is bool)
            {
                checkEdit.CheckState = (bool) value ? CheckState.Checked : CheckState.Unchecked;
            }
            else if (value is bool?)
            {
                bool? boolValue = (bool?) value;
                if (boolValue.HasValue)
                {
                    checkEdit.CheckState = ((bool?) value).Value ? CheckState.Checked : CheckState.Unchecked;
                }
            }
            else if (value == null && checkEdit.Properties.AllowGrayed)
            {
                // Null without AllowGrayed leaves the current state unchanged.
                checkEdit.CheckState = CheckState.Indeterminate;
            }
        }

        public override object GetValue()
        {
            if (trueMapping != null)
            {
                // first check if true
                if (checkEdit.CheckState == CheckState.Checked)
                {
                    return trueMapping;
                }

                // Unchecked in mapped mode yields null rather than false, because only the mapped
                // value is represented.
                return null;
            }

            if (checkEdit.CheckState == CheckState.Checked)
            {
                return true;
            }
            if (checkEdit.CheckState == CheckState.Unchecked)
            {
                return false;
            }

            return null;
        }

        public override void SetLabel(string text)
        {
            if (trueMapping != null && trueMapping is Enum)
            {
                checkEdit.Text = new DisplayItem((Enum) trueMapping).ToString();
            }
            else
            {
                checkEdit.Text = text;
            }
        }

        private void checkEdit_EditValueChanged(object sender, EventArgs e)
        {
            RaiseValueChanged();
        }
    }
}
