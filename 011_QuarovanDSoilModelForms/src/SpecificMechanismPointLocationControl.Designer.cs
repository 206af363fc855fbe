namespace Quarovan.DSoilModel.Forms
{
    partial class SpecificMechanismPointLocationControl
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
            this.IdentificationGroupControl = new DevExpress.XtraEditors.GroupControl();
            this.SoilProfileEdit = new DevExpress.XtraEditors.TextEdit();
            this.SoilProfileLabel = new DevExpress.XtraEditors.LabelControl();
            this.XcoordinateEdit = new DevExpress.XtraEditors.SpinEdit();
            this.XcoordinateLabel = new DevExpress.XtraEditors.LabelControl();
            this.MechanismEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.MechanismLabel = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.IdentificationGroupControl)).BeginInit();
            this.IdentificationGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SoilProfileEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.XcoordinateEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MechanismEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // IdentificationGroupControl
            // 
            this.IdentificationGroupControl.Controls.Add(this.SoilProfileEdit);
            this.IdentificationGroupControl.Controls.Add(this.SoilProfileLabel);
            this.IdentificationGroupControl.Controls.Add(this.XcoordinateEdit);
            this.IdentificationGroupControl.Controls.Add(this.XcoordinateLabel);
            this.IdentificationGroupControl.Controls.Add(this.MechanismEdit);
            this.IdentificationGroupControl.Controls.Add(this.MechanismLabel);
            this.IdentificationGroupControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.IdentificationGroupControl.Location = new System.Drawing.Point(0, 0);
            this.IdentificationGroupControl.Margin = new System.Windows.Forms.Padding(4);
            this.IdentificationGroupControl.Name = "IdentificationGroupControl";
            this.IdentificationGroupControl.ShowCaption = false;
            this.IdentificationGroupControl.Size = new System.Drawing.Size(300, 107);
            this.IdentificationGroupControl.TabIndex = 134;
            this.IdentificationGroupControl.Text = "Identification";
            // 
            // SoilProfileEdit
            // 
            this.SoilProfileEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.SoilProfileEdit.Enabled = false;
            this.SoilProfileEdit.Location = new System.Drawing.Point(130, 72);
            this.SoilProfileEdit.Margin = new System.Windows.Forms.Padding(4);
            this.SoilProfileEdit.Name = "SoilProfileEdit";
            this.SoilProfileEdit.Size = new System.Drawing.Size(153, 22);
            this.SoilProfileEdit.TabIndex = 139;
            // 
            // SoilProfileLabel
            // 
            this.SoilProfileLabel.Location = new System.Drawing.Point(15, 75);
            this.SoilProfileLabel.Margin = new System.Windows.Forms.Padding(4);
            this.SoilProfileLabel.Name = "SoilProfileLabel";
            this.SoilProfileLabel.Size = new System.Drawing.Size(87, 16);
            this.SoilProfileLabel.TabIndex = 138;
            this.SoilProfileLabel.Text = "Soil profoile 2D";
            // 
            // XcoordinateEdit
            // 
            this.XcoordinateEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.XcoordinateEdit.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.XcoordinateEdit.Location = new System.Drawing.Point(130, 12);
            this.XcoordinateEdit.Margin = new System.Windows.Forms.Padding(4);
            this.XcoordinateEdit.Name = "XcoordinateEdit";
            this.XcoordinateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, true, false, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), new DevExpress.Utils.SerializableAppearanceObject(), "", null, null, false)});
            this.XcoordinateEdit.Size = new System.Drawing.Size(153, 22);
            this.XcoordinateEdit.TabIndex = 136;
            // 
            // XcoordinateLabel
            // 
            this.XcoordinateLabel.Location = new System.Drawing.Point(15, 15);
            this.XcoordinateLabel.Margin = new System.Windows.Forms.Padding(4);
            this.XcoordinateLabel.Name = "XcoordinateLabel";
            this.XcoordinateLabel.Size = new System.Drawing.Size(74, 16);
            this.XcoordinateLabel.TabIndex = 137;
            this.XcoordinateLabel.Text = "X Coordinate";
            // 
            // MechanismEdit
            // 
            this.MechanismEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.MechanismEdit.Location = new System.Drawing.Point(130, 42);
            this.MechanismEdit.Margin = new System.Windows.Forms.Padding(4);
            this.MechanismEdit.Name = "MechanismEdit";
            this.MechanismEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.DropDown)});
            this.MechanismEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.MechanismEdit.Size = new System.Drawing.Size(153, 22);
            this.MechanismEdit.TabIndex = 135;
            // 
            // MechanismLabel
            // 
            this.MechanismLabel.Location = new System.Drawing.Point(15, 45);
            this.MechanismLabel.Margin = new System.Windows.Forms.Padding(4);
            this.MechanismLabel.Name = "MechanismLabel";
            this.MechanismLabel.Size = new System.Drawing.Size(64, 16);
            this.MechanismLabel.TabIndex = 134;
            this.MechanismLabel.Text = "Mechanism";
            // 
            // SpecificMechanismPointLocationControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.IdentificationGroupControl);
            this.Name = "SpecificMechanismPointLocationControl";
            this.Size = new System.Drawing.Size(300, 161);
            ((System.ComponentModel.ISupportInitialize)(this.IdentificationGroupControl)).EndInit();
            this.IdentificationGroupControl.ResumeLayout(false);
            this.IdentificationGroupControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SoilProfileEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.XcoordinateEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MechanismEdit.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.GroupControl IdentificationGroupControl;
        private DevExpress.XtraEditors.TextEdit SoilProfileEdit;
        private DevExpress.XtraEditors.LabelControl SoilProfileLabel;
        private DevExpress.XtraEditors.SpinEdit XcoordinateEdit;
        private DevExpress.XtraEditors.LabelControl XcoordinateLabel;
        private DevExpress.XtraEditors.ComboBoxEdit MechanismEdit;
        private DevExpress.XtraEditors.LabelControl MechanismLabel;
    }
}
