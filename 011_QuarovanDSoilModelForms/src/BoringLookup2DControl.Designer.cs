using System.ComponentModel;
using DevExpress.XtraEditors;
using Quarovan.Geotechnics.Forms;
using DevExpress.XtraEditors.Controls;
using Quarovan.Standard.Forms.DExpress;

namespace Quarovan.DSoilModel.Forms
{
    partial class BoringLookup2DControl
    {
        private IContainer components;

        private GroupControl OffsetGroupControl;
        private LabelControl XLabel;
        private SpinEdit XEdit;
        private BoringControl BoringControl;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            OffsetGroupControl = new GroupControl();
            XLabel = new LabelControl();
            XEdit = new SpinEdit();
            this.BoringControl = new BoringControl();
            OffsetGroupControl.BeginInit();
            OffsetGroupControl.SuspendLayout();
            XEdit.Properties.BeginInit();
            this.SuspendLayout();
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
            OffsetGroupControl.Text = "Boring Lookup";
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
            // BoringControl
            // 
            this.BoringControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.BoringControl.Location = new System.Drawing.Point(0, 68);
            this.BoringControl.Name = "BoringControl";
            this.BoringControl.SelectedObject = null;
            this.BoringControl.Size = new System.Drawing.Size(260, 531);
            this.BoringControl.TabIndex = 9;
            // 
            // BoringLookup2DControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.BoringControl);
            this.Controls.Add(OffsetGroupControl);
            this.Name = "BoringLookup2DControl";
            this.Size = new System.Drawing.Size(260, 599);
            OffsetGroupControl.EndInit();
            OffsetGroupControl.ResumeLayout(false);
            OffsetGroupControl.PerformLayout();
            XEdit.Properties.EndInit();
            this.ResumeLayout(false);
        }
    }
}
