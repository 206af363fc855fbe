namespace Quarovan.Geotechnics.Forms
{
    partial class SoilLayerControl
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
            if( disposing && components!=null ) 
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.LayerGroupControl = new DevExpress.XtraEditors.GroupControl();
            this.MaintainLayerOrderCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.SoilLabel = new DevExpress.XtraEditors.LabelControl();
            this.SoilEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.HeightEdit = new DevExpress.XtraEditors.SpinEdit();
            this.HeightLabel = new DevExpress.XtraEditors.LabelControl();
            this.TopLabel = new DevExpress.XtraEditors.LabelControl();
            this.BottomEdit = new DevExpress.XtraEditors.SpinEdit();
            this.TopEdit = new DevExpress.XtraEditors.SpinEdit();
            this.BottomLabel = new DevExpress.XtraEditors.LabelControl();
            this.AquiferCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.SoilControl = new Quarovan.Geotechnics.Forms.MaterialEditorDialog();
            ((System.ComponentModel.ISupportInitialize)(this.LayerGroupControl)).BeginInit();
            this.LayerGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MaintainLayerOrderCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SoilEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.HeightEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BottomEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AquiferCheckEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // LayerGroupControl
            // 
            this.LayerGroupControl.Controls.Add(this.AquiferCheckEdit);
            this.LayerGroupControl.Controls.Add(this.MaintainLayerOrderCheckEdit);
            this.LayerGroupControl.Controls.Add(this.SoilLabel);
            this.LayerGroupControl.Controls.Add(this.SoilEdit);
            this.LayerGroupControl.Controls.Add(this.HeightEdit);
            this.LayerGroupControl.Controls.Add(this.HeightLabel);
            this.LayerGroupControl.Controls.Add(this.TopLabel);
            this.LayerGroupControl.Controls.Add(this.BottomEdit);
            this.LayerGroupControl.Controls.Add(this.TopEdit);
            this.LayerGroupControl.Controls.Add(this.BottomLabel);
            this.LayerGroupControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.LayerGroupControl.Location = new System.Drawing.Point(0, 0);
            this.LayerGroupControl.Margin = new System.Windows.Forms.Padding(4);
            this.LayerGroupControl.Name = "LayerGroupControl";
            this.LayerGroupControl.Size = new System.Drawing.Size(432, 234);
            this.LayerGroupControl.TabIndex = 9;
            this.LayerGroupControl.Text = "Layer";
            // 
            // MaintainLayerOrderCheckEdit
            // 
            this.MaintainLayerOrderCheckEdit.AutoSizeInLayoutControl = true;
            this.MaintainLayerOrderCheckEdit.Location = new System.Drawing.Point(19, 196);
            this.MaintainLayerOrderCheckEdit.Margin = new System.Windows.Forms.Padding(4);
            this.MaintainLayerOrderCheckEdit.Name = "MaintainLayerOrderCheckEdit";
            this.MaintainLayerOrderCheckEdit.Properties.Caption = "Maintain Layer Order";
            this.MaintainLayerOrderCheckEdit.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.MaintainLayerOrderCheckEdit.Size = new System.Drawing.Size(391, 20);
            this.MaintainLayerOrderCheckEdit.TabIndex = 62;
            // 
            // SoilLabel
            // 
            this.SoilLabel.Location = new System.Drawing.Point(21, 137);
            this.SoilLabel.Margin = new System.Windows.Forms.Padding(4);
            this.SoilLabel.Name = "SoilLabel";
            this.SoilLabel.Size = new System.Drawing.Size(21, 16);
            this.SoilLabel.TabIndex = 61;
            this.SoilLabel.Text = "Soil";
            // 
            // SoilEdit
            // 
            this.SoilEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.SoilEdit.Location = new System.Drawing.Point(207, 133);
            this.SoilEdit.Margin = new System.Windows.Forms.Padding(4);
            this.SoilEdit.Name = "SoilEdit";
            this.SoilEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.SoilEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.SoilEdit.Size = new System.Drawing.Size(205, 22);
            this.SoilEdit.TabIndex = 60;
            // 
            // HeightEdit
            // 
            this.HeightEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.HeightEdit.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.HeightEdit.EnterMoveNextControl = true;
            this.HeightEdit.Location = new System.Drawing.Point(207, 101);
            this.HeightEdit.Margin = new System.Windows.Forms.Padding(4);
            this.HeightEdit.Name = "HeightEdit";
            this.HeightEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.HeightEdit.Properties.EditFormat.FormatString = "F3";
            this.HeightEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.HeightEdit.Properties.HideSelection = false;
            this.HeightEdit.Size = new System.Drawing.Size(205, 22);
            this.HeightEdit.TabIndex = 11;
            // 
            // HeightLabel
            // 
            this.HeightLabel.Location = new System.Drawing.Point(21, 105);
            this.HeightLabel.Margin = new System.Windows.Forms.Padding(4);
            this.HeightLabel.Name = "HeightLabel";
            this.HeightLabel.Size = new System.Drawing.Size(36, 16);
            this.HeightLabel.TabIndex = 10;
            this.HeightLabel.Text = "Height";
            // 
            // TopLabel
            // 
            this.TopLabel.Location = new System.Drawing.Point(21, 41);
            this.TopLabel.Margin = new System.Windows.Forms.Padding(4);
            this.TopLabel.Name = "TopLabel";
            this.TopLabel.Size = new System.Drawing.Size(22, 16);
            this.TopLabel.TabIndex = 6;
            this.TopLabel.Text = "Top";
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
            this.BottomEdit.Location = new System.Drawing.Point(207, 69);
            this.BottomEdit.Margin = new System.Windows.Forms.Padding(4);
            this.BottomEdit.Name = "BottomEdit";
            this.BottomEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.BottomEdit.Properties.EditFormat.FormatString = "F3";
            this.BottomEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.BottomEdit.Properties.HideSelection = false;
            this.BottomEdit.Size = new System.Drawing.Size(205, 22);
            this.BottomEdit.TabIndex = 9;
            // 
            // TopEdit
            // 
            this.TopEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TopEdit.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.TopEdit.EnterMoveNextControl = true;
            this.TopEdit.Location = new System.Drawing.Point(207, 37);
            this.TopEdit.Margin = new System.Windows.Forms.Padding(4);
            this.TopEdit.Name = "TopEdit";
            this.TopEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.TopEdit.Properties.EditFormat.FormatString = "F3";
            this.TopEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.TopEdit.Properties.HideSelection = false;
            this.TopEdit.Size = new System.Drawing.Size(205, 22);
            this.TopEdit.TabIndex = 7;
            // 
            // BottomLabel
            // 
            this.BottomLabel.Location = new System.Drawing.Point(21, 73);
            this.BottomLabel.Margin = new System.Windows.Forms.Padding(4);
            this.BottomLabel.Name = "BottomLabel";
            this.BottomLabel.Size = new System.Drawing.Size(40, 16);
            this.BottomLabel.TabIndex = 8;
            this.BottomLabel.Text = "Bottom";
            // 
            // AquiferCheckEdit
            // 
            this.AquiferCheckEdit.AutoSizeInLayoutControl = true;
            this.AquiferCheckEdit.Location = new System.Drawing.Point(19, 168);
            this.AquiferCheckEdit.Margin = new System.Windows.Forms.Padding(4);
            this.AquiferCheckEdit.Name = "AquiferCheckEdit";
            this.AquiferCheckEdit.Properties.Caption = "Is aquifer";
            this.AquiferCheckEdit.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.AquiferCheckEdit.Size = new System.Drawing.Size(391, 20);
            this.AquiferCheckEdit.TabIndex = 63;
            // 
            // SoilControl
            // 
            this.SoilControl.AutoScroll = true;
            this.SoilControl.AutoScrollMargin = new System.Drawing.Size(5, 5);
            this.SoilControl.AutoScrollMinSize = new System.Drawing.Size(5, 5);
            this.SoilControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SoilControl.Location = new System.Drawing.Point(0, 234);
            this.SoilControl.Margin = new System.Windows.Forms.Padding(5);
            this.SoilControl.Name = "SoilControl";
            this.SoilControl.SelectedObject = null;
            this.SoilControl.Size = new System.Drawing.Size(432, 2029);
            this.SoilControl.TabIndex = 10;
            // 
            // SoilLayerControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.SoilControl);
            this.Controls.Add(this.LayerGroupControl);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "SoilLayerControl";
            this.Size = new System.Drawing.Size(432, 2263);
            ((System.ComponentModel.ISupportInitialize)(this.LayerGroupControl)).EndInit();
            this.LayerGroupControl.ResumeLayout(false);
            this.LayerGroupControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MaintainLayerOrderCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SoilEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.HeightEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BottomEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AquiferCheckEdit.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        private DevExpress.XtraEditors.GroupControl LayerGroupControl;
        private DevExpress.XtraEditors.LabelControl TopLabel;
        private DevExpress.XtraEditors.SpinEdit BottomEdit;
        private DevExpress.XtraEditors.SpinEdit TopEdit;
        private DevExpress.XtraEditors.LabelControl BottomLabel;
        private DevExpress.XtraEditors.SpinEdit HeightEdit;
        private DevExpress.XtraEditors.LabelControl HeightLabel;
        private DevExpress.XtraEditors.LabelControl SoilLabel;
        private DevExpress.XtraEditors.ComboBoxEdit SoilEdit;
        private Quarovan.Geotechnics.Forms.MaterialEditorDialog SoilControl;
        private DevExpress.XtraEditors.CheckEdit MaintainLayerOrderCheckEdit;
        private DevExpress.XtraEditors.CheckEdit AquiferCheckEdit;

        #endregion
    }
}
