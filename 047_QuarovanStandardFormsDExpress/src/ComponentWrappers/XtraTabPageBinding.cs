using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Quarovan.Standard;
using Quarovan.Standard.Forms.DExpress;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraCharts;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;

namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
    /// <summary>
    /// The XtraTabPageBinding class offers methods to automatically bind an XtraTabPage to a model
    /// </summary>
    public class XtraTabPageBinding : ScrollableControlBinding
    {
        /// <summary>
        /// Static and shared by all page bindings, so each tab control has one status whatever the
        /// number of bound pages. Entries are removed when their tab control is disposed.
        /// </summary>
        private static readonly Dictionary<XtraTabControl, TabControlStatus> tabControls =
            new Dictionary<XtraTabControl, TabControlStatus>();

        private readonly XtraTabPage tabPage;

        /// <summary>
        /// Constructs an instance of a XtraTabPageBinding
        /// </summary>
        /// <param name="component">The component for which to construct the binding.</param>
        public XtraTabPageBinding(Component component) : base(component)
        {
            tabPage = (XtraTabPage) component;

            // Only the first page binding of a control creates its status, so the preferred page
            // and styles come from that moment.
            if (!tabControls.ContainsKey(tabPage.TabControl))
            {
                XtraTabControl tabControl = tabPage.TabControl;
                tabControls[tabControl] = new TabControlStatus(tabControl);
                tabControl.Disposed += (sender, e) => tabControls.Remove(tabControl);
            }
        }

        /// <summary>
        /// Sets the visiblity of the bound control.
        /// </summary>
        /// <param name="visible">Indicates whether the control is visible or not</param>
        public override void SetVisible(bool visible)
        {
            try
            {
                // Updating stays set while visibility changes, so selections the control makes by
                // itself do not overwrite the page the user chose.
                tabControls[tabPage.TabControl].Updating = true;
                tabPage.PageVisible = visible;
                // When the user's preferred page becomes visible again it is selected once more.
                if (tabPage.PageVisible && tabPage == tabControls[tabPage.TabControl].PreferredTabPage)
                {
                    tabPage.TabControl.SelectedTabPage = tabPage;
                }

                // Headers are recounted after every change, since hiding one page can leave a
                // single visible page.
                tabControls[tabPage.TabControl].UpdateTabHeaders();
            }
            finally
            {
                // Cleared in finally so a failure here cannot block later user selections from
                // being recorded.
                tabControls[tabPage.TabControl].Updating = false;
            }
        }
    }

    /// <summary>
    /// The TabControlStatus class offers a class that maintains the status for a tabcontrol as a whole
    /// </summary>
    public class TabControlStatus
    {
        private readonly XtraTabControl tabControl;
        private readonly BorderStyles borderStyle;
        private readonly BorderStyles borderStylePage;
        private readonly LookAndFeelStyle style;
        private readonly object lockObject = new object();

        /// <summary>
        /// Constructs an instance of TabControlStatus for a given XtraTabControl
        /// </summary>
        /// <param name="tabControl">The tab for which this instance maintains status</param>
        public TabControlStatus(XtraTabControl tabControl)
        {
            this.tabControl = tabControl;
            // The styles are captured once at construction and restored by ShowTabHeaders, so
            // style changes made to the control later are lost when headers come back.
            PreferredTabPage = tabControl.SelectedTabPage;
            borderStyle = tabControl.BorderStyle;
            borderStylePage = tabControl.BorderStylePage;
            style = tabControl.LookAndFeel.Style;
            tabControl.SelectedPageChanged += tabControl_SelectedPageChanged;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is updating.
        /// </summary>
        public bool Updating { get; set; }

        /// <summary>
        /// Gets or sets the preferred tab page.
        /// </summary>
        public XtraTabPage PreferredTabPage { get; private set; }

        /// <summary>
        /// Updates the tab headers.
        /// </summary>
        public void UpdateTabHeaders()
        {
            lock (lockObject)
            {
                int visibleTabs = 0;
                foreach (XtraTabPage page in tabControl.TabPages)
                {
                    if (page.PageVisible)
                    {
                        visibleTabs++;
                    }
                }

                // Headers show only with two or more visible pages; with one page or none the
                // control looks like a plain panel.
                if (visibleTabs > 1)
                {
                    ShowTabHeaders();
                }
                else
                {
                    HideTabHeaders();
                }
            }
        }

        /// <summary>
        /// Handles the SelectedPageChanged event of the tabControl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DevExpress.XtraTab.TabPageChangedEventArgs"/> instance containing the event data.</param>
        private void tabControl_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            // Only selections made outside SetVisible count as the user's preference.
            if (!Updating) PreferredTabPage = e.Page;
        }

        /// <summary>
        /// Shows the tab headers.
        /// </summary>
        private void ShowTabHeaders()
        {
            tabControl.BorderStyle = borderStyle;
            tabControl.BorderStylePage = borderStylePage;
            tabControl.LookAndFeel.Style = style;
            tabControl.LookAndFeel.UseDefaultLookAndFeel = true;
            tabControl.ShowTabHeader = DefaultBoolean.True;
        }

        /// <summary>
        /// Hides the tab headers.
        /// </summary>
        private void HideTabHeaders()
        {
            tabControl.BorderStyle = BorderStyles.NoBorder;
            tabControl.BorderStylePage = BorderStyles.NoBorder;
            tabControl.LookAndFeel.Style = LookAndFeelStyle.Flat;
            tabControl.LookAndFeel.UseDefaultLookAndFeel = false;
            tabControl.ShowTabHeader = DefaultBoolean.False;
        }
    }
}
