using System.ComponentModel;
using DevExpress.XtraEditors;
using Quarovan.Geotechnics.Forms;
using Quarovan.Standard.Forms.DExpress;
using DevExpress.XtraGrid;

namespace Quarovan.DSoilModel.Forms
{
    partial class BoringControl
    {
        private IContainer components;

        private GroupControl LocationGroupControl;
        private LabelControl XLabel;
        private SpinEdit ZEdit;
        private SpinEdit XEdit;
        private LabelControl ZLabel;
        private GroupControl IdentificationGroupControl;
        private LabelControl NameLabel;
        private LabelControl DescriptionLabel;
        private TextEdit NameEdit;
        private TextEdit DescriptionEdit;
        private GroupControl BoringValuesGroupControl;
        private GridViewControl BoringValuesGridControl;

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
            LocationGroupControl = new GroupControl();
            XLabel = new LabelControl();
            ZEdit = new SpinEdit();
            XEdit = new SpinEdit();
            ZLabel = new LabelControl();
            IdentificationGroupControl = new GroupControl();
            DescriptionEdit = new TextEdit();
            NameEdit = new TextEdit();
            NameLabel = new LabelControl();
            DescriptionLabel = new LabelControl();
            BoringValuesGroupControl = new GroupControl();
            BoringValuesGridControl = new GridViewControl();
            LocationGroupControl.BeginInit();
            LocationGroupControl.SuspendLayout();
            ZEdit.Properties.BeginInit();
            XEdit.Properties.BeginInit();
            IdentificationGroupControl.BeginInit();
            IdentificationGroupControl.SuspendLayout();
            DescriptionEdit.Properties.BeginInit();
            NameEdit.Properties.BeginInit();
            BoringValuesGroupControl.BeginInit();
            BoringValuesGroupControl.SuspendLayout();
            SuspendLayout();
            // 
            // LocationGroupControl
            // 
            LocationGroupControl.Controls.Add(XLabel);
            LocationGroupControl.Controls.Add(ZEdit);
            LocationGroupControl.Controls.Add(XEdit);
            LocationGroupControl.Controls.Add(ZLabel);
            LocationGroupControl.Dock = System.Windows.Forms.DockStyle.Top;
            LocationGroupControl.Location = new System.Drawing.Point(0, 96);
            LocationGroupControl.Name = "LocationGroupControl";
            LocationGroupControl.Size = new System.Drawing.Size(284, 94);
            LocationGroupControl.TabIndex = 7;
            LocationGroupControl.Text = "Location";
            // 
            // XLabel
            // 
            XLabel.Location = new System.Drawing.Point(16, 33);
            XLabel.Name = "XLabel";
            XLabel.Size = new System.Drawing.Size(63, 13);
            XLabel.TabIndex = 6;
            XLabel.Text = "labelControl1";
            // 
            // ZEdit
            // 
            ZEdit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            ZEdit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            ZEdit.EnterMoveNextControl = true;
            ZEdit.Location = new System.Drawing.Point(169, 56);
            ZEdit.Name = "ZEdit";
            ZEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            ZEdit.Properties.EditFormat.FormatString = "F3";
            ZEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            ZEdit.Properties.HideSelection = false;
            ZEdit.Size = new System.Drawing.Size(100, 20);
            ZEdit.TabIndex = 9;
            // 
            // XEdit
            // 
            XEdit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            XEdit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            XEdit.EnterMoveNextControl = true;
            XEdit.Location = new System.Drawing.Point(169, 30);
            XEdit.Name = "XEdit";
            XEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            XEdit.Properties.EditFormat.FormatString = "F3";
            XEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            XEdit.Properties.HideSelection = false;
            XEdit.Size = new System.Drawing.Size(100, 20);
            XEdit.TabIndex = 7;
            // 
            // ZLabel
            // 
            ZLabel.Location = new System.Drawing.Point(16, 59);
            ZLabel.Name = "ZLabel";
            ZLabel.Size = new System.Drawing.Size(63, 13);
            ZLabel.TabIndex = 8;
            ZLabel.Text = "labelControl2";
            // 
            // IdentificationGroupControl
            // 
            IdentificationGroupControl.Controls.Add(DescriptionEdit);
            IdentificationGroupControl.Controls.Add(NameEdit);
            IdentificationGroupControl.Controls.Add(NameLabel);
            IdentificationGroupControl.Controls.Add(DescriptionLabel);
            IdentificationGroupControl.Dock = System.Windows.Forms.DockStyle.Top;
            IdentificationGroupControl.Location = new System.Drawing.Point(0, 0);
            IdentificationGroupControl.Name = "IdentificationGroupControl";
            IdentificationGroupControl.Size = new System.Drawing.Size(284, 96);
            IdentificationGroupControl.TabIndex = 8;
            IdentificationGroupControl.Text = "Identification";
            // 
            // DescriptionEdit
            // 
            DescriptionEdit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            DescriptionEdit.Location = new System.Drawing.Point(119, 56);
            DescriptionEdit.Name = "DescriptionEdit";
            DescriptionEdit.Size = new System.Drawing.Size(150, 20);
            DescriptionEdit.TabIndex = 14;
            // 
            // NameEdit
            // 
            NameEdit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            NameEdit.Location = new System.Drawing.Point(119, 30);
            NameEdit.Name = "NameEdit";
            NameEdit.Size = new System.Drawing.Size(150, 20);
            NameEdit.TabIndex = 13;
            // 
            // NameLabel
            // 
            NameLabel.Location = new System.Drawing.Point(16, 33);
            NameLabel.Name = "NameLabel";
            NameLabel.Size = new System.Drawing.Size(63, 13);
            NameLabel.TabIndex = 6;
            NameLabel.Text = "labelControl1";
            // 
            // DescriptionLabel
            // 
            DescriptionLabel.Location = new System.Drawing.Point(16, 59);
            DescriptionLabel.Name = "DescriptionLabel";
            DescriptionLabel.Size = new System.Drawing.Size(63, 13);
            DescriptionLabel.TabIndex = 8;
            DescriptionLabel.Text = "labelControl2";
            // 
            // BoringValuesGroupControl
            // 
            BoringValuesGroupControl.Controls.Add(BoringValuesGridControl);
            BoringValuesGroupControl.Dock = System.Windows.Forms.DockStyle.Fill;
            BoringValuesGroupControl.Location = new System.Drawing.Point(0, 190);
            BoringValuesGroupControl.Name = "BoringValuesGroupControl";
            BoringValuesGroupControl.Size = new System.Drawing.Size(284, 409);
            BoringValuesGroupControl.TabIndex = 11;
            BoringValuesGroupControl.Text = "Boring Values";
            // 
            // BoringValuesGridControl
            // 
            BoringValuesGridControl.AdjustHeightToFit = false;
            BoringValuesGridControl.AllowAddDeleteOnly = false;
            BoringValuesGridControl.AllowInserts = true;
            BoringValuesGridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            BoringValuesGridControl.HideUnusedColumns = true;
            BoringValuesGridControl.Location = new System.Drawing.Point(2, 21);
            BoringValuesGridControl.Name = "BoringValuesGridControl";
            BoringValuesGridControl.SendSelectionChanged = false;
            BoringValuesGridControl.ShowToolbar = true;
            BoringValuesGridControl.Size = new System.Drawing.Size(280, 386);
            BoringValuesGridControl.TabIndex = 0;
            // 
            // BoringControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(BoringValuesGroupControl);
            Controls.Add(LocationGroupControl);
            Controls.Add(IdentificationGroupControl);
            Name = "BoringControl";
            Size = new System.Drawing.Size(284, 599);
            LocationGroupControl.EndInit();
            LocationGroupControl.ResumeLayout(false);
            LocationGroupControl.PerformLayout();
            ZEdit.Properties.EndInit();
            XEdit.Properties.EndInit();
            IdentificationGroupControl.EndInit();
            IdentificationGroupControl.ResumeLayout(false);
            IdentificationGroupControl.PerformLayout();
            DescriptionEdit.Properties.EndInit();
            NameEdit.Properties.EndInit();
            BoringValuesGroupControl.EndInit();
            BoringValuesGroupControl.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
