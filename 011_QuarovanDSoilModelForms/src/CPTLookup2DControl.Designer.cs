using DevExpress.Utils;
using DevExpress.XtraEditors;

namespace Quarovan.DSoilModel.Forms
{
    partial class CPTLookup2DControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.GroupControl OffsetGroupControl;
        private DevExpress.XtraEditors.LabelControl XLabel;
        private DevExpress.XtraEditors.SpinEdit XEdit;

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
            CptControl = new CPTControl();
            ((System.ComponentModel.ISupportInitialize) (OffsetGroupControl)).BeginInit();
            OffsetGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) (XEdit.Properties)).BeginInit();
            SuspendLayout();
            // 
            // OffsetGroupControl
            // 
            OffsetGroupControl.Controls.Add(XLabel);
            OffsetGroupControl.Controls.Add(XEdit);
            OffsetGroupControl.Dock = System.Windows.Forms.DockStyle.Top;
            OffsetGroupControl.Location = new System.Drawing.Point(0, 0);
            OffsetGroupControl.Name = "OffsetGroupControl";
            OffsetGroupControl.Size = new System.Drawing.Size(260, 68);
            OffsetGroupControl.TabIndex = 8;
            OffsetGroupControl.Text = "CPT Lookup";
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
            XEdit.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            XEdit.EditValue = new decimal(new int[] {0, 0, 0, 0});
            XEdit.EnterMoveNextControl = true;
            XEdit.Location = new System.Drawing.Point(150, 30);
            XEdit.Name = "XEdit";
            XEdit.Properties.DisplayFormat.FormatType = FormatType.Numeric;
            XEdit.Properties.EditFormat.FormatString = "F3";
            XEdit.Properties.EditFormat.FormatType = FormatType.Numeric;
            XEdit.Properties.HideSelection = false;
            XEdit.Size = new System.Drawing.Size(100, 20);
            XEdit.TabIndex = 7;
            // 
            // CptControl
            // 
            CptControl.Dock = System.Windows.Forms.DockStyle.Fill;
            CptControl.Location = new System.Drawing.Point(0, 68);
            CptControl.Name = "CptControl";
            CptControl.SelectedObject = null;
            CptControl.Size = new System.Drawing.Size(260, 531);
            CptControl.TabIndex = 9;
            // 
            // CPTLookup2DControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(CptControl);
            Controls.Add(OffsetGroupControl);
            Name = "CPTLookup2DControl";
            Size = new System.Drawing.Size(260, 599);
            ((System.ComponentModel.ISupportInitialize) (OffsetGroupControl)).EndInit();
            OffsetGroupControl.ResumeLayout(false);
            OffsetGroupControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize) (XEdit.Properties)).EndInit();
            ResumeLayout(false);
        }
        #endregion
        
        private CPTControl CptControl;
    }
}
