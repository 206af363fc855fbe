using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Validation;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using IFormattable = System.IFormattable;

namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
    /// <summary>
    /// <see cref="TextEditBinding"/> handles a single component,
    /// attempting to map it to a bindable property.
    /// </summary>
    public class TextEditBinding : BaseControlBinding
    {
        private readonly TextEdit textEdit;

        private BindPropertyInfo propertyInfo;
        private bool checkNumeric = false;

        private bool popupDetected;

        private string lastValidText = string.Empty;

        /// <summary>
        /// Create <see cref="TextEditBinding"/> for given component.
        /// </summary>
        /// <param name="component">Checks to see if given component is supported.</param>
        public TextEditBinding(Component component) : base(component)
        {
            // The cast accepts TextEdit and derived editors such as MemoEdit.
            textEdit = (TextEdit) component;
        }

        /// <summary>
        /// The delayed way of dealing with editing.
        /// </summary>
        public override HandleType HandleDelayed
        {
            get { return HandleType.LeftControl; }
        }

        /// <summary>
        /// Initialize the binding for this component, could be for validation purposes.
        /// </summary>
        /// <param name="propertyInfo">The information about the property.</param>
        /// <param name="properties">Any additional properties.</param>
        public override void Initialize(BindPropertyInfo propertyInfo, params string[] properties)
        {
            this.propertyInfo = propertyInfo;

            textEdit.Properties.AllowNullInput = propertyInfo.AllowNullInput()
                ? DefaultBoolean.True
                : DefaultBoolean.False;

            textEdit.Properties.HideSelection = true;

            textEdit.EnterMoveNextControl = true;
            // override if memo and multi-line, so use enter as well
            if (textEdit is MemoEdit && ((MemoEdit) textEdit).Properties.AcceptsReturn)
            {
                textEdit.EnterMoveNextControl = false;
            }

            textEdit.Leave += TextEditLeave;
            textEdit.EditValueChanged += TextEditValueChanged;

            // Only double and int, plain or nullable, are right-aligned and checked for numeric
            // input. Float and decimal are edited as plain text.
            if (propertyInfo.PropertyType == typeof(double) ||
                propertyInfo.PropertyType == typeof(double?) ||
                propertyInfo.PropertyType == typeof(int) ||
                propertyInfo.PropertyType == typeof(int?))
            {
                textEdit.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
                checkNumeric = true;
            }
            else
            {
                textEdit.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Near;
            }

            base.Initialize(propertyInfo, properties);
        }

        /// <summary>
        /// Set value for this component, according to actual value of property.
        /// </summary>
        /// <param name="value">The actual value of property that this component is bind to.</param>
        /// <param name="parent">The actual value of the parent.</param>
        public override void SetValue(object value, object parent)
        {
            HandleWithinPopupContainer();

            // Null and NaN are both shown as empty text.
            if (value == null || Double.NaN.Equals(value))
            {
                value = string.Empty;
            }

            string text = value.ToString();
            if (value is IFormattable)
            {
                string format = propInfo.GetFormat(parent);
                // For doubles the mask follows the value-dependent format, and it is also used for
                // display.
                if (value is double)
                {
                    format = propertyInfo.GetFormatForValue((double) value, parent);
                    textEdit.MaskBox.Mask.EditMask = format;
                    textEdit.MaskBox.Mask.UseMaskAsDisplayFormat = true;
                }

                // Formatting uses the current thread culture, so the text matches the user's
                // locale.
                text = ((IFormattable) value).ToString(format, Thread.CurrentThread.CurrentCulture);
            }

            // Text is assigned only when it differs, so the caret is not reset and no change event
            // is raised when nothing changed.
            if (textEdit.Text != text)
            {
                textEdit.Text = text;
            }

            // The shown text becomes the fallback that TextEditLeave restores after invalid
            // numeric input.
            lastValidText = textEdit.Text;
        }

        /// <summary>
        /// Get current value for this component, so it could be set as value for property.
        /// </summary>
        /// <returns>Current value for this component.</returns>
        public override object GetValue()
        {
            if (checkNumeric)
            {
                if (HasValidNumericValue(textEdit.Text))
                {
                    return GetNumericValue(textEdit.Text);
                }
                // empty or no numeric value has double.Nan as value
                return Double.NaN;
            }
            return textEdit.Text;
        }

        /// <summary>
        /// Set the enabled state for this component, according to actual state of property.
        /// </summary>
        /// <param name="enabled">The actual state of any locking property.</param>
        public override void SetEnabled(bool enabled)
        {
            if (textEdit is MemoEdit)
            {
                ((MemoEdit) textEdit).Properties.ReadOnly = !enabled;
            }
            else
            {
                Type type = propInfo.PropertyType;
                // Property types outside this list are never editable, whatever the enabled state
                // passed in.
                if (type != typeof(double) && type != typeof(double?) &&
                    type != typeof(int) && type != typeof(int?) &&
                    type != typeof(float) && type != typeof(float?) &&
                    type != typeof(decimal) && type != typeof(decimal?) &&
                    type != typeof(string))
                {
                    base.SetEnabled(false);
                    return;
                }

                base.SetEnabled(enabled);
            }
        }

        private void TextEditValueChanged(object sender, EventArgs eventArgs)
        {
            // Invalid numeric text is not recorded and not pushed, so the property keeps its last
            // valid value while the user types.
            if ((!checkNumeric) || HasValidNumericValue(textEdit.Text))
            {
                lastValidText = textEdit.Text;
                RaiseValueChanged();
            }
        }

        // Handles the case that this component is editing a property inside a popup container manager.
        // Closing the manager will save the value.
        private void HandleWithinPopupContainer()
        {
            // only try to find a parent one time
            if (!popupDetected)
            {
                // The flag is set before the search, so the lookup runs only on the first
                // SetValue.
                popupDetected = true;

                // while setting up this component only, check if this is inside a popup container manager.
                // if so then add closeup event.
                Control parentControl = FormsSupport.GetParentOfType(textEdit, typeof(PopupContainerControl));
                if (parentControl is PopupContainerControl popupContainerControl)
                {
                    PopupContainerEdit popupEdit = popupContainerControl.Tag as PopupContainerEdit;
                    if (popupEdit != null)
                    {
                        // The control is a popupEdit's content, so use the PopupContainerEdit.CloseUp event
                        popupEdit.CloseUp += TextEditLeave;
                    }
                    else
                    {
                        // The control is a popup control's or popup form's content, so use the PopupContainerControl.CloseUp event
                        popupContainerControl.PopupContainerProperties.CloseUp += TextEditLeave;
                    }
                }
            }
        }

        // Handles leaving the current control; need to set value back to a clean value if need be.
        private void TextEditLeave(object sender, EventArgs e)
        {
            // Invalid numeric text is replaced by the last valid text when focus leaves.
            if (checkNumeric && !HasValidNumericValue(textEdit.Text))
            {
                textEdit.Text = GetDoubleString(lastValidText);
            }

            if (!checkNumeric || HasValidNumericValue(textEdit.Text))
            {
                // RaiseLeave fires here only when the value was modified, so an unmodified leave
                // raises nothing.
                if (textEdit.IsModified)
                {
                    // hand over
                    RaiseValueChanged();

                    RaiseLeave();
                }
            }

            // The modified flag is cleared after each leave, so the next leave pushes only new
            // edits.
            textEdit.IsModified = false;

            // remove selection, if it was entirely selected
            textEdit.DeselectAll();
        }
    }
}
