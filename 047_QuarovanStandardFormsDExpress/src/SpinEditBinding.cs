/*
 * Binds a DevExpress SpinEdit to a numeric property. Initialize reads null-input permission and
 * the starting mask from the BindPropertyInfo and wires the events. SetValue blanks or clamps
 * values that are not numbers or are out of range, and it picks the mask for each value from
 * GetFormatForValue with the parent it was given. When the editor has no visible buttons, key
 * handlers block the arrow keys and turn plus and minus into sign rules. A flag lets KeyDown
 * cancel the KeyPress that follows it. The first SetValue also runs the leave handling when an
 * enclosing popup closes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Reflection;

namespace Quarovan.Standard.Forms.DExpress
{
    public class SpinEditBinding : BaseControlBinding
    {
        private readonly SpinEdit spinEdit;
        /// <summary>
        /// Set by the first SetValue, so the popup close-up hook is attached at most once.
        /// </summary>
        private bool popupDetected;
        private BindPropertyInfo propertyInfo;
        /// <summary>
        /// The parent from the last SetValue call, reused when SpinEditValueChanged recomputes the
        /// mask.
        /// </summary>
        private object parent;
        /// <summary>
        /// KeyDown clears this flag to swallow the next KeyPress, and that KeyPress sets it back to
        /// true.
        /// </summary>
        private bool handleKeyPress = true;

        public SpinEditBinding(Component component) : base(component)
        {
            spinEdit = (SpinEdit) component;            
        }

        public override HandleType HandleDelayed
        {
            get { return HandleType.LeftControl; }
        }

        public override void Initialize(BindPropertyInfo propertyInfo, params string[] properties)
        {
            this.propertyInfo = propertyInfo;            
            bool allowNullInput = propertyInfo.AllowNullInput();
            spinEdit.Properties.AllowNullInput = allowNullInput ? DefaultBoolean.True : DefaultBoolean.False;

            spinEdit.Properties.Mask.UseMaskAsDisplayFormat = true;            
            spinEdit.Properties.EditMask = propertyInfo.GetFormat();
            spinEdit.Properties.HideSelection = true;
            spinEdit.EnterMoveNextControl = true;
            // With no visible spin buttons, the mouse wheel is turned off and the keyboard
            // handlers take over the arrow and sign keys.
            if (spinEdit.Properties.Buttons.VisibleCount == 0)
            {
                spinEdit.Properties.AllowMouseWheel = false;
                spinEdit.KeyDown += SpinEditOnKeyDown;
                spinEdit.KeyPress += SpinEditOnKeyPress;
            }
            spinEdit.Leave += SpinEditLeave;            
            spinEdit.EditValueChanged += SpinEditValueChanged;
            // This test sees AllowMouseWheel after the buttonless branch may have turned it off,
            // so the enter and leave toggling is wired only when buttons are visible.
            if (spinEdit.Properties.AllowMouseWheel)
            {
                spinEdit.MouseLeave += SpinEditMouseLeave;
                spinEdit.MouseEnter += SpinEditMouseEnter;
            }
            base.Initialize(propertyInfo, properties);
        }

        public override void SetValue(object value, object parent)
        {   
            this.parent = parent;
            if (!popupDetected)
            {
                popupDetected = true;
                // Closing an enclosing popup runs SpinEditLeave, just as leaving the editor does.
                // The PopupContainerEdit comes from the container's Tag; without one, the
                // container's own CloseUp is used.
                var popupContainerControl = FormsSupport.GetParentOfType(spinEdit, typeof (PopupContainerControl)) as PopupContainerControl;
                if (popupContainerControl != null)
                {
                    var popupContainerEdit = popupContainerControl.Tag as PopupContainerEdit;
                    if (popupContainerEdit != null)
                    {
                        popupContainerEdit.CloseUp += SpinEditLeave;
                    }
                    else
                    {
                        popupContainerControl.PopupContainerProperties.CloseUp += SpinEditLeave;
                    }
                }
            }

            spinEdit.Properties.EditValueChangedFiringMode = EditValueChangedFiringMode.Default;
            // Only an int property gets integer editing; every other type, long and decimal
            // included, is edited as a floating value.
            spinEdit.Properties.IsFloatValue = propInfo.PropertyType != typeof (int);
            if (value != null)
            {
                spinEdit.Properties.DisplayFormat.FormatType = FormatType.Custom;
                spinEdit.Properties.EditFormat.FormatType = FormatType.Custom;
                // A string is not parsed; it blanks the editor, as NaN does.
                if (value is string)
                {
                    spinEdit.EditValue = null;
                }
                else if ((value is Double && double.IsNaN((double)value)) || (value is float && float.IsNaN((float)value)))
                {
                    spinEdit.EditValue = null;
                }
                else if (value is Double && (double.IsInfinity((double)value) || (double) value > Convert.ToDouble(decimal.MaxValue)))
                {
                    spinEdit.Value = Convert.ToDecimal(decimal.MaxValue);                    
                }
                else if (value is float && (float.IsInfinity((float)value) || (float) value > Convert.ToDouble(decimal.MaxValue)))
                {
                    spinEdit.Value = Convert.ToDecimal(decimal.MaxValue);
                }
                else if (value is Double && (double) value < Convert.ToDouble(decimal.MinValue))
                {
                    spinEdit.Value = decimal.MinValue;
                }
                else
                {
                    // Example: if the editor already shows 2.5 under the same mask, nothing is
                    // written and no change event fires. A new value, a blank editor or a
                    // different mask writes both, mask first.
                    decimal d = Convert.ToDecimal(value);
                    string mask = propertyInfo.GetFormatForValue(Convert.ToDouble(value), parent);
                    if (!d.Equals(spinEdit.Value) || null == spinEdit.EditValue || mask != spinEdit.Properties.EditMask)
                    {
                        spinEdit.Properties.EditMask = mask;
                        spinEdit.Value = d;
                    }
                }
            }
            else
            {
                // Null drops custom formatting and blanks the editor.
                spinEdit.Properties.DisplayFormat.FormatType = FormatType.None;
                spinEdit.Properties.EditFormat.FormatType = FormatType.None;
                spinEdit.EditValue = null;
            }
        }

        public override  object GetValue()
        {
            // Null is returned only when null input is allowed and the editor is blank; otherwise
            // the result is the decimal Value.
            if (spinEdit.Properties.AllowNullInput == DefaultBoolean.True)
            {
                if (spinEdit.EditValue == null)
                {
                    return null;
                }
            }
            return spinEdit.Value;
        }

        private void SpinEditOnKeyPress(object sender, KeyPressEventArgs keyPressEventArgs)
        {
            // Swallows this character when KeyDown asked for it, then re-arms the flag for the
            // next key.
            keyPressEventArgs.Handled = !handleKeyPress;
            handleKeyPress = true;
        }

        private void SpinEditValueChanged(object sender, EventArgs eventArgs)
        {
            // Recomputes the mask for the new value and restores the caret position around the
            // mask change before reporting the change.
            string mask = propertyInfo.GetFormatForValue(Convert.ToDouble(spinEdit.Value), parent);
            if (mask != spinEdit.Properties.EditMask)
            {
                int selectionStart = spinEdit.SelectionStart;
                spinEdit.Properties.EditMask = mask;
                if (selectionStart >= 0)
                {
                    spinEdit.SelectionStart = selectionStart;
                }
            }
            RaiseValueChanged();
        }

        private void SpinEditLeave(object sender, EventArgs e)
        {
            // Shared by Leave and popup CloseUp. It reports the value only if the user changed it,
            // and does nothing once the editor is disposed.
            if (!spinEdit.IsDisposed)
            {
                if (spinEdit.IsModified)
                {
                    RaiseValueChanged();
                }
                RaiseLeave();
            }
        }

        private void SpinEditOnKeyDown(object sender, KeyEventArgs e)
        {
            Keys pressedKey = e.KeyCode;
            // Up and Down never step the value, and both minus keys are marked handled; Handled
            // stays true if something already set it.
            e.Handled = pressedKey == Keys.Up || pressedKey == Keys.Down || pressedKey == Keys.Subtract ||
                        pressedKey == Keys.OemMinus || e.Handled;
            MakeValuePositiveOnPlusPressed(pressedKey);
            MakeValueNegativeOnMinusPressed(pressedKey);
        }

        private void MakeValuePositiveOnPlusPressed(Keys pressedKey)
        {
            bool processPlusAction = pressedKey == Keys.Add || pressedKey == Keys.Oemplus;
            if (processPlusAction)
            {
                bool valueIsNegative = spinEdit.Value < 0;
                if (valueIsNegative)
                {
                    // Example: with the value -12 and all of "-12" selected, the length goes from
                    // 3 to 2 and the start stays 0 through Math.Max. After the value becomes 12,
                    // the selection covers "12".
                    int includeMinusDecimal = spinEdit.SelectedText.Contains("-") ? -1 : 0;
                    int originalSelectionLength = spinEdit.SelectionLength + includeMinusDecimal;

                    // Moves one place left because the minus sign disappears.
                    int originalSelectionStart = Math.Max(0, spinEdit.SelectionStart - 1);

                    spinEdit.Value = Math.Abs(spinEdit.Value);
                    //Try to remain selection
                    spinEdit.SelectionLength = originalSelectionLength;
                    spinEdit.SelectionStart = originalSelectionStart;
                }    
            }            
        }

        private void MakeValueNegativeOnMinusPressed(Keys pressedKey)
        {
            bool processMinusAction = pressedKey == Keys.Subtract || pressedKey == Keys.OemMinus;
            if (processMinusAction)
            {
                bool valueIsNegative = spinEdit.Value < 0;
                // On a negative value, minus without the sign selected swallows the KeyPress, so
                // the value stays negative.
                if (valueIsNegative && !spinEdit.SelectedText.Contains("-"))
                {                    
                    PreventKeyPressPropagation();
                }
            }
        }

        private void PreventKeyPressPropagation()
        {
            handleKeyPress = false;
        }

        private void SpinEditMouseLeave(object sender, EventArgs e)
        {
            ((SpinEdit)sender).Properties.AllowMouseWheel = false;
        }

        private void SpinEditMouseEnter(object sender, EventArgs e)
        {
            ((SpinEdit)sender).Properties.AllowMouseWheel = spinEdit.Properties.Buttons.VisibleCount > 0;
        }
    }
}
