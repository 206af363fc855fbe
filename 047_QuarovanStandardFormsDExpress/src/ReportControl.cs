/*
 * Shows a Contents group holding a tree view of a report's chapters, and exposes the control
 * through IPropertyControl so a Report can be handed in as the selected object.
 */
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;

namespace Quarovan.Standard.Forms.DExpress
{
    public class ReportControl : UserControl, IPropertyControl
    {
        private Report report;
        private System.ComponentModel.IContainer components;
        private GroupControl ContentsGroupControl;
        private TreeViewControl TreeViewControl;

        public ReportControl()
        {
            InitializeComponent();
            Name = "Report";
            // Binds the tree view to the Report type's MainChapter member up front; the report
            // itself arrives later through SelectedObject.
            BindSupport.Bind(this, TreeViewControl, typeof(Report), "MainChapter");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.ContentsGroupControl = new GroupControl();
            this.TreeViewControl = new TreeViewControl();
            ((System.ComponentModel.ISupportInitialize)(this.ContentsGroupControl)).BeginInit();
            this.ContentsGroupControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // ContentsGroupControl
            // 
            this.ContentsGroupControl.Controls.Add(this.TreeViewControl);
            this.ContentsGroupControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ContentsGroupControl.Location = new System.Drawing.Point(0, 0);
            this.ContentsGroupControl.Name = "ContentsGroupControl";
            this.ContentsGroupControl.Size = new System.Drawing.Size(248, 392);
            this.ContentsGroupControl.TabIndex = 0;
            this.ContentsGroupControl.Text = "Contents";
            // 
            // treeViewControl
            // 
            this.TreeViewControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TreeViewControl.HideUnusedColumns = false;
            this.TreeViewControl.Location = new System.Drawing.Point(2, 24);
            this.TreeViewControl.Name = "TreeViewControl";
            this.TreeViewControl.PropertyEditorReactionType = Quarovan.Standard.EventPublisher.Enum.PropertyEditorReactionType.MouseLeave;
            this.TreeViewControl.SendSelectionChanged = false;
            this.TreeViewControl.ShowRoot = false;
            this.TreeViewControl.Size = new System.Drawing.Size(244, 366);
            this.TreeViewControl.TabIndex = 0;
            // 
            // ReportControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ContentsGroupControl);
            this.Name = "ReportControl";
            this.Size = new System.Drawing.Size(248, 392);
            ((System.ComponentModel.ISupportInitialize)(this.ContentsGroupControl)).EndInit();
            this.ContentsGroupControl.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #region IPropertyControl Members

        string IPropertyControl.Name
        {
            get { return Name; }
            set { Name = value; }
        }


        public bool IsVisible
        {
            // The control always reports itself as visible.
            get { return true; }
        }

        public object SelectedObject
        {
            get { return report; }
            set
            {
                // A value that is not a Report is ignored, and the report shown before stays in
                // place.
                var r = value as Report;
                if (r != null)
                {
                    report = r;
                    BindSupport.Assign(this, report);
                }
            }
        }

        #endregion
    }
}
