/*
 * Event arguments carrying one settable Windows Forms Control.
 */
using System.Windows.Forms;

namespace Quarovan.Standard.Forms.DExpress
{
    public class ToolTipVisibilityEventArgs : System.EventArgs 
    {
        public Control Control { get; set; }
    }

}
