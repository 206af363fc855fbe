/*
 * Binds a DevExpress DateEdit to one bound property. Initialize sets null input from the property
 * info and hooks the editor's DateTimeChanged and Leave events, which forward to the base binding
 * as value-changed and leave notifications. SetValue either clears the editor or assigns a
 * DateTime, and GetValue reads the editor's DateTime back.
 */
using System;
using System.ComponentModel;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Reflection;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using Quarovan.Standard.Extensions;


namespace Quarovan.Standard.Forms.DExpress
{
    public class DateEditBinding : BaseControlBinding
    {
        DevExpress.XtraEditors.DateEdit dateEdit;
        
        public DateEditBinding(System.ComponentModel.Component component)
            : base(component)
        {
            // The cast throws InvalidCastException when the binding is given any component other
            // than a DateEdit.
            dateEdit = (DevExpress.XtraEditors.DateEdit)component;
        }

        public override void Initialize(BindPropertyInfo propertyInfo, params string[] properties)
        {
            // Null input is allowed only when the bound property info reports that it accepts
            // null.
            dateEdit.Properties.AllowNullInput = propertyInfo.AllowNullInput() ? DefaultBoolean.True : DefaultBoolean.False;
            dateEdit.Properties.HideSelection = true;
            
            dateEdit.EnterMoveNextControl = true;
            dateEdit.Leave += DateEditLeave;
            
            dateEdit.DateTimeChanged += DateEditValueChanged;

            base.Initialize(propertyInfo, properties);
        }

        /// <summary>
        /// A null value clears the editor; any other value must be a DateTime.
        /// </summary>
        public override void SetValue(object value)
        {
            if (value == null)
            {
                dateEdit.EditValue = null;
                return;
            }
            // This is an unboxing cast, so any non-null value other than a DateTime throws
            // InvalidCastException.
            dateEdit.DateTime = (DateTime)value;
        }

        public override object GetValue()
        {
            return dateEdit.DateTime;
        }

        private void DateEditValueChanged(object sender, EventArgs eventArgs)
        {
            RaiseValueChanged();
        }

        private void DateEditLeave(object sender, EventArgs e)
        {
            RaiseLeave();
            // Selection is cleared only after leave has been reported to the base binding.
            dateEdit.DeselectAll();
        }
    }
}
