/*
 * HandleNumpadKeys hooks or unhooks two static handlers on a control: KeyDown records whether the
 * pressed key is the keypad's decimal key, and the KeyPress that follows replaces the typed
 * character. The flag is static, shared by every hooked control.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// Makes the numeric keypad's decimal key type the culture's decimal separator in a control
    /// that edits numbers, whatever the keyboard layout sends.
    /// </summary>
    public static class KeyboardSupport
    {
        /// <summary>
        /// Add and Remove report whether the set changed, so calling twice with the same flag never
        /// subscribes or unsubscribes the handlers twice.
        /// </summary>
        private static readonly HashSet<Control> numpadControls = new HashSet<Control>();

        public static void HandleNumpadKeys(Control control, bool supportsNumPad)
        {
            if (supportsNumPad && numpadControls.Add(control))
            {
                control.KeyDown += ControlKeyDown;
                control.KeyPress += ControlKeyPress;
            }
            else if (!supportsNumPad && numpadControls.Remove(control))
            {
                control.KeyDown -= ControlKeyDown;
                control.KeyPress -= ControlKeyPress;
            }
        }

        private static bool decimalKeyDown;

        private static void ControlKeyDown(object sender, KeyEventArgs e)
        {
            decimalKeyDown = e.KeyCode == Keys.Decimal;
        }

        private static void ControlKeyPress(object sender, KeyPressEventArgs e)
        {
            if (decimalKeyDown)
            {
                // A KeyChar holds one character, so only the separator's first is used; resetting
                // the flag changes one key press only.
                e.KeyChar = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];
                decimalKeyDown = false;
            }
        }
    }
}
