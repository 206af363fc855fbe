using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// A dialog that shows any control above an OK and Cancel button (or a single Close button);
    /// <see cref="DialogSupport"/> shows controls in it.
    /// </summary>
    public class EmptyDialog : XtraForm
    {
        private readonly Panel contentPanel = new Panel { Dock = DockStyle.Fill };
        private readonly FlowLayoutPanel buttonPanel = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
        private readonly SimpleButton cancelButton = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel };
        private readonly SimpleButton okButton = new SimpleButton { Text = "OK", DialogResult = DialogResult.OK };

        public EmptyDialog()
        {
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            MaximizeBox = false;
            buttonPanel.Controls.Add(cancelButton);
            buttonPanel.Controls.Add(okButton);
            Controls.Add(contentPanel);
            Controls.Add(buttonPanel);
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        /// <summary>
        /// Puts the control in the dialog, with the header as caption. Data, when given, is assigned
        /// to the control's bindings. With useControlSize the dialog takes the control's size; with
        /// hasCloseButton there is only a Close button.
        /// </summary>
        public void ShowControl(Control control, string header, object data, bool useControlSize, bool hasCloseButton)
        {
            contentPanel.Controls.Clear();
            Text = header;
            if (data != null)
            {
                BindSupport.Assign(control, data);
            }
            if (useControlSize)
            {
                ClientSize = new Size(control.Width, control.Height + buttonPanel.Height);
            }
            control.Dock = DockStyle.Fill;
            contentPanel.Controls.Add(control);
            okButton.Visible = !hasCloseButton;
            cancelButton.Text = hasCloseButton ? "Close" : "Cancel";
        }
    }
}
