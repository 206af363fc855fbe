/*
 * Binds a DevExpress DateEdit to a date property. Initialize configures the editor and hooks its
 * events, SetValue and GetValue move the date in and out, and date changes and focus loss are
 * reported as ValueChanged and Leave.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using Quarovan.Standard.Reflection;

namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
    public class DateEditBinding : BaseControlBinding
    {
        #region Fields

        private readonly DateEdit dateEdit;

        #endregion

        #region Constructors

        public DateEditBinding(Component component) : base(component)
        {
            dateEdit = (DateEdit) component;
        }
        #endregion
        public override void Initialize(BindPropertyInfo propertyInfo, params string[] properties)
        {
            // Empty input is accepted only when the bound property allows null.
            dateEdit.Properties.AllowNullInput = propertyInfo.AllowNullInput()
                                                     ? DefaultBoolean.True
                                                     : DefaultBoolean.False;
            dateEdit.Properties.HideSelection = true;
            // Enter moves focus on to the next control, as Tab does.
            dateEdit.EnterMoveNextControl = true;

            dateEdit.Leave += DateEditLeave;
            dateEdit.DateTimeChanged += DateEditValueChanged;

            // The base call comes last and stores the property info for the shared helpers.
            base.Initialize(propertyInfo, properties);
        }

        /// <summary>
        /// A null value clears the editor; the cast throws on a value that is not a DateTime.
        /// </summary>
        public override void SetValue(object value)
        {
            if (value == null)
            {
                dateEdit.EditValue = null;
                return;
            }
            dateEdit.DateTime = (DateTime) value;
        }

        public override object GetValue()
        {
            return dateEdit.DateTime;
        }

        #region Helper methods

        private void DateEditValueChanged(object sender, EventArgs eventArgs)
        {
            RaiseValueChanged();
        }

        private void DateEditLeave(object sender, EventArgs e)
        {
            // Listeners see Leave first, then the selection is cleared so no highlighted text
            // stays in the unfocused editor.
            RaiseLeave();
            dateEdit.DeselectAll();
        }

        #endregion
    }
}
