/*
 * Shows a control inside one of two shared host dialogs, so that one dialog can open a second one
 * on top of itself. A static flag picks the free host. Binding's forced begin-action is switched
 * off while a dialog is open and switched back on when it closes.
 */
using System.Windows.Forms;

namespace Quarovan.Standard.Forms.DExpress
{
    public static class DialogSupport
    {
        private static readonly EmptyDialog emptyDialog = new EmptyDialog();
        private static readonly EmptyDialog emptyDialog2 = new EmptyDialog();
        private static bool firstDialogUsed = false;

        public static DialogResult ShowAsDialog(Control control, string header = "", object data = null, bool useControlSize = false, bool hasCloseButton = false)
        {
            Delayed.EndDelay();
            // A nested call made while the first host is still open gets the second host.
            EmptyDialog dialog = firstDialogUsed ? emptyDialog2 : emptyDialog;
            try
            {
                BindSupport.ForceBeginAction = false;
                if (dialog == emptyDialog)
                {
                    firstDialogUsed = true;
                }
                dialog.ShowControl(control, header, data, useControlSize, hasCloseButton);
                return dialog.ShowDialog();
            }
            finally
            {
                if (dialog == emptyDialog)
                {
                    firstDialogUsed = false;
                }

                BindSupport.ForceBeginAction = true;
            }
        }
    }
}
