namespace Quarovan.Geotechnics.Forms
{
    partial class GeometryPropertyControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.GeometryBoundsControl = new DevExpress.XtraEditors.GroupControl();
            this.RightEdit = new DevExpress.XtraEditors.SpinEdit();
            this.RightLabel = new DevExpress.XtraEditors.LabelControl();
            this.BottomEdit = new DevExpress.XtraEditors.SpinEdit();
            this.BottomLabel = new DevExpress.XtraEditors.LabelControl();
            this.LeftEdit = new DevExpress.XtraEditors.SpinEdit();
            this.LeftLabel = new DevExpress.XtraEditors.LabelControl();
            this.ContentsGroupControl = new DevExpress.XtraEditors.GroupControl();
            this.ContentsTabControl = new DevExpress.XtraTab.XtraTabControl();
            this.PointsTabPage = new DevExpress.XtraTab.XtraTabPage();
            this.PointsGridControl = new Quarovan.Standard.Forms.DExpress.GridViewControl();
            this.LinesTabPage = new DevExpress.XtraTab.XtraTabPage();
            this.CurvesGridControl = new Quarovan.Standard.Forms.DExpress.GridViewControl();
            ((System.ComponentModel.ISupportInitialize)(this.GeometryBoundsControl)).BeginInit();
            this.GeometryBoundsControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.RightEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BottomEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ContentsGroupControl)).BeginInit();
            this.ContentsGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ContentsTabControl)).BeginInit();
            this.ContentsTabControl.SuspendLayout();
            this.PointsTabPage.SuspendLayout();
            this.LinesTabPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // GeometryBoundsControl
            // 
            this.GeometryBoundsControl.Controls.Add(this.RightEdit);
            this.GeometryBoundsControl.Controls.Add(this.RightLabel);
            this.GeometryBoundsControl.Controls.Add(this.BottomEdit);
            this.GeometryBoundsControl.Controls.Add(this.BottomLabel);
            this.GeometryBoundsControl.Controls.Add(this.LeftEdit);
            this.GeometryBoundsControl.Controls.Add(this.LeftLabel);
            this.GeometryBoundsControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.GeometryBoundsControl.Location = new System.Drawing.Point(0, 0);
            this.GeometryBoundsControl.Margin = new System.Windows.Forms.Padding(4);
            this.GeometryBoundsControl.Name = "GeometryBoundsControl";
            this.GeometryBoundsControl.Size = new System.Drawing.Size(324, 148);
            this.GeometryBoundsControl.TabIndex = 12;
            this.GeometryBoundsControl.Text = "Bounds";
            // 
            // RightEdit
            // 
            this.RightEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.RightEdit.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.RightEdit.EnterMoveNextControl = true;
            this.RightEdit.Location = new System.Drawing.Point(172, 74);
            this.RightEdit.Margin = new System.Windows.Forms.Padding(4);
            this.RightEdit.Name = "RightEdit";
            this.RightEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.RightEdit.Properties.EditFormat.FormatString = "F3";
            this.RightEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.RightEdit.Properties.HideSelection = false;
            this.RightEdit.Properties.ValidateOnEnterKey = true;
            this.RightEdit.Size = new System.Drawing.Size(133, 22);
            this.RightEdit.TabIndex = 8;
            // 
            // RightLabel
            // 
            this.RightLabel.Location = new System.Drawing.Point(16, 78);
            this.RightLabel.Margin = new System.Windows.Forms.Padding(4);
            this.RightLabel.Name = "RightLabel";
            this.RightLabel.Size = new System.Drawing.Size(68, 16);
            this.RightLabel.TabIndex = 7;
            this.RightLabel.Text = "Right bound";
            // 
            // BottomEdit
            // 
            this.BottomEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.BottomEdit.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.BottomEdit.EnterMoveNextControl = true;
            this.BottomEdit.Location = new System.Drawing.Point(172, 106);
            this.BottomEdit.Margin = new System.Windows.Forms.Padding(4);
            this.BottomEdit.Name = "BottomEdit";
            this.BottomEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.BottomEdit.Properties.EditFormat.FormatString = "F3";
            this.BottomEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.BottomEdit.Properties.HideSelection = false;
            this.BottomEdit.Properties.ValidateOnEnterKey = true;
            this.BottomEdit.Size = new System.Drawing.Size(133, 22);
            this.BottomEdit.TabIndex = 5;
            // 
            // BottomLabel
            // 
            this.BottomLabel.Location = new System.Drawing.Point(16, 110);
            this.BottomLabel.Margin = new System.Windows.Forms.Padding(4);
            this.BottomLabel.Name = "BottomLabel";
            this.BottomLabel.Size = new System.Drawing.Size(79, 16);
            this.BottomLabel.TabIndex = 4;
            this.BottomLabel.Text = "Bottom bound";
            // 
            // LeftEdit
            // 
            this.LeftEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LeftEdit.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.LeftEdit.EnterMoveNextControl = true;
            this.LeftEdit.Location = new System.Drawing.Point(172, 42);
            this.LeftEdit.Margin = new System.Windows.Forms.Padding(4);
            this.LeftEdit.Name = "LeftEdit";
            this.LeftEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.LeftEdit.Properties.EditFormat.FormatString = "F3";
            this.LeftEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.LeftEdit.Properties.HideSelection = false;
            this.LeftEdit.Properties.ValidateOnEnterKey = true;
            this.LeftEdit.Size = new System.Drawing.Size(133, 22);
            this.LeftEdit.TabIndex = 3;
            // 
            // LeftLabel
            // 
            this.LeftLabel.Location = new System.Drawing.Point(16, 46);
            this.LeftLabel.Margin = new System.Windows.Forms.Padding(4);
            this.LeftLabel.Name = "LeftLabel";
            this.LeftLabel.Size = new System.Drawing.Size(60, 16);
            this.LeftLabel.TabIndex = 2;
            this.LeftLabel.Text = "Left bound";
            // 
            // ContentsGroupControl
            // 
            this.ContentsGroupControl.Controls.Add(this.ContentsTabControl);
            this.ContentsGroupControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ContentsGroupControl.Location = new System.Drawing.Point(0, 148);
            this.ContentsGroupControl.Name = "ContentsGroupControl";
            this.ContentsGroupControl.Size = new System.Drawing.Size(324, 370);
            this.ContentsGroupControl.TabIndex = 14;
            this.ContentsGroupControl.Text = "Contents";
            // 
            // ContentsTabControl
            // 
            this.ContentsTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ContentsTabControl.Location = new System.Drawing.Point(2, 24);
            this.ContentsTabControl.Name = "ContentsTabControl";
            this.ContentsTabControl.SelectedTabPage = this.PointsTabPage;
            this.ContentsTabControl.Size = new System.Drawing.Size(320, 344);
            this.ContentsTabControl.TabIndex = 0;
            this.ContentsTabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.PointsTabPage,
            this.LinesTabPage});
            // 
            // PointsTabPage
            // 
            this.PointsTabPage.Controls.Add(this.PointsGridControl);
            this.PointsTabPage.Name = "PointsTabPage";
            this.PointsTabPage.Size = new System.Drawing.Size(314, 313);
            this.PointsTabPage.Text = "Points";
            // 
            // PointsGridControl
            // 
            this.PointsGridControl.AdjustHeightToFit = false;
            this.PointsGridControl.AllowAddDeleteOnly = false;
            this.PointsGridControl.AllowInserts = true;
            this.PointsGridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PointsGridControl.HideUnusedColumns = false;
            this.PointsGridControl.Location = new System.Drawing.Point(0, 0);
            this.PointsGridControl.Margin = new System.Windows.Forms.Padding(4);
            this.PointsGridControl.Name = "PointsGridControl";
            this.PointsGridControl.SendSelectionChanged = true;
            this.PointsGridControl.ShowToolbar = true;
            this.PointsGridControl.Size = new System.Drawing.Size(314, 313);
            this.PointsGridControl.TabIndex = 1;
            // 
            // LinesTabPage
            // 
            this.LinesTabPage.Controls.Add(this.CurvesGridControl);
            this.LinesTabPage.Name = "LinesTabPage";
            this.LinesTabPage.Size = new System.Drawing.Size(314, 313);
            this.LinesTabPage.Text = "Lines";
            // 
            // CurvesGridControl
            // 
            this.CurvesGridControl.AdjustHeightToFit = false;
            this.CurvesGridControl.AllowAddDeleteOnly = false;
            this.CurvesGridControl.AllowInserts = true;
            this.CurvesGridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CurvesGridControl.HideUnusedColumns = false;
            this.CurvesGridControl.Location = new System.Drawing.Point(0, 0);
            this.CurvesGridControl.Margin = new System.Windows.Forms.Padding(4);
            this.CurvesGridControl.Name = "CurvesGridControl";
            this.CurvesGridControl.SendSelectionChanged = true;
            this.CurvesGridControl.ShowToolbar = true;
            this.CurvesGridControl.Size = new System.Drawing.Size(314, 313);
            this.CurvesGridControl.TabIndex = 1;
            // 
            // GeometryPropertyControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ContentsGroupControl);
            this.Controls.Add(this.GeometryBoundsControl);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "GeometryPropertyControl";
            this.Size = new System.Drawing.Size(324, 518);
            ((System.ComponentModel.ISupportInitialize)(this.GeometryBoundsControl)).EndInit();
            this.GeometryBoundsControl.ResumeLayout(false);
            this.GeometryBoundsControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.RightEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BottomEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ContentsGroupControl)).EndInit();
            this.ContentsGroupControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ContentsTabControl)).EndInit();
            this.ContentsTabControl.ResumeLayout(false);
            this.PointsTabPage.ResumeLayout(false);
            this.LinesTabPage.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.GroupControl GeometryBoundsControl;
        private DevExpress.XtraEditors.SpinEdit RightEdit;
        private DevExpress.XtraEditors.LabelControl RightLabel;
        private DevExpress.XtraEditors.SpinEdit BottomEdit;
        private DevExpress.XtraEditors.LabelControl BottomLabel;
        private DevExpress.XtraEditors.SpinEdit LeftEdit;
        private DevExpress.XtraEditors.LabelControl LeftLabel;
        private DevExpress.XtraEditors.GroupControl ContentsGroupControl;
        private DevExpress.XtraTab.XtraTabControl ContentsTabControl;
        private DevExpress.XtraTab.XtraTabPage PointsTabPage;
        private Standard.Forms.DExpress.GridViewControl PointsGridControl;
        private DevExpress.XtraTab.XtraTabPage LinesTabPage;
        private Standard.Forms.DExpress.GridViewControl CurvesGridControl;
    }
}
