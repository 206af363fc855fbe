/*
 * Shows the given text read-only in a disclaimer dialog, replacing each Environment.NewLine with
 * the Unicode line separator U+2028.
 */
using System.Windows.Forms;

namespace Quarovan.Standard.Forms.DExpress;

public partial class DisclaimerDialog : Form
{
    public DisclaimerDialog(string text)
    {
        InitializeComponent();

        disclaimerTextBox.Text = text.Replace(System.Environment.NewLine, "\u2028");

    }

    private void DisclaimerDialog_Load(object sender, System.EventArgs e)
    {

    }
}
