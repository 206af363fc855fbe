/*
 * Binds a DevExpress DockPanel, mapping visibility to its dock visibility and the label to its
 * caption text.
 */
using System.ComponentModel;

using DevExpress.XtraBars.Docking;

namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
    public class DockPanelBinding : ScrollableControlBinding
    {
        private readonly DockPanel dockPanel;

        public DockPanelBinding(Component component)
            : base(component)
        {
            dockPanel = (DockPanel)component;
        }

        public override void SetVisible(bool visible)
        {
            // Without a DockManager the request is ignored; false maps to Hidden rather than
            // AutoHide.
            if (dockPanel.DockManager != null)
            {
                dockPanel.Visibility = visible ? DockVisibility.Visible : DockVisibility.Hidden;
            }
        }

        public override void SetLabel(string text)
        {
            dockPanel.Text = text;
        }
    }
}
