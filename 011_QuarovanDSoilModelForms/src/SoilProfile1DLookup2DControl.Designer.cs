using DevExpress.XtraEditors;

namespace Quarovan.DSoilModel.Forms
{
    partial class SoilProfile1DLookup2DControl  
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private GroupControl OffsetGroupControl;
        private LabelControl XLabel;
        private SpinEdit XEdit;
        private SosSoilProfile1DControl sosSoilProfile1DControl1;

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
            OffsetGroupControl = new GroupControl();
            XLabel = new LabelControl();
            XEdit = new SpinEdit();
            sosSoilProfile1DControl1 = new SosSoilProfile1DControl();
            ((System.ComponentModel.ISupportInitialize)OffsetGroupControl).BeginInit();
            OffsetGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)XEdit.Properties).BeginInit();
            SuspendLayout();
            // 
            // OffsetGroupControl
            // 
            OffsetGroupControl.Controls.Add(XLabel);
            OffsetGroupControl.Controls.Add(XEdit);
            OffsetGroupControl.Dock = System.Windows.Forms.DockStyle.Top;
            OffsetGroupControl.Location = new System.Drawing.Point(0, 0);
            OffsetGroupControl.Name = "OffsetGroupControl";
            OffsetGroupControl.Size = new System.Drawing.Size(260, 62);
            OffsetGroupControl.TabIndex = 8;
            OffsetGroupControl.Text = "SoilProfile1DLookup2DControl";
            // 
            // XLabel
            // 
            XLabel.Location = new System.Drawing.Point(16, 33);
            XLabel.Name = "XLabel";
            XLabel.Size = new System.Drawing.Size(43, 13);
            XLabel.TabIndex = 6;
            XLabel.Text = "X Offset ";
            // 
            // XEdit
            // 
            XEdit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            XEdit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            XEdit.EnterMoveNextControl = true;
            XEdit.Location = new System.Drawing.Point(150, 30);
            XEdit.Name = "XEdit";
            XEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            XEdit.Properties.EditFormat.FormatString = "F3";
            XEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            XEdit.Properties.HideSelection = false;
            XEdit.Size = new System.Drawing.Size(100, 20);
            XEdit.TabIndex = 7;
            // 
            // sosSoilProfile1DControl1
            // 
            sosSoilProfile1DControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            sosSoilProfile1DControl1.Location = new System.Drawing.Point(-21, 10);
            sosSoilProfile1DControl1.Margin = new System.Windows.Forms.Padding(2);
            sosSoilProfile1DControl1.Name = "sosSoilProfile1DControl1";
            sosSoilProfile1DControl1.SelectedObject = null;
            sosSoilProfile1DControl1.Size = new System.Drawing.Size(303, 578);
            sosSoilProfile1DControl1.TabIndex = 9;
            // 
            // SoilProfile1DLookup2DControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(sosSoilProfile1DControl1);
            Controls.Add(OffsetGroupControl);
            Name = "SoilProfile1DLookup2DControl";
            Size = new System.Drawing.Size(260, 599);
            ((System.ComponentModel.ISupportInitialize)OffsetGroupControl).EndInit();
            OffsetGroupControl.ResumeLayout(false);
            OffsetGroupControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)XEdit.Properties).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
