/*
 * Binds an XtraTabControl: the constructor cast requires that type, and SetVisible writes the tab
 * control's Visible property directly.
 */
using System.ComponentModel;
using System.Windows.Forms;

using DevExpress.XtraTab;

namespace Quarovan.Standard.Forms.DExpress
{
    public class XtraTabControlBinding : ScrollableControlBinding
    {
        private XtraTabControl tabControl;

        public XtraTabControlBinding(Component component) : base(component)
        {
            tabControl = (XtraTabControl) component;
        }
        public override void SetVisible(bool visible)
        {
            tabControl.Visible = visible;
        }
    }
}
