using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// A panel holding one button that runs a method of the bound object.
    /// </summary>
    public class PanelAction : UserControl
    {
        public PanelAction()
        {
            Button = new SimpleButton { Dock = DockStyle.Left, Width = 120 };
            Controls.Add(Button);
            Height = 26;
        }

        public SimpleButton Button { get; }
    }
}
