using System;
using System.ComponentModel;
using System.Windows.Forms;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Validation;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Keys = System.Windows.Forms.Keys;

namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
    /// <summary>
    /// <see cref="SpinEditBinding"/> handles a single component,
    /// attempting to map it to a bindable property.
    /// </summary>
    public class SpinEditBinding : BaseControlBinding
    {
        private readonly SpinEdit spinEdit;

        private bool popupDetected;
        private BindPropertyInfo propertyInfo;
        private object parent;
        private bool handleKeyPress = true;

        /// <summary>
        /// Create <see cref="SpinEditBinding"/> for given component.
        /// </summary>
        /// <param name="component">Checks to see if given component is supported.</param>
        public SpinEditBinding(Component component) : base(component)
        {
            // The cast throws InvalidCastException if the component is not a SpinEdit, so only
            // SpinEdit instances may reach this constructor.
            spinEdit = (SpinEdit) component;
        }

        /// <summary>
        /// Add additional handling through OnKeyDown events.
        /// This is required for specific behavior, such as negative values AND null support.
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

            // Null input is allowed only when the bound property permits it; GetValue relies on
            // this setting to decide whether an empty editor yields null.
            bool allowNullInput = propertyInfo.AllowNullInput();
            spinEdit.Properties.AllowNullInput = allowNullInput ? DefaultBoolean.True : DefaultBoolean.False;

            spinEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
            spinEdit.Properties.EditMask = propertyInfo.GetFormat();
            spinEdit.Properties.HideSelection = true;

            // Enter moves focus to the next control, which also fires Leave and so commits the
            // value through SpinEditLeave.
            spinEdit.EnterMoveNextControl = true;

            // Only when spinEdit doesn't contain any buttons, process the key down events
            if (spinEdit.Properties.Buttons.VisibleCount == 0)
            {
                // During editing, the mouse wheel interferes with the up-down key presses. Hence, disable the mouse wheel.
                spinEdit.Properties.AllowMouseWheel = false;

                // Key handlers are attached only when the editor shows no spin buttons, so the
                // custom sign and arrow-key handling applies only to button-less editors.
                spinEdit.KeyDown += SpinEditOnKeyDown;
                spinEdit.KeyPress += SpinEditOnKeyPress;
            }

            // Leave is the point where a pending modification is pushed back to the property.
            spinEdit.Leave += SpinEditLeave;
            spinEdit.EditValueChanged += SpinEditValueChanged;

            // This test runs after the wheel may have been switched off above, so the enter/leave
            // toggling is only wired for editors that kept spin buttons.
            if (spinEdit.Properties.AllowMouseWheel)
            {
                // Only during editing, disable the mouse wheel. When the spin edit is not in edit mode, enable the mouse wheel.
                spinEdit.MouseLeave += SpinEditMouseLeave;
                spinEdit.MouseEnter += SpinEditMouseEnter;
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
            // The parent is stored so that SpinEditValueChanged can pick a format for the new
            // value using the same parent.
            this.parent = parent;

            // only try to find a parent one time
            if (!popupDetected)
            {
                // The flag is set before the search, so the popup lookup runs once even if no
                // popup container is found.
                popupDetected = true;

                // while setting up this component only, check if this is inside a popup container manager.
                // if so then add closeup event.
                Control parentControl = FormsSupport.GetParentOfType(spinEdit, typeof(PopupContainerControl));
                if (parentControl is PopupContainerControl popupContainerControl)
                {
                    PopupContainerEdit popupEdit = popupContainerControl.Tag as PopupContainerEdit;
                    if (popupEdit != null)
                    {
                        // The control is a popupEdit's content, so use the PopupContainerEdit.CloseUp event
                        popupEdit.CloseUp += SpinEditLeave;
                    }
                    else
                    {
                        // The control is a popup control's or popup form's content, so use the PopupContainerControl.CloseUp event
                        popupContainerControl.PopupContainerProperties.CloseUp += SpinEditLeave;
                    }
                }
            }

            // The firing mode is reset on every call, undoing any buffered mode so the value
            // assignment below is reported right away.
            spinEdit.Properties.EditValueChangedFiringMode = EditValueChangedFiringMode.Default;
            // Any property type other than int, including nullable int, is edited as a floating
            // value.
            spinEdit.Properties.IsFloatValue = propInfo.PropertyType != typeof(int);
            if (value != null)
            {
                spinEdit.Properties.DisplayFormat.FormatType = FormatType.Custom;
                spinEdit.Properties.EditFormat.FormatType = FormatType.Custom;

                if (value is string)
                {
                    // A string value cannot be shown as a number, so the editor is cleared
                    // instead.
                    spinEdit.EditValue = null;
                    return;
                }

                if ((value is double && Double.IsNaN((double) value)) || (value is float && Single.IsNaN((float) value)))
                {
                    // NaN has no decimal form and Convert.ToDecimal would throw, so NaN is shown
                    // as empty.
                    spinEdit.EditValue = null;
                    return;
                }

                if (value is double &&
                    (Double.IsInfinity((double) value) || (double) value > Convert.ToDouble(decimal.MaxValue)))
                {
                    // Infinity and values above decimal.MaxValue would overflow Convert.ToDecimal,
                    // so they are clamped to decimal.MaxValue.
                    spinEdit.Value = Convert.ToDecimal(decimal.MaxValue);
                    return;
                }

                if (value is double && (double) value < Convert.ToDouble(decimal.MinValue))
                {
                    spinEdit.Value = decimal.MinValue;
                    return;
                }

                if (value is float &&
                    (Single.IsInfinity((float) value) || (double) (float) value > Convert.ToDouble(decimal.MaxValue)))
                {
                    spinEdit.Value = Convert.ToDecimal(decimal.MaxValue);
                    return;
                }

                // Convert.ToDecimal throws OverflowException for floats below decimal.MinValue and
                // for non-numeric types that reach this point.
                var converted = Convert.ToDecimal(value);
                string ef = propertyInfo.GetFormatForValue(Convert.ToDouble(value), parent);

                // The editor is written only when the value, the empty state or the mask differs,
                // so a redundant SetValue does not reset the caret or raise EditValueChanged.
                if (converted != spinEdit.Value || spinEdit.EditValue == null || ef != spinEdit.Properties.EditMask)
                {
                    // The mask is set before the value so the new value is shown in its
                    // value-dependent format.
                    spinEdit.Properties.EditMask = ef;
                    spinEdit.Value = converted;
                }
            }
            else
            {
                // A null value drops the custom format, so the empty editor shows no formatted
                // placeholder.
                spinEdit.Properties.DisplayFormat.FormatType = FormatType.None;
                spinEdit.Properties.EditFormat.FormatType = FormatType.None;

                spinEdit.EditValue = null;
            }
        }

        /// <summary>
        /// Get current value for this component, so it could be set as value for property.
        /// </summary>
        /// <returns>Current value for this component.</returns>
        public override object GetValue()
        {
            // The editor returns null only when null input is allowed; otherwise an empty editor
            // yields its Value.
            if (spinEdit.Properties.AllowNullInput == DefaultBoolean.True && spinEdit.EditValue == null)
            {
                return null;
            }

            return spinEdit.Value;
        }

        private void SpinEditOnKeyPress(object sender, KeyPressEventArgs keyPressEventArgs)
        {
            // The key press is suppressed only when a preceding KeyDown cleared the flag, and the
            // flag is reset here so only that one key press is dropped.
            keyPressEventArgs.Handled = !handleKeyPress;
            handleKeyPress = true; // Reset the handleKeyPress flag.
        }

        private void SpinEditValueChanged(object sender, EventArgs eventArgs)
        {
            // The format can depend on the value itself, so the mask is recomputed after every
            // change.
            var ef = propertyInfo.GetFormatForValue(Convert.ToDouble(spinEdit.Value), parent);
            if (ef != spinEdit.Properties.EditMask)
            {
                // Changing the mask moves the caret, so its position is saved and restored; a
                // negative position is left alone.
                var selectionStart = spinEdit.SelectionStart;
                spinEdit.Properties.EditMask = ef;
                if (selectionStart >= 0)
                {
                    spinEdit.SelectionStart = selectionStart;
                }
            }

            RaiseValueChanged();
        }

        private void SpinEditLeave(object sender, EventArgs e)
        {
            // CloseUp of a popup can arrive after the editor is disposed, so disposed editors are
            // skipped.
            if (!spinEdit.IsDisposed)
            {
                // The value is pushed only when the user modified it, but RaiseLeave fires on
                // every leave.
                if (spinEdit.IsModified)
                {
                    RaiseValueChanged();
                }

                RaiseLeave();
            }
        }

        private void SpinEditOnKeyDown(object sender, KeyEventArgs e)
        {
            var keyPressed = e.KeyCode;
            // Up and Down are swallowed, which stops arrow-key spinning. The minus keys are also
            // swallowed so the sign logic below controls them; the existing Handled state is kept.
            e.Handled = keyPressed == Keys.Up || keyPressed == Keys.Down || keyPressed == Keys.OemMinus ||
                        keyPressed == Keys.Subtract || e.Handled;

            MakeValuePositiveOnPlusPressed(keyPressed);
            MakeValueNegativeOnMinusPressed(keyPressed);
        }

        private void MakeValuePositiveOnPlusPressed(Keys pressedKey)
        {
            if ((pressedKey == Keys.Add || pressedKey == Keys.Oemplus) && spinEdit.Value < 0)
            {
                // If the selection includes the minus sign, the selection shrinks by one character
                // after the sign is removed.
                int extraChars = spinEdit.SelectedText.Contains("-") ? -1 : 0;
                var newSelectionEnd = spinEdit.SelectionLength + extraChars;
                // Removing the sign shifts the text one character left, so the caret moves back by
                // one, but never below zero.
                var newSelectionStart = Math.Max(0, spinEdit.SelectionStart - 1);
                spinEdit.Value = Math.Abs(spinEdit.Value);
                spinEdit.SelectionLength = newSelectionEnd;
                spinEdit.SelectionStart = newSelectionStart;
            }
        }

        private void MakeValueNegativeOnMinusPressed(Keys pressedKey)
        {
            // Minus on a value that is already negative is blocked unless the selection covers the
            // sign. Typing it would otherwise flip the value positive.
            if ((pressedKey == Keys.OemMinus || pressedKey == Keys.Subtract) && spinEdit.Value < 0 &&
                !spinEdit.SelectedText.Contains("-"))
            {
                PreventKeyPressPropagation(); // to prevent "adding" of a minus sign: otherwise, a sign swap would occur.
            }
        }

        private void PreventKeyPressPropagation()
        {
            handleKeyPress = false; // to prevent "adding" of a minus sign: otherwise, a sign swap would occur.
        }

        private void SpinEditMouseLeave(object sender, EventArgs e)
        {
            // Disable the mouse wheel during editing, as it interferes with the up-down key presses.
            ((SpinEdit) sender).Properties.AllowMouseWheel = false;
        }

        private void SpinEditMouseEnter(object sender, EventArgs e)
        {
            // When not editing, enable the mouse wheel.
            ((SpinEdit) sender).Properties.AllowMouseWheel = spinEdit.Properties.Buttons.VisibleCount > 0;
        }
    }
}
