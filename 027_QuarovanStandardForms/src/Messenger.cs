using System.Windows.Forms;

namespace Quarovan.Standard.Forms
{
    /// <summary>
    /// Shows messages to the user in a message box.
    /// </summary>
    public static class Messenger
    {
        /// <summary>
        /// Shows a message with only an OK button and the product name as caption.
        /// </summary>
        public static DialogResult Show(string text)
        {
            return Show(text, About.Product, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Shows a message and returns the button the user chose.
        /// </summary>
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }
    }
}
