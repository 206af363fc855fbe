namespace Quarovan.Geotechnics.Forms
{
    partial class SoilProfile1DControl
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
            this.LocationGroupControl = new DevExpress.XtraEditors.GroupControl();
            this.SoilLabel = new DevExpress.XtraEditors.LabelControl();
            this.XLabel = new DevExpress.XtraEditors.LabelControl();
            this.ZEdit = new DevExpress.XtraEditors.SpinEdit();
            this.XEdit = new DevExpress.XtraEditors.SpinEdit();
            this.ZLabel = new DevExpress.XtraEditors.LabelControl();
            this.IdentificationGroupControl = new DevExpress.XtraEditors.GroupControl();
            this.ProbabilityLabel = new DevExpress.XtraEditors.LabelControl();
            this.ProbabilityEdit = new DevExpress.XtraEditors.SpinEdit();
            this.NameEdit = new DevExpress.XtraEditors.TextEdit();
            this.NameLabel = new DevExpress.XtraEditors.LabelControl();
            this.ProfileGroupControl = new DevExpress.XtraEditors.GroupControl();
            this.MaintainLayerOrderCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.HeightEdit = new DevExpress.XtraEditors.SpinEdit();
            this.HeightLabel = new DevExpress.XtraEditors.LabelControl();
            this.TopLabel = new DevExpress.XtraEditors.LabelControl();
            this.BottomEdit = new DevExpress.XtraEditors.SpinEdit();
            this.TopEdit = new DevExpress.XtraEditors.SpinEdit();
            this.BottomLabel = new DevExpress.XtraEditors.LabelControl();
            this.LayersGroupControl = new DevExpress.XtraEditors.GroupControl();
            this.LayersGridControl = new Quarovan.Standard.Forms.DExpress.GridViewControl();
            ((System.ComponentModel.ISupportInitialize)(this.LocationGroupControl)).BeginInit();
            this.LocationGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ZEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.XEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.IdentificationGroupControl)).BeginInit();
            this.IdentificationGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ProbabilityEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NameEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProfileGroupControl)).BeginInit();
            this.ProfileGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MaintainLayerOrderCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.HeightEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BottomEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LayersGroupControl)).BeginInit();
            this.LayersGroupControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // LocationGroupControl
            // 
            this.LocationGroupControl.Controls.Add(this.SoilLabel);
            this.LocationGroupControl.Controls.Add(this.XLabel);
            this.LocationGroupControl.Controls.Add(this.ZEdit);
            this.LocationGroupControl.Controls.Add(this.XEdit);
            this.LocationGroupControl.Controls.Add(this.ZLabel);
            this.LocationGroupControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.LocationGroupControl.Location = new System.Drawing.Point(0, 89);
            this.LocationGroupControl.Name = "LocationGroupControl";
            this.LocationGroupControl.Size = new System.Drawing.Size(284, 94);
            this.LocationGroupControl.TabIndex = 7;
            this.LocationGroupControl.Text = "Location";
            // 
            // SoilLabel
            // 
            this.SoilLabel.Location = new System.Drawing.Point(-113, 7);
            this.SoilLabel.Name = "SoilLabel";
            this.SoilLabel.Size = new System.Drawing.Size(16, 13);
            this.SoilLabel.TabIndex = 57;
            this.SoilLabel.Text = "Soil";
            // 
            // XLabel
            // 
            this.XLabel.Location = new System.Drawing.Point(16, 38);
            this.XLabel.Name = "XLabel";
            this.XLabel.Size = new System.Drawing.Size(6, 13);
            this.XLabel.TabIndex = 6;
            this.XLabel.Text = "X";
            // 
            // ZEdit
            // 
            this.ZEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ZEdit.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.ZEdit.EnterMoveNextControl = true;
            this.ZEdit.Location = new System.Drawing.Point(124, 61);
            this.ZEdit.Name = "ZEdit";
            this.ZEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.ZEdit.Properties.EditFormat.FormatString = "F3";
            this.ZEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.ZEdit.Properties.HideSelection = false;
            this.ZEdit.Size = new System.Drawing.Size(145, 20);
            this.ZEdit.TabIndex = 9;
            // 
            // XEdit
            // 
            this.XEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.XEdit.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.XEdit.EnterMoveNextControl = true;
            this.XEdit.Location = new System.Drawing.Point(124, 35);
            this.XEdit.Name = "XEdit";
            this.XEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.XEdit.Properties.EditFormat.FormatString = "F3";
            this.XEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.XEdit.Properties.HideSelection = false;
            this.XEdit.Size = new System.Drawing.Size(145, 20);
            this.XEdit.TabIndex = 7;
            // 
            // ZLabel
            // 
            this.ZLabel.Location = new System.Drawing.Point(16, 64);
            this.ZLabel.Name = "ZLabel";
            this.ZLabel.Size = new System.Drawing.Size(6, 13);
            this.ZLabel.TabIndex = 8;
            this.ZLabel.Text = "Y";
            // 
            // IdentificationGroupControl
            // 
            this.IdentificationGroupControl.Controls.Add(this.ProbabilityLabel);
            this.IdentificationGroupControl.Controls.Add(this.ProbabilityEdit);
            this.IdentificationGroupControl.Controls.Add(this.NameEdit);
            this.IdentificationGroupControl.Controls.Add(this.NameLabel);
            this.IdentificationGroupControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.IdentificationGroupControl.Location = new System.Drawing.Point(0, 0);
            this.IdentificationGroupControl.Name = "IdentificationGroupControl";
            this.IdentificationGroupControl.Size = new System.Drawing.Size(284, 89);
            this.IdentificationGroupControl.TabIndex = 8;
            this.IdentificationGroupControl.Text = "Identification";
            // 
            // ProbabilityLabel
            // 
            this.ProbabilityLabel.Location = new System.Drawing.Point(16, 60);
            this.ProbabilityLabel.Name = "ProbabilityLabel";
            this.ProbabilityLabel.Size = new System.Drawing.Size(50, 13);
            this.ProbabilityLabel.TabIndex = 15;
            this.ProbabilityLabel.Text = "Probability";
            // 
            // ProbabilityEdit
            // 
            this.ProbabilityEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ProbabilityEdit.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.ProbabilityEdit.EnterMoveNextControl = true;
            this.ProbabilityEdit.Location = new System.Drawing.Point(124, 58);
            this.ProbabilityEdit.Name = "ProbabilityEdit";
            this.ProbabilityEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.ProbabilityEdit.Properties.EditFormat.FormatString = "F3";
            this.ProbabilityEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.ProbabilityEdit.Properties.HideSelection = false;
            this.ProbabilityEdit.Size = new System.Drawing.Size(145, 20);
            this.ProbabilityEdit.TabIndex = 16;
            // 
            // NameEdit
            // 
            this.NameEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.NameEdit.Location = new System.Drawing.Point(124, 30);
            this.NameEdit.Name = "NameEdit";
            this.NameEdit.Size = new System.Drawing.Size(145, 20);
            this.NameEdit.TabIndex = 13;
            // 
            // NameLabel
            // 
            this.NameLabel.Location = new System.Drawing.Point(16, 33);
            this.NameLabel.Name = "NameLabel";
            this.NameLabel.Size = new System.Drawing.Size(27, 13);
            this.NameLabel.TabIndex = 6;
            this.NameLabel.Text = "Name";
            // 
            // ProfileGroupControl
            // 
            this.ProfileGroupControl.Controls.Add(this.MaintainLayerOrderCheckEdit);
            this.ProfileGroupControl.Controls.Add(this.HeightEdit);
            this.ProfileGroupControl.Controls.Add(this.HeightLabel);
            this.ProfileGroupControl.Controls.Add(this.TopLabel);
            this.ProfileGroupControl.Controls.Add(this.BottomEdit);
            this.ProfileGroupControl.Controls.Add(this.TopEdit);
            this.ProfileGroupControl.Controls.Add(this.BottomLabel);
            this.ProfileGroupControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.ProfileGroupControl.Location = new System.Drawing.Point(0, 183);
            this.ProfileGroupControl.Name = "ProfileGroupControl";
            this.ProfileGroupControl.Size = new System.Drawing.Size(284, 143);
            this.ProfileGroupControl.TabIndex = 9;
            this.ProfileGroupControl.Text = "Profile";
            // 
            // MaintainLayerOrderCheckEdit
            // 
            this.MaintainLayerOrderCheckEdit.Location = new System.Drawing.Point(14, 108);
            this.MaintainLayerOrderCheckEdit.Name = "MaintainLayerOrderCheckEdit";
            this.MaintainLayerOrderCheckEdit.Properties.Caption = "Maintain Layer Order";
            this.MaintainLayerOrderCheckEdit.Size = new System.Drawing.Size(125, 19);
            this.MaintainLayerOrderCheckEdit.TabIndex = 12;
            // 
            // HeightEdit
            // 
            this.HeightEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.HeightEdit.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.HeightEdit.EnterMoveNextControl = true;
            this.HeightEdit.Location = new System.Drawing.Point(124, 82);
            this.HeightEdit.Name = "HeightEdit";
            this.HeightEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.HeightEdit.Properties.EditFormat.FormatString = "F3";
            this.HeightEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.HeightEdit.Properties.HideSelection = false;
            this.HeightEdit.Size = new System.Drawing.Size(145, 20);
            this.HeightEdit.TabIndex = 11;
            // 
            // HeightLabel
            // 
            this.HeightLabel.Location = new System.Drawing.Point(16, 85);
            this.HeightLabel.Name = "HeightLabel";
            this.HeightLabel.Size = new System.Drawing.Size(31, 13);
            this.HeightLabel.TabIndex = 10;
            this.HeightLabel.Text = "Height";
            // 
            // TopLabel
            // 
            this.TopLabel.Location = new System.Drawing.Point(16, 33);
            this.TopLabel.Name = "TopLabel";
            this.TopLabel.Size = new System.Drawing.Size(18, 13);
            this.TopLabel.TabIndex = 6;
            this.TopLabel.Text = "Top";
            // 
            // BottomEdit
            // 
            this.BottomEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BottomEdit.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.BottomEdit.EnterMoveNextControl = true;
            this.BottomEdit.Location = new System.Drawing.Point(124, 56);
            this.BottomEdit.Name = "BottomEdit";
            this.BottomEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.BottomEdit.Properties.EditFormat.FormatString = "F3";
            this.BottomEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.BottomEdit.Properties.HideSelection = false;
            this.BottomEdit.Size = new System.Drawing.Size(145, 20);
            this.BottomEdit.TabIndex = 9;
            // 
            // TopEdit
            // 
            this.TopEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TopEdit.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.TopEdit.EnterMoveNextControl = true;
            this.TopEdit.Location = new System.Drawing.Point(124, 30);
            this.TopEdit.Name = "TopEdit";
            this.TopEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.TopEdit.Properties.EditFormat.FormatString = "F3";
            this.TopEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.TopEdit.Properties.HideSelection = false;
            this.TopEdit.Size = new System.Drawing.Size(145, 20);
            this.TopEdit.TabIndex = 7;
            // 
            // BottomLabel
            // 
            this.BottomLabel.Location = new System.Drawing.Point(16, 59);
            this.BottomLabel.Name = "BottomLabel";
            this.BottomLabel.Size = new System.Drawing.Size(34, 13);
            this.BottomLabel.TabIndex = 8;
            this.BottomLabel.Text = "Bottom";
            // 
            // LayersGroupControl
            // 
            this.LayersGroupControl.Controls.Add(this.LayersGridControl);
            this.LayersGroupControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LayersGroupControl.Location = new System.Drawing.Point(0, 326);
            this.LayersGroupControl.Name = "LayersGroupControl";
            this.LayersGroupControl.Size = new System.Drawing.Size(284, 273);
            this.LayersGroupControl.TabIndex = 10;
            this.LayersGroupControl.Text = "Layers";
            // 
            // LayersGridControl
            // 
            this.LayersGridControl.AdjustHeightToFit = false;
            this.LayersGridControl.AllowAddDeleteOnly = false;
            this.LayersGridControl.AllowedUserColumnFilters = null;
            this.LayersGridControl.AllowInserts = true;
            this.LayersGridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LayersGridControl.HideUnusedColumns = true;
            this.LayersGridControl.Location = new System.Drawing.Point(2, 21);
            this.LayersGridControl.Name = "LayersGridControl";
            this.LayersGridControl.SendSelectionChanged = true;
            this.LayersGridControl.ShowToolbar = true;
            this.LayersGridControl.Size = new System.Drawing.Size(280, 250);
            this.LayersGridControl.TabIndex = 0;
            // 
            // SoilProfile1DControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.LayersGroupControl);
            this.Controls.Add(this.ProfileGroupControl);
            this.Controls.Add(this.LocationGroupControl);
            this.Controls.Add(this.IdentificationGroupControl);
            this.Name = "SoilProfile1DControl";
            this.Size = new System.Drawing.Size(284, 599);
            ((System.ComponentModel.ISupportInitialize)(this.LocationGroupControl)).EndInit();
            this.LocationGroupControl.ResumeLayout(false);
            this.LocationGroupControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ZEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.XEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.IdentificationGroupControl)).EndInit();
            this.IdentificationGroupControl.ResumeLayout(false);
            this.IdentificationGroupControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ProbabilityEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NameEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProfileGroupControl)).EndInit();
            this.ProfileGroupControl.ResumeLayout(false);
            this.ProfileGroupControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MaintainLayerOrderCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.HeightEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BottomEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LayersGroupControl)).EndInit();
            this.LayersGroupControl.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #region IPropertyControl Members

        string Standard.Forms.IPropertyControl.Name
        {
            get { return Name; }
            set { Name = value; }
        }

        #endregion

        private DevExpress.XtraEditors.GroupControl LocationGroupControl;
        private DevExpress.XtraEditors.LabelControl XLabel;
        private DevExpress.XtraEditors.SpinEdit ZEdit;
        private DevExpress.XtraEditors.SpinEdit XEdit;
        private DevExpress.XtraEditors.LabelControl ZLabel;
        private DevExpress.XtraEditors.GroupControl IdentificationGroupControl;
        private DevExpress.XtraEditors.LabelControl NameLabel;
        private DevExpress.XtraEditors.TextEdit NameEdit;
        private DevExpress.XtraEditors.LabelControl ProbabilityLabel;
        private DevExpress.XtraEditors.SpinEdit ProbabilityEdit;
        private DevExpress.XtraEditors.GroupControl ProfileGroupControl;
        private DevExpress.XtraEditors.LabelControl TopLabel;
        private DevExpress.XtraEditors.SpinEdit BottomEdit;
        private DevExpress.XtraEditors.SpinEdit TopEdit;
        private DevExpress.XtraEditors.LabelControl BottomLabel;
        private DevExpress.XtraEditors.SpinEdit HeightEdit;
        private DevExpress.XtraEditors.LabelControl HeightLabel;
        private DevExpress.XtraEditors.LabelControl SoilLabel;
        private DevExpress.XtraEditors.GroupControl LayersGroupControl;
        private Standard.Forms.DExpress.GridViewControl LayersGridControl;
        private DevExpress.XtraEditors.CheckEdit MaintainLayerOrderCheckEdit;
    }
}
