/*
 * Binds a boolean, a nullable boolean, or a single mapped value to a DevExpress CheckEdit,
 * reporting every EditValueChanged through RaiseValueChanged. Once SetTrueMapping stores a value,
 * SetValue checks the box only when the bound value equals it, and GetValue returns the mapping
 * when checked and null otherwise. Without a mapping, the checked, unchecked and grey states read
 * back as true, false and null.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Quarovan.Standard.Reflection;

namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
    /// <summary>
    /// Present a property of type <see cref="bool"/> or <see cref="Nullable"/> of type <see cref="bool"/> with a <see cref="CheckEdit"/>
    /// </summary>
    public class CheckEditBinding : BaseControlBinding
    {
        private readonly CheckEdit checkEdit;
        /// <summary>
        /// Null means plain boolean mode; any other value switches SetValue, GetValue and SetLabel
        /// to mapping mode.
        /// </summary>
        private object trueMapping;

        public CheckEditBinding(Component component): base(component)
        {
            checkEdit = (CheckEdit)component;
        }

        public override bool IsTransparant
        {
            get { return true; }
        }

        public override void Initialize(BindPropertyInfo propertyInfo, params string[] properties)
        {
            // The grey state is only offered for bool? properties, which can hold null.
            checkEdit.Properties.AllowGrayed = propertyInfo.PropertyType.Equals(typeof (bool?));
            checkEdit.EditValueChanged += checkEdit_EditValueChanged;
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
                // A DisplayItem is unwrapped so it compares equal to the mapping. Example: with
                // mapping Mode.Auto, DisplayItem(Mode.Auto) gives Checked, while null or
                // Mode.Manual gives Unchecked.
                if (value is DisplayItem)
                {
                    value = ((DisplayItem)value).Value;
                }
                checkEdit.CheckState = trueMapping.Equals( value) ? CheckState.Checked : CheckState.Unchecked;
            }
            else if (value is bool)
            {
                checkEdit.CheckState = (bool)value ? CheckState.Checked : CheckState.Unchecked;
            }
            else if (value is bool?)
            {
                if (((bool?)value).HasValue)
                {
                    checkEdit.CheckState = ((bool?)value).Value ? CheckState.Checked : CheckState.Unchecked;
                }
            }
            else if (value == null && checkEdit.Properties.AllowGrayed)
            {
                // A null value only shows grey when AllowGrayed is on; otherwise the current state
                // is kept.
                checkEdit.CheckState = CheckState.Indeterminate;
            }
        }

        public override object GetValue()
        {
            if (trueMapping != null)
            {
                if (checkEdit.CheckState == CheckState.Checked)
                {
                    return trueMapping;
                }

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
            // Indeterminate reads back as null.
            return null;
        }

        public override void SetLabel(string text)
        {
            // An enum mapping labels the box with its DisplayItem text, and the given text is not
            // used.
            if (trueMapping != null && trueMapping is Enum)
            {
                var displayItem = new DisplayItem((Enum)trueMapping);
                checkEdit.Text = displayItem.ToString();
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
