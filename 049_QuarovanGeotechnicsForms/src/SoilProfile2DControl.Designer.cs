namespace Quarovan.Geotechnics.Forms
{
    partial class SoilProfile2DControl
    {
        
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code
       
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            LocationGroupControl = new DevExpress.XtraEditors.GroupControl();
            LengthEdit = new DevExpress.XtraEditors.SpinEdit();
            LengthLabel = new DevExpress.XtraEditors.LabelControl();
            XEndLabel = new DevExpress.XtraEditors.LabelControl();
            YEndEdit = new DevExpress.XtraEditors.SpinEdit();
            XEndEdit = new DevExpress.XtraEditors.SpinEdit();
            YEndLabel = new DevExpress.XtraEditors.LabelControl();
            SoilLabel = new DevExpress.XtraEditors.LabelControl();
            XStartLabel = new DevExpress.XtraEditors.LabelControl();
            YStartEdit = new DevExpress.XtraEditors.SpinEdit();
            XStartEdit = new DevExpress.XtraEditors.SpinEdit();
            YStartLabel = new DevExpress.XtraEditors.LabelControl();
            IdentificationGroupControl = new DevExpress.XtraEditors.GroupControl();
            NameEdit = new DevExpress.XtraEditors.TextEdit();
            NameLabel = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)LocationGroupControl).BeginInit();
            LocationGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)LengthEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)YEndEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)XEndEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)YStartEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)XStartEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)IdentificationGroupControl).BeginInit();
            IdentificationGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)NameEdit.Properties).BeginInit();
            SuspendLayout();
            // 
            // LocationGroupControl
            // 
            LocationGroupControl.Controls.Add(LengthEdit);
            LocationGroupControl.Controls.Add(LengthLabel);
            LocationGroupControl.Controls.Add(XEndLabel);
            LocationGroupControl.Controls.Add(YEndEdit);
            LocationGroupControl.Controls.Add(XEndEdit);
            LocationGroupControl.Controls.Add(YEndLabel);
            LocationGroupControl.Controls.Add(SoilLabel);
            LocationGroupControl.Controls.Add(XStartLabel);
            LocationGroupControl.Controls.Add(YStartEdit);
            LocationGroupControl.Controls.Add(XStartEdit);
            LocationGroupControl.Controls.Add(YStartLabel);
            LocationGroupControl.Dock = System.Windows.Forms.DockStyle.Top;
            LocationGroupControl.Location = new System.Drawing.Point(0, 63);
            LocationGroupControl.Name = "LocationGroupControl";
            LocationGroupControl.Size = new System.Drawing.Size(284, 171);
            LocationGroupControl.TabIndex = 7;
            LocationGroupControl.Text = "Location";
            // 
            // LengthEdit
            // 
            LengthEdit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            LengthEdit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            LengthEdit.EnterMoveNextControl = true;
            LengthEdit.Location = new System.Drawing.Point(124, 141);
            LengthEdit.Name = "LengthEdit";
            LengthEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            LengthEdit.Properties.EditFormat.FormatString = "F3";
            LengthEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            LengthEdit.Properties.HideSelection = false;
            LengthEdit.Size = new System.Drawing.Size(145, 20);
            LengthEdit.TabIndex = 63;
            // 
            // LengthLabel
            // 
            LengthLabel.Location = new System.Drawing.Point(16, 144);
            LengthLabel.Name = "LengthLabel";
            LengthLabel.Size = new System.Drawing.Size(33, 13);
            LengthLabel.TabIndex = 62;
            LengthLabel.Text = "Length";
            // 
            // XEndLabel
            // 
            XEndLabel.Location = new System.Drawing.Point(16, 92);
            XEndLabel.Name = "XEndLabel";
            XEndLabel.Size = new System.Drawing.Size(27, 13);
            XEndLabel.TabIndex = 58;
            XEndLabel.Text = "X end";
            // 
            // YEndEdit
            // 
            YEndEdit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            YEndEdit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            YEndEdit.EnterMoveNextControl = true;
            YEndEdit.Location = new System.Drawing.Point(124, 115);
            YEndEdit.Name = "YEndEdit";
            YEndEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            YEndEdit.Properties.EditFormat.FormatString = "F3";
            YEndEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            YEndEdit.Properties.HideSelection = false;
            YEndEdit.Size = new System.Drawing.Size(145, 20);
            YEndEdit.TabIndex = 61;
            // 
            // XEndEdit
            // 
            XEndEdit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            XEndEdit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            XEndEdit.EnterMoveNextControl = true;
            XEndEdit.Location = new System.Drawing.Point(124, 89);
            XEndEdit.Name = "XEndEdit";
            XEndEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            XEndEdit.Properties.EditFormat.FormatString = "F3";
            XEndEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            XEndEdit.Properties.HideSelection = false;
            XEndEdit.Size = new System.Drawing.Size(145, 20);
            XEndEdit.TabIndex = 59;
            // 
            // YEndLabel
            // 
            YEndLabel.Location = new System.Drawing.Point(16, 118);
            YEndLabel.Name = "YEndLabel";
            YEndLabel.Size = new System.Drawing.Size(27, 13);
            YEndLabel.TabIndex = 60;
            YEndLabel.Text = "Y end";
            // 
            // SoilLabel
            // 
            SoilLabel.Location = new System.Drawing.Point(-113, 7);
            SoilLabel.Name = "SoilLabel";
            SoilLabel.Size = new System.Drawing.Size(16, 13);
            SoilLabel.TabIndex = 57;
            SoilLabel.Text = "Soil";
            // 
            // XStartLabel
            // 
            XStartLabel.Location = new System.Drawing.Point(16, 38);
            XStartLabel.Name = "XStartLabel";
            XStartLabel.Size = new System.Drawing.Size(32, 13);
            XStartLabel.TabIndex = 6;
            XStartLabel.Text = "X start";
            // 
            // YStartEdit
            // 
            YStartEdit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            YStartEdit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            YStartEdit.EnterMoveNextControl = true;
            YStartEdit.Location = new System.Drawing.Point(124, 61);
            YStartEdit.Name = "YStartEdit";
            YStartEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            YStartEdit.Properties.EditFormat.FormatString = "F3";
            YStartEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            YStartEdit.Properties.HideSelection = false;
            YStartEdit.Size = new System.Drawing.Size(145, 20);
            YStartEdit.TabIndex = 9;
            // 
            // XStartEdit
            // 
            XStartEdit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            XStartEdit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            XStartEdit.EnterMoveNextControl = true;
            XStartEdit.Location = new System.Drawing.Point(124, 35);
            XStartEdit.Name = "XStartEdit";
            XStartEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            XStartEdit.Properties.EditFormat.FormatString = "F3";
            XStartEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            XStartEdit.Properties.HideSelection = false;
            XStartEdit.Size = new System.Drawing.Size(145, 20);
            XStartEdit.TabIndex = 7;
            // 
            // YStartLabel
            // 
            YStartLabel.Location = new System.Drawing.Point(16, 64);
            YStartLabel.Name = "YStartLabel";
            YStartLabel.Size = new System.Drawing.Size(32, 13);
            YStartLabel.TabIndex = 8;
            YStartLabel.Text = "Y start";
            // 
            // IdentificationGroupControl
            // 
            IdentificationGroupControl.Controls.Add(NameEdit);
            IdentificationGroupControl.Controls.Add(NameLabel);
            IdentificationGroupControl.Dock = System.Windows.Forms.DockStyle.Top;
            IdentificationGroupControl.Location = new System.Drawing.Point(0, 0);
            IdentificationGroupControl.Name = "IdentificationGroupControl";
            IdentificationGroupControl.Size = new System.Drawing.Size(284, 63);
            IdentificationGroupControl.TabIndex = 8;
            IdentificationGroupControl.Text = "Identification";
            // 
            // NameEdit
            // 
            NameEdit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            NameEdit.Location = new System.Drawing.Point(124, 30);
            NameEdit.Name = "NameEdit";
            NameEdit.Size = new System.Drawing.Size(145, 20);
            NameEdit.TabIndex = 13;
            // 
            // NameLabel
            // 
            NameLabel.Location = new System.Drawing.Point(16, 33);
            NameLabel.Name = "NameLabel";
            NameLabel.Size = new System.Drawing.Size(27, 13);
            NameLabel.TabIndex = 6;
            NameLabel.Text = "Name";
            // 
            // SoilProfile2DControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(LocationGroupControl);
            Controls.Add(IdentificationGroupControl);
            Name = "SoilProfile2DControl";
            Size = new System.Drawing.Size(284, 599);
            ((System.ComponentModel.ISupportInitialize)LocationGroupControl).EndInit();
            LocationGroupControl.ResumeLayout(false);
            LocationGroupControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)LengthEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)YEndEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)XEndEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)YStartEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)XStartEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)IdentificationGroupControl).EndInit();
            IdentificationGroupControl.ResumeLayout(false);
            IdentificationGroupControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)NameEdit.Properties).EndInit();
            ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.GroupControl LocationGroupControl;
        private DevExpress.XtraEditors.LabelControl XStartLabel;
        private DevExpress.XtraEditors.SpinEdit YStartEdit;
        private DevExpress.XtraEditors.SpinEdit XStartEdit;
        private DevExpress.XtraEditors.LabelControl YStartLabel;
        private DevExpress.XtraEditors.GroupControl IdentificationGroupControl;
        private DevExpress.XtraEditors.LabelControl NameLabel;
        private DevExpress.XtraEditors.TextEdit NameEdit;
        private DevExpress.XtraEditors.LabelControl SoilLabel;
        private DevExpress.XtraEditors.LabelControl XEndLabel;
        private DevExpress.XtraEditors.SpinEdit YEndEdit;
        private DevExpress.XtraEditors.SpinEdit XEndEdit;
        private DevExpress.XtraEditors.LabelControl YEndLabel;
        private DevExpress.XtraEditors.SpinEdit LengthEdit;
        private DevExpress.XtraEditors.LabelControl LengthLabel;
    }
}
