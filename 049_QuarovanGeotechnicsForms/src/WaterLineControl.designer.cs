namespace Quarovan.Geotechnics.Forms
{
    partial class WaterLineControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WaterLineControl));
            this.PointsGroup = new DevExpress.XtraEditors.GroupControl();
            this.PointsGridControl = new Quarovan.Standard.Forms.DExpress.GridViewControl();
            this.HeadlineGroup = new DevExpress.XtraEditors.GroupControl();
            this.NameLabel = new DevExpress.XtraEditors.LabelControl();
            this.NameValue = new DevExpress.XtraEditors.TextEdit();
            this.HeadEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.HeadLabel = new DevExpress.XtraEditors.LabelControl();
            this.LinkGroup = new DevExpress.XtraEditors.GroupControl();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this.PointsGroup)).BeginInit();
            this.PointsGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HeadlineGroup)).BeginInit();
            this.HeadlineGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NameValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.HeadEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LinkGroup)).BeginInit();
            this.LinkGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // PointsGroup
            // 
            this.PointsGroup.Controls.Add(this.PointsGridControl);
            resources.ApplyResources(this.PointsGroup, "PointsGroup");
            this.PointsGroup.Name = "PointsGroup";
            // 
            // PointsGridControl
            // 
            this.PointsGridControl.AdjustHeightToFit = false;
            this.PointsGridControl.AllowAddDeleteOnly = false;
            this.PointsGridControl.AllowInserts = true;
            resources.ApplyResources(this.PointsGridControl, "PointsGridControl");
            this.PointsGridControl.HideUnusedColumns = false;
            this.PointsGridControl.Name = "PointsGridControl";
            this.PointsGridControl.PropertyEditorReactionType = Quarovan.Standard.EventPublisher.Enum.PropertyEditorReactionType.LostFocus;
            this.PointsGridControl.SendSelectionChanged = true;
            this.PointsGridControl.ShowToolbar = true;
            // 
            // HeadlineGroup
            // 
            this.HeadlineGroup.Controls.Add(this.NameLabel);
            this.HeadlineGroup.Controls.Add(this.NameValue);
            this.HeadlineGroup.Controls.Add(this.HeadEdit);
            this.HeadlineGroup.Controls.Add(this.HeadLabel);
            resources.ApplyResources(this.HeadlineGroup, "HeadlineGroup");
            this.HeadlineGroup.Name = "HeadlineGroup";
            // 
            // NameLabel
            // 
            resources.ApplyResources(this.NameLabel, "NameLabel");
            this.NameLabel.Name = "NameLabel";
            // 
            // NameValue
            // 
            resources.ApplyResources(this.NameValue, "NameValue");
            this.NameValue.Name = "NameValue";
            // 
            // HeadEdit
            // 
            resources.ApplyResources(this.HeadEdit, "HeadEdit");
            this.HeadEdit.Name = "HeadEdit";
            this.HeadEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("HeadEdit.Properties.Buttons"))))});
            this.HeadEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // HeadLabel
            // 
            resources.ApplyResources(this.HeadLabel, "HeadLabel");
            this.HeadLabel.Name = "HeadLabel";
            // 
            // LinkGroup
            // 
            this.LinkGroup.Controls.Add(this.linkLabel1);
            resources.ApplyResources(this.LinkGroup, "LinkGroup");
            this.LinkGroup.Name = "LinkGroup";
            // 
            // linkLabel1
            // 
            resources.ApplyResources(this.linkLabel1, "linkLabel1");
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.TabStop = true;
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // WaterLineControl
            // 
            this.Controls.Add(this.PointsGroup);
            this.Controls.Add(this.HeadlineGroup);
            this.Controls.Add(this.LinkGroup);
            this.Name = "WaterLineControl";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.PointsGroup)).EndInit();
            this.PointsGroup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.HeadlineGroup)).EndInit();
            this.HeadlineGroup.ResumeLayout(false);
            this.HeadlineGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NameValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.HeadEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LinkGroup)).EndInit();
            this.LinkGroup.ResumeLayout(false);
            this.LinkGroup.PerformLayout();
            this.ResumeLayout(false);
        }

        string Quarovan.Standard.Forms.IPropertyControl.Name
        {
            get
            {
                return base.Name;
            }
            set
            {
                base.Name = value;
            }
        }

        #endregion

        private DevExpress.XtraEditors.GroupControl HeadlineGroup;
        private DevExpress.XtraEditors.ComboBoxEdit HeadEdit;
        private DevExpress.XtraEditors.GroupControl PointsGroup;
        private DevExpress.XtraEditors.LabelControl HeadLabel;
        private DevExpress.XtraEditors.GroupControl LinkGroup;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private Quarovan.Standard.Forms.DExpress.GridViewControl PointsGridControl;
        private DevExpress.XtraEditors.LabelControl NameLabel;
        private DevExpress.XtraEditors.TextEdit NameValue;


    }
}
