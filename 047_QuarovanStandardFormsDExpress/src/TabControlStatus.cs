using DevExpress.XtraTab;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// Class that handles a tabcontrol state concerning the layout of the tabcontrol. Taken from Rover.
    /// The idea of this code is the following:
    /// if there is only one tab you don't want to see the tab header (this causes an ugly line in the gui
    /// and a tabcontrol with only one tab and associated header of the tab is unreadable mess.
    /// So if there is one tab visible - and only for that tab - the TabHeader is not shown.
    /// The search for visible tabs is done by
    ///  a) the TabPageChangedEvent (and the Preferred page is also decided by this event -
    ///     making me believe that a HandleCreated event would also work - but loading the user settings
    ///     in .user files can restore the tabpage chosen by the user before being hidden).
    /// and
    ///  b) the PageVisibleChanged event.
    /// </summary>
    public class TabControlStatus
    {
        /// <summary>
        /// Tracks the visible tab pages of a control and hides its headers when fewer than two
        /// pages are visible. The original borders and look-and-feel are restored when the headers
        /// come back.
        /// </summary>
        private DevExpress.XtraTab.XtraTabControl tabControl;

        private DevExpress.XtraEditors.Controls.BorderStyles borderStyle;
        private DevExpress.XtraEditors.Controls.BorderStyles borderStylePage;
        private DevExpress.LookAndFeel.LookAndFeelStyle style;

        private XtraTabPage preferredTabPage = null;
        private object lockObject = new object();

        public TabControlStatus(XtraTabControl tabControl)
        {
            this.tabControl = tabControl;
            // The border and style values captured here are the ones ShowTabHeaders restores
            // later, so construct this object before anything changes them.
            preferredTabPage = tabControl.SelectedTabPage;
            borderStyle = tabControl.BorderStyle;
            borderStylePage = tabControl.BorderStylePage;
            style = tabControl.LookAndFeel.Style;
            tabControl.SelectedPageChanged += tabControl_SelectedPageChanged;
        }

        private void tabControl_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            // Page changes caused while Updating is set, for example by hiding pages, do not
            // overwrite the user's preferred page.
            if (Updating) return;
            preferredTabPage = e.Page;
        }

        public void UpdateTabHeaders()
        {
            lock (lockObject)
            {
                int counter = 0;
                foreach (XtraTabPage tabPage in tabControl.TabPages)
                {
                    if (tabPage.PageVisible)
                    {
                        counter++;
                    }
                }

                // Zero visible pages also counts as the hidden-header case.
                if (counter > 1)
                {
                    ShowTabHeaders();
                }
                else
                {
                    HideTabHeaders();
                }
            }
        }

        private void ShowTabHeaders()
        {
            // Border is not correct for XtraTabPage!!
            tabControl.BorderStyle = borderStyle;
            tabControl.BorderStylePage = borderStylePage;
            tabControl.LookAndFeel.Style = style;
            tabControl.LookAndFeel.UseDefaultLookAndFeel = true;
            tabControl.ShowTabHeader = DevExpress.Utils.DefaultBoolean.True;
        }

        private void HideTabHeaders()
        {
            tabControl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            tabControl.BorderStylePage = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            tabControl.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            // Turning off the default look-and-feel is required, otherwise the Flat style set on
            // the line above would not be applied.
            tabControl.LookAndFeel.UseDefaultLookAndFeel = false;
            tabControl.ShowTabHeader = DevExpress.Utils.DefaultBoolean.False;
        }

        public bool Updating { get; set; }

        public XtraTabPage PreferredTabPage
        {
            get { return preferredTabPage; }
        }
    }
}
