using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace Quarovan.DSoilModel.Forms
{
    partial class SoilSegmentSplitLocationControl  
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private GroupControl IdentificationGroupControl;
        private SpinEdit XcoordinateEdit;
        private LabelControl XcoordinateLabel;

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
            SerializableAppearanceObject serializableAppearanceObject3 = new SerializableAppearanceObject();
            this.IdentificationGroupControl = new GroupControl();
            this.XcoordinateEdit = new SpinEdit();
            this.XcoordinateLabel = new LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.IdentificationGroupControl)).BeginInit();
            this.IdentificationGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.XcoordinateEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // IdentificationGroupControl
            // 
            this.IdentificationGroupControl.Controls.Add(this.XcoordinateEdit);
            this.IdentificationGroupControl.Controls.Add(this.XcoordinateLabel);
            this.IdentificationGroupControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.IdentificationGroupControl.Location = new System.Drawing.Point(0, 0);
            this.IdentificationGroupControl.Margin = new System.Windows.Forms.Padding(4);
            this.IdentificationGroupControl.Name = "IdentificationGroupControl";
            this.IdentificationGroupControl.ShowCaption = false;
            this.IdentificationGroupControl.Size = new System.Drawing.Size(353, 52);
            this.IdentificationGroupControl.TabIndex = 135;
            this.IdentificationGroupControl.Text = "Identification";
            // 
            // XcoordinateEdit
            // 
            this.XcoordinateEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.XcoordinateEdit.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.XcoordinateEdit.Location = new System.Drawing.Point(183, 12);
            this.XcoordinateEdit.Margin = new System.Windows.Forms.Padding(4);
            this.XcoordinateEdit.Name = "XcoordinateEdit";
            this.XcoordinateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new EditorButton(ButtonPredefines.Combo, "", -1, true, false, false, ImageLocation.MiddleCenter, null, new KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject3, "", null, null, false)});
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
            // SoilSegmentSplitLocationControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.IdentificationGroupControl);
            this.Name = "SoilSegmentSplitLocationControl";
            this.Size = new System.Drawing.Size(353, 314);
            ((System.ComponentModel.ISupportInitialize)(this.IdentificationGroupControl)).EndInit();
            this.IdentificationGroupControl.ResumeLayout(false);
            this.IdentificationGroupControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.XcoordinateEdit.Properties)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
