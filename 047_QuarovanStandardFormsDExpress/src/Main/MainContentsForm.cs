/*
 * Arranges a content area as a vertical split whose top panel holds a horizontal split (a
 * captioned left group beside a tab control) and whose bottom panel holds a captioned bottom
 * group. Callers place content through the three Add methods: each main control becomes its own
 * tab page, while the left and bottom controls go into their group panels and set flags. EndUpdate
 * reads those flags to hide any side or bottom panel that received nothing, so panel visibility
 * changes only when EndUpdate runs.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;

namespace Quarovan.Standard.Forms.DExpress.Main
{
    public class MainContentsForm : UserControl
    {
        private SplitContainerControl HorizontalSplitControl;
        private SplitContainerControl VerticalSplitControl;
        private GroupControl LeftGroupControl;
        private GroupControl BottomGroupControl;
        private XtraTabControl MainTabControl;

        /// <summary>
        /// These flags are only ever set to true, so once a panel has been shown, later EndUpdate
        /// calls keep it shown.
        /// </summary>
        private bool leftControlUsed = false;
        private bool bottomControlUsed = false;
        private System.ComponentModel.IContainer components = null;

        public MainContentsForm()
        {
            InitializeComponent();
        }

        public void AddMainControl(Type type, Control control, string caption)
        {
            control.Dock = DockStyle.Fill;

            // Each call adds a new tab page, so two calls with the same caption give two separate
            // tabs.
            var page = new XtraTabPage {Text = caption};
            page.Controls.Add(control);
            // Unlike the left and bottom group panels, which only go through Register, the tab
            // page goes through RegisterAndTranslate.
            LocalizationSupport.RegisterAndTranslate(type, page);

            MainTabControl.TabPages.Add(page);
        }

        public void AddLeftControl(Type type, Control control, string caption)
        {
            leftControlUsed = true;
            control.Dock = DockStyle.Fill;
            // A second call overwrites this caption and adds another filled child to the same
            // group, on top of the first.
            LeftGroupControl.Text = caption;

            LocalizationSupport.Register(type, LeftGroupControl);

            LeftGroupControl.Controls.Add(control);
        }

        public void AddBottomControl(Type type, Control control, string caption)
        {
            bottomControlUsed = true;
            control.Dock = DockStyle.Fill;
            BottomGroupControl.Text = caption;

            LocalizationSupport.Register(type, BottomGroupControl);

            BottomGroupControl.Controls.Add(control);
        }

        public void BeginUpdate()
        {
            MainTabControl.BeginUpdate();
        }

        public void EndUpdate()
        {
            // Panel2 holds the tab control, so with no left control only the tabs stay visible in
            // the top row.
            HorizontalSplitControl.PanelVisibility = leftControlUsed
                                                         ? SplitPanelVisibility.Both
                                                         : SplitPanelVisibility.Panel2;

            // Panel1 holds the horizontal split, so with no bottom control it takes the whole
            // height.
            VerticalSplitControl.PanelVisibility = bottomControlUsed
                                                       ? SplitPanelVisibility.Both
                                                       : SplitPanelVisibility.Panel1;

            // The tab control is unlocked only after both visibility settings are in place.
            MainTabControl.EndUpdate();
        }

        /// <summary>
        ///     Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.VerticalSplitControl = new DevExpress.XtraEditors.SplitContainerControl();
            this.HorizontalSplitControl = new DevExpress.XtraEditors.SplitContainerControl();
            this.LeftGroupControl = new DevExpress.XtraEditors.GroupControl();
            this.BottomGroupControl = new DevExpress.XtraEditors.GroupControl();
            this.MainTabControl = new DevExpress.XtraTab.XtraTabControl();
            ((System.ComponentModel.ISupportInitialize)(this.VerticalSplitControl)).BeginInit();
            this.VerticalSplitControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HorizontalSplitControl)).BeginInit();
            this.HorizontalSplitControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LeftGroupControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BottomGroupControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MainTabControl)).BeginInit();
            this.SuspendLayout();
            // 
            // VerticalSplitControl
            // 
            this.VerticalSplitControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.VerticalSplitControl.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel2;
            this.VerticalSplitControl.Horizontal = false;
            this.VerticalSplitControl.Location = new System.Drawing.Point(0, 0);
            this.VerticalSplitControl.Name = "VerticalSplitControl";
            // 
            // VerticalSplitControl.Panel1
            // 
            this.VerticalSplitControl.Panel1.Controls.Add(this.HorizontalSplitControl);
            this.VerticalSplitControl.Panel1.Text = "Panel1";
            // 
            // VerticalSplitControl.Panel2
            // 
            this.VerticalSplitControl.Panel2.Controls.Add(this.BottomGroupControl);
            this.VerticalSplitControl.Panel2.Text = "Panel2";
            this.VerticalSplitControl.Size = new System.Drawing.Size(600, 309);
            this.VerticalSplitControl.SplitterPosition = 150;
            this.VerticalSplitControl.TabIndex = 0;
            this.VerticalSplitControl.Text = "MainSplitControl";
            // 
            // HorizontalSplitControl
            // 
            this.HorizontalSplitControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.HorizontalSplitControl.Location = new System.Drawing.Point(0, 0);
            this.HorizontalSplitControl.Name = "HorizontalSplitControl";
            // 
            // HorizontalSplitControl.Panel1
            // 
            this.HorizontalSplitControl.Panel1.Controls.Add(this.LeftGroupControl);
            this.HorizontalSplitControl.Panel1.Text = "Panel1";
            // 
            // HorizontalSplitControl.Panel2
            // 
            this.HorizontalSplitControl.Panel2.Controls.Add(this.MainTabControl);
            this.HorizontalSplitControl.Panel2.Text = "Panel2";
            this.HorizontalSplitControl.Size = new System.Drawing.Size(600, 147);
            this.HorizontalSplitControl.SplitterPosition = 165;
            this.HorizontalSplitControl.TabIndex = 0;
            this.HorizontalSplitControl.Text = "splitContainerControl1";
            // 
            // LeftGroupControl
            // 
            this.LeftGroupControl.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.LeftGroupControl.Appearance.Options.UseBackColor = true;
            this.LeftGroupControl.AppearanceCaption.BackColor = System.Drawing.SystemColors.ControlDark;
            this.LeftGroupControl.AppearanceCaption.Options.UseBackColor = true;
            this.LeftGroupControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LeftGroupControl.Location = new System.Drawing.Point(0, 0);
            this.LeftGroupControl.Name = "LeftGroupControl";
            this.LeftGroupControl.Size = new System.Drawing.Size(165, 147);
            this.LeftGroupControl.TabIndex = 0;
            // 
            // BottomGroupControl
            // 
            this.BottomGroupControl.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.BottomGroupControl.Appearance.Options.UseBackColor = true;
            this.BottomGroupControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.BottomGroupControl.Location = new System.Drawing.Point(0, 0);
            this.BottomGroupControl.Name = "BottomGroupControl";
            this.BottomGroupControl.Size = new System.Drawing.Size(600, 150);
            this.BottomGroupControl.TabIndex = 1;
            // 
            // MainTabControl
            // 
            this.MainTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MainTabControl.Location = new System.Drawing.Point(0, 0);
            this.MainTabControl.Name = "MainTabControl";
            this.MainTabControl.Size = new System.Drawing.Size(423, 147);
            this.MainTabControl.TabIndex = 2;
            // 
            // MainContentsForm
            // 
            this.Controls.Add(this.VerticalSplitControl);
            this.Name = "MainContentsForm";
            this.Size = new System.Drawing.Size(600, 309);
            ((System.ComponentModel.ISupportInitialize)(this.VerticalSplitControl)).EndInit();
            this.VerticalSplitControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.HorizontalSplitControl)).EndInit();
            this.HorizontalSplitControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.LeftGroupControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BottomGroupControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MainTabControl)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
