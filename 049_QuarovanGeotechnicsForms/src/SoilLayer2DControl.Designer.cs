namespace Quarovan.Geotechnics.Forms
{
    partial class SoilLayer2DControl
    {
        private System.ComponentModel.IContainer components = null;

        private DevExpress.XtraEditors.GroupControl IdentificationGroupControl;
        private DevExpress.XtraEditors.TextEdit NameEdit;
        private DevExpress.XtraEditors.LabelControl NameLabel;

        public DevExpress.XtraEditors.GroupControl SoilGroupControl;
        private DevExpress.XtraEditors.LabelControl SoilNameLabel;
        private DevExpress.XtraEditors.ColorEdit SoilColorEdit;
        private DevExpress.XtraEditors.TextEdit SoilDescriptionValue;
        private DevExpress.XtraEditors.LabelControl SoilDescriptionLabel;

        private DevExpress.XtraEditors.GroupControl PointsGroupControl;
        private Quarovan.Standard.Forms.DExpress.GridViewControl PointsGridControl;
        private DevExpress.XtraEditors.ComboBoxEdit SoilNameEdit;
        private DevExpress.XtraEditors.CheckEdit AquiferCheckEdit;
        private DevExpress.XtraEditors.LabelControl InterPolationMethodLabel;
        private DevExpress.XtraEditors.ComboBoxEdit InterpolationMethodEdit;


        private void InitializeComponent()
        {
            IdentificationGroupControl = new DevExpress.XtraEditors.GroupControl();
            AquiferCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            NameEdit = new DevExpress.XtraEditors.TextEdit();
            NameLabel = new DevExpress.XtraEditors.LabelControl();
            SoilGroupControl = new DevExpress.XtraEditors.GroupControl();
            SoilNameEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            SoilNameLabel = new DevExpress.XtraEditors.LabelControl();
            SoilColorEdit = new DevExpress.XtraEditors.ColorEdit();
            SoilDescriptionValue = new DevExpress.XtraEditors.TextEdit();
            SoilDescriptionLabel = new DevExpress.XtraEditors.LabelControl();
            PointsGroupControl = new DevExpress.XtraEditors.GroupControl();
            PointsGridControl = new Quarovan.Standard.Forms.DExpress.GridViewControl();
            InterPolationMethodLabel = new DevExpress.XtraEditors.LabelControl();
            InterpolationMethodEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)IdentificationGroupControl).BeginInit();
            IdentificationGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)AquiferCheckEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)NameEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)SoilGroupControl).BeginInit();
            SoilGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)SoilNameEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)SoilColorEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)SoilDescriptionValue.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)PointsGroupControl).BeginInit();
            PointsGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)InterpolationMethodEdit.Properties).BeginInit();
            SuspendLayout();
            // 
            // IdentificationGroupControl
            // 
            IdentificationGroupControl.Controls.Add(InterPolationMethodLabel);
            IdentificationGroupControl.Controls.Add(InterpolationMethodEdit);
            IdentificationGroupControl.Controls.Add(AquiferCheckEdit);
            IdentificationGroupControl.Controls.Add(NameEdit);
            IdentificationGroupControl.Controls.Add(NameLabel);
            IdentificationGroupControl.Dock = System.Windows.Forms.DockStyle.Top;
            IdentificationGroupControl.Location = new System.Drawing.Point(0, 0);
            IdentificationGroupControl.Margin = new System.Windows.Forms.Padding(4);
            IdentificationGroupControl.Name = "IdentificationGroupControl";
            IdentificationGroupControl.Size = new System.Drawing.Size(379, 132);
            IdentificationGroupControl.TabIndex = 9;
            IdentificationGroupControl.Text = "Identification";
            // 
            // AquiferCheckEdit
            // 
            AquiferCheckEdit.AutoSizeInLayoutControl = true;
            AquiferCheckEdit.Location = new System.Drawing.Point(19, 65);
            AquiferCheckEdit.Margin = new System.Windows.Forms.Padding(4);
            AquiferCheckEdit.Name = "AquiferCheckEdit";
            AquiferCheckEdit.Properties.Caption = "Is aquifer";
            AquiferCheckEdit.RightToLeft = System.Windows.Forms.RightToLeft.No;
            AquiferCheckEdit.Size = new System.Drawing.Size(303, 20);
            AquiferCheckEdit.TabIndex = 64;
            // 
            // NameEdit
            // 
            NameEdit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            NameEdit.Location = new System.Drawing.Point(165, 37);
            NameEdit.Margin = new System.Windows.Forms.Padding(4);
            NameEdit.Name = "NameEdit";
            NameEdit.Size = new System.Drawing.Size(193, 22);
            NameEdit.TabIndex = 13;
            // 
            // NameLabel
            // 
            NameLabel.Location = new System.Drawing.Point(21, 41);
            NameLabel.Margin = new System.Windows.Forms.Padding(4);
            NameLabel.Name = "NameLabel";
            NameLabel.Size = new System.Drawing.Size(33, 16);
            NameLabel.TabIndex = 6;
            NameLabel.Text = "Name";
            // 
            // SoilGroupControl
            // 
            SoilGroupControl.Controls.Add(SoilNameEdit);
            SoilGroupControl.Controls.Add(SoilNameLabel);
            SoilGroupControl.Controls.Add(SoilColorEdit);
            SoilGroupControl.Controls.Add(SoilDescriptionValue);
            SoilGroupControl.Controls.Add(SoilDescriptionLabel);
            SoilGroupControl.Dock = System.Windows.Forms.DockStyle.Top;
            SoilGroupControl.Location = new System.Drawing.Point(0, 132);
            SoilGroupControl.Margin = new System.Windows.Forms.Padding(4);
            SoilGroupControl.Name = "SoilGroupControl";
            SoilGroupControl.Size = new System.Drawing.Size(379, 106);
            SoilGroupControl.TabIndex = 47;
            SoilGroupControl.Text = "Soil";
            // 
            // SoilNameEdit
            // 
            SoilNameEdit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            SoilNameEdit.Location = new System.Drawing.Point(207, 38);
            SoilNameEdit.Margin = new System.Windows.Forms.Padding(4);
            SoilNameEdit.Name = "SoilNameEdit";
            SoilNameEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            SoilNameEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            SoilNameEdit.Size = new System.Drawing.Size(151, 22);
            SoilNameEdit.TabIndex = 61;
            // 
            // SoilNameLabel
            // 
            SoilNameLabel.Location = new System.Drawing.Point(12, 42);
            SoilNameLabel.Margin = new System.Windows.Forms.Padding(4);
            SoilNameLabel.Name = "SoilNameLabel";
            SoilNameLabel.Size = new System.Drawing.Size(33, 16);
            SoilNameLabel.TabIndex = 53;
            SoilNameLabel.Text = "Name";
            // 
            // SoilColorEdit
            // 
            SoilColorEdit.EditValue = System.Drawing.Color.Empty;
            SoilColorEdit.Location = new System.Drawing.Point(131, 38);
            SoilColorEdit.Margin = new System.Windows.Forms.Padding(4);
            SoilColorEdit.Name = "SoilColorEdit";
            SoilColorEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            SoilColorEdit.Properties.ColorAlignment = DevExpress.Utils.HorzAlignment.Center;
            SoilColorEdit.Size = new System.Drawing.Size(68, 22);
            SoilColorEdit.TabIndex = 51;
            // 
            // SoilDescriptionValue
            // 
            SoilDescriptionValue.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            SoilDescriptionValue.Location = new System.Drawing.Point(207, 70);
            SoilDescriptionValue.Margin = new System.Windows.Forms.Padding(4);
            SoilDescriptionValue.Name = "SoilDescriptionValue";
            SoilDescriptionValue.Size = new System.Drawing.Size(153, 22);
            SoilDescriptionValue.TabIndex = 1;
            // 
            // SoilDescriptionLabel
            // 
            SoilDescriptionLabel.Location = new System.Drawing.Point(12, 74);
            SoilDescriptionLabel.Margin = new System.Windows.Forms.Padding(4);
            SoilDescriptionLabel.Name = "SoilDescriptionLabel";
            SoilDescriptionLabel.Size = new System.Drawing.Size(63, 16);
            SoilDescriptionLabel.TabIndex = 34;
            SoilDescriptionLabel.Text = "Description";
            // 
            // PointsGroupControl
            // 
            PointsGroupControl.Controls.Add(PointsGridControl);
            PointsGroupControl.Dock = System.Windows.Forms.DockStyle.Fill;
            PointsGroupControl.Location = new System.Drawing.Point(0, 238);
            PointsGroupControl.Margin = new System.Windows.Forms.Padding(4);
            PointsGroupControl.Name = "PointsGroupControl";
            PointsGroupControl.Size = new System.Drawing.Size(379, 387);
            PointsGroupControl.TabIndex = 48;
            PointsGroupControl.Text = "Points";
            // 
            // PointsGridControl
            // 
            PointsGridControl.AdjustHeightToFit = false;
            PointsGridControl.AllowAddDeleteOnly = false;
            PointsGridControl.AllowedUserColumnFilters = null;
            PointsGridControl.AllowInserts = true;
            PointsGridControl.AllowUserColumnFilterEdit = true;
            PointsGridControl.CurrentContext = null;
            PointsGridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            PointsGridControl.EnableMasterViewMode = true;
            PointsGridControl.HideUnusedColumns = false;
            PointsGridControl.Location = new System.Drawing.Point(2, 24);
            PointsGridControl.Margin = new System.Windows.Forms.Padding(4);
            PointsGridControl.Name = "PointsGridControl";
            PointsGridControl.SendSelectionChanged = true;
            PointsGridControl.ShowToolbar = true;
            PointsGridControl.Size = new System.Drawing.Size(375, 361);
            PointsGridControl.TabIndex = 0;
            // 
            // InterPolationMethodLabel
            // 
            InterPolationMethodLabel.Location = new System.Drawing.Point(21, 93);
            InterPolationMethodLabel.Margin = new System.Windows.Forms.Padding(4);
            InterPolationMethodLabel.Name = "InterPolationMethodLabel";
            InterPolationMethodLabel.Size = new System.Drawing.Size(111, 16);
            InterPolationMethodLabel.TabIndex = 73;
            InterPolationMethodLabel.Text = "Interpolation model";
            // 
            // InterpolationMethodEdit
            // 
            InterpolationMethodEdit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            InterpolationMethodEdit.Location = new System.Drawing.Point(165, 90);
            InterpolationMethodEdit.Margin = new System.Windows.Forms.Padding(4);
            InterpolationMethodEdit.Name = "InterpolationMethodEdit";
            InterpolationMethodEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            InterpolationMethodEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            InterpolationMethodEdit.Size = new System.Drawing.Size(193, 22);
            InterpolationMethodEdit.TabIndex = 72;
            // 
            // SoilLayer2DControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(PointsGroupControl);
            Controls.Add(SoilGroupControl);
            Controls.Add(IdentificationGroupControl);
            Name = "SoilLayer2DControl";
            Size = new System.Drawing.Size(379, 625);
            ((System.ComponentModel.ISupportInitialize)IdentificationGroupControl).EndInit();
            IdentificationGroupControl.ResumeLayout(false);
            IdentificationGroupControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)AquiferCheckEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)NameEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)SoilGroupControl).EndInit();
            SoilGroupControl.ResumeLayout(false);
            SoilGroupControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)SoilNameEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)SoilColorEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)SoilDescriptionValue.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)PointsGroupControl).EndInit();
            PointsGroupControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)InterpolationMethodEdit.Properties).EndInit();
            ResumeLayout(false);
        }
    }
}
