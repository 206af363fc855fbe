/*
 * Adapts container components. ScrollableControlBinding turns enabling requests into no-ops, and
 * its two subclasses map visibility onto a DevExpress DockPanel or XtraTabPage; the DockPanel
 * subclass also maps the label onto the panel caption.
 */
using System.ComponentModel;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraTab;
using Quarovan.Standard.Forms;

namespace Quarovan.Standard.Forms.DExpress
{
    public class ScrollableControlBinding : ControlBinding
    {
        public ScrollableControlBinding(Component component) : base(component)
        {
        }

        /// <summary>
        /// This is left empty, so enabling requests have no effect on these containers or on any
        /// subclass that does not override it.
        /// </summary>
        public override void SetEnabled(bool enabled)
        {
        }
    }

    public class DockPanelBinding : ScrollableControlBinding
    {
        private readonly DockPanel dockPanel;

        public DockPanelBinding(Component component) : base(component)
        {
            dockPanel = (DockPanel)component;
        }

        public override void SetVisible(bool visible)
        {
            // Visibility changes only while the panel belongs to a dock manager; otherwise the
            // request is ignored.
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

    public class XtraTabPageBinding : ScrollableControlBinding
    {
        private readonly XtraTabPage tabPage;

        public XtraTabPageBinding(Component component) : base(component)
        {
            tabPage = (XtraTabPage)component;
        }

        public override void SetVisible(bool visible)
        {
            tabPage.PageVisible = visible;
        }
    }
}
