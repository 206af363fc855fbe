/*
 * Binds a DevExpress TextEdit or MemoEdit to a text or numeric property. For int and double
 * properties, nullable or not, it right-aligns the text and raises changes only for text that
 * parses as a number. It keeps the last valid text and restores it on leave, and GetValue returns
 * the parsed number or NaN. Leaving the editor, or closing a hosting popup found on the first
 * SetValue, commits modified text by raising value-changed and then leave.
 */
using System;
using System.ComponentModel;
using System.Resources;
using Quarovan.Standard.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Extensions;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraBars;
using System.Windows.Forms;

namespace Quarovan.Standard.Forms.DExpress
{
    public class TextEditBinding : BaseControlBinding
    {
        /// <summary>
        /// This is kept from Initialize; SetValue uses it to pick a format for each double value.
        /// </summary>
        private Quarovan.Standard.Reflection.BindPropertyInfo propertyInfo;
        private DevExpress.XtraEditors.TextEdit textEdit;
        /// <summary>
        /// This is set in Initialize for int and double properties, nullable or not, and turns on
        /// validation in the change, leave and GetValue paths.
        /// </summary>
        private bool checkNumeric;
        /// <summary>
        /// Holds the last text that passed validation or was set by SetValue, and is restored on
        /// leave when the current text is not numeric.
        /// </summary>
        private string lastValidText = string.Empty;
        /// <summary>
        /// Ensures that the popup search in HandleWithinPopupContainer runs only once per binding.
        /// </summary>
        private bool popupDetected;

        public TextEditBinding(System.ComponentModel.Component component)
            : base(component)
        {
            textEdit = (DevExpress.XtraEditors.TextEdit)component;
        }

        public override HandleType HandleDelayed
        {
            get
            {
                return HandleType.LeftControl;
            }
        }

        public override void Initialize(Quarovan.Standard.Reflection.BindPropertyInfo propertyInfo, params string[] properties)
        {
            this.propertyInfo = propertyInfo;

            textEdit.Properties.AllowNullInput = propertyInfo.AllowNullInput() ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;
            textEdit.Properties.HideSelection = true;

            textEdit.EnterMoveNextControl = true;
            if (textEdit is MemoEdit)
            {
                var memo = (MemoEdit)textEdit;
                // A memo that accepts Return keeps the Enter key for new lines instead of moving
                // focus.
                if (memo.Properties.AcceptsReturn)
                {
                    textEdit.EnterMoveNextControl = false;
                }
            }

            textEdit.Leave += TextEditLeave;
            textEdit.EditValueChanged += TextEditValueChanged;

            if (propertyInfo.PropertyType == typeof(double) || propertyInfo.PropertyType == typeof(double?)
                || propertyInfo.PropertyType == typeof(int) || propertyInfo.PropertyType == typeof(int?))
            {
                textEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                checkNumeric = true;
            }
            else
            {
                textEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            }

            base.Initialize(propertyInfo, properties);
        }

        private void TextEditValueChanged(object sender, EventArgs eventArgs)
        {
            // Invalid numeric text typed so far is ignored here: it neither updates lastValidText
            // nor raises a change.
            if (!checkNumeric || HasValidNumericValue(textEdit.Text))
            {
                lastValidText = textEdit.Text;
                RaiseValueChanged();
            }
        }

        public override void SetValue(object value, object parent)
        {
            // This runs on every SetValue, but only the first call does the popup search.
            HandleWithinPopupContainer(); 

            // Null and NaN both show as empty text; Equals matches only a boxed double NaN.
            if (value == null || Double.NaN.Equals(value))
            {
                value = string.Empty;
            }

            var text = value.ToString();
            // Formattable values use the property's format. A double replaces it with a format
            // chosen for that value and also sets it as the display mask.
            if (value is IFormattable)
            {
                var format = propInfo.GetFormat(parent);
                if (value is double)
                {
                    format = propertyInfo.GetFormatForValue((double) value, parent);
                    textEdit.MaskBox.Mask.EditMask = format;
                    textEdit.MaskBox.Mask.UseMaskAsDisplayFormat = true;
                }

                // Formatting uses the current thread's culture.
                text = ((IFormattable) value).ToString(format, System.Threading.Thread.CurrentThread.CurrentCulture);
            }

            if (textEdit.Text != text)
            {
                textEdit.Text = text;
            }

            // The shown text becomes the fallback that TextEditLeave restores.
            lastValidText = textEdit.Text;
        }

        private void HandleWithinPopupContainer()
        {
            if (!popupDetected)
            {
                popupDetected = true;
                // Searches the editor's ancestors for a PopupContainerControl; finding none means
                // the editor is not inside a popup.
                var popupControl = FormsSupport.GetParentOfType(textEdit, typeof (PopupContainerControl)) as PopupContainerControl;
                if (popupControl != null)
                {
                    // PopupContainerEditBinding stores its editor in the popup's Tag, so closing
                    // that popup is handled like leaving this editor.
                    var pEdit = popupControl.Tag as PopupContainerEdit;
                    if( pEdit != null)
                    {
                        pEdit.CloseUp += TextEditLeave;
                    }
                    else
                    {
                        // Without such an editor, the popup's own properties supply the CloseUp
                        // event.
                        var properties = popupControl.PopupContainerProperties;
                        properties.CloseUp += TextEditLeave;
                    }
                }
            }
        }

        public override object GetValue()
        {
            if (checkNumeric)
            {
                // Invalid numeric text reads as double.NaN, even for int properties.
                return HasValidNumericValue(textEdit.Text) ? GetNumericValue(textEdit.Text) : double.NaN;
            }

            return textEdit.Text;
        }

        public override void SetEnabled(bool enabled)
        {
            if (textEdit is MemoEdit)
            {
                ((MemoEdit) textEdit).Properties.ReadOnly = !enabled;
            }
            else
            {
                Type type = propInfo.PropertyType;
                // Numeric, decimal and string properties follow the requested state; every other
                // property type is disabled regardless of the request.
                if (type == typeof (double)
                    || type == typeof (double?)
                    || type == typeof (int)
                    || type == typeof (int?)
                    || type == typeof (float)
                    || type == typeof (float?)
                    || type == typeof (decimal)
                    || type == typeof (decimal?)
                    || type == typeof (string))
                {
                    base.SetEnabled(enabled);
                    return;
                }

                base.SetEnabled(false);
            }
        }

        private void TextEditLeave(object sender, EventArgs e)
        {
            if (checkNumeric && !HasValidNumericValue(textEdit.Text))
            {
                // Invalid numeric text is replaced by the last valid text before the commit check
                // below.
                textEdit.Text = GetDoubleString(lastValidText);
            }

            // A change is reported only for valid text that the user modified, and value-changed
            // is raised before leave.
            if (!checkNumeric || HasValidNumericValue(textEdit.Text))
            {
                if (textEdit.IsModified)
                {
                    RaiseValueChanged();
                    RaiseLeave();
                }
            }

            // IsModified is cleared in every case, so the next leave reports only new edits.
            textEdit.IsModified = false;
            textEdit.DeselectAll();
        }
    }
}
