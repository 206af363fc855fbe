using System.Windows.Forms;
using Quarovan.Geotechnics.Soils;
using Quarovan.Standard.Forms;
using DevExpress.XtraEditors;

namespace Quarovan.Geotechnics.Forms
{
	partial class SoilStressCurveControl : UserControl, IPropertyControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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
            this.StressCurveGroup = new DevExpress.XtraEditors.GroupControl();
            this.StressTableValue = new DevExpress.XtraEditors.ComboBoxEdit();
            this.StressTableLabel = new DevExpress.XtraEditors.LabelControl();
            this.StressTableControl = new Quarovan.Geotechnics.Forms.StressCurveControl();
            ((System.ComponentModel.ISupportInitialize)(this.StressCurveGroup)).BeginInit();
            this.StressCurveGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.StressTableValue.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // StressCurveGroup
            // 
            this.StressCurveGroup.Controls.Add(this.StressTableValue);
            this.StressCurveGroup.Controls.Add(this.StressTableLabel);
            this.StressCurveGroup.Dock = System.Windows.Forms.DockStyle.Top;
            this.StressCurveGroup.Location = new System.Drawing.Point(0, 0);
            this.StressCurveGroup.Name = "StressCurveGroup";
            this.StressCurveGroup.Size = new System.Drawing.Size(293, 68);
            this.StressCurveGroup.TabIndex = 60;
            this.StressCurveGroup.Text = "Stress table";
            // 
            // StressTableValue
            // 
            this.StressTableValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.StressTableValue.Location = new System.Drawing.Point(127, 31);
            this.StressTableValue.Name = "StressTableValue";
            this.StressTableValue.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.StressTableValue.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.StressTableValue.Size = new System.Drawing.Size(161, 20);
            this.StressTableValue.TabIndex = 56;
            // 
            // StressTableLabel
            // 
            this.StressTableLabel.Location = new System.Drawing.Point(5, 34);
            this.StressTableLabel.Name = "StressTableLabel";
            this.StressTableLabel.Size = new System.Drawing.Size(57, 13);
            this.StressTableLabel.TabIndex = 55;
            this.StressTableLabel.Text = "Stress table";
            // 
            // StressTableControl
            // 
            this.StressTableControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.StressTableControl.Location = new System.Drawing.Point(0, 68);
            this.StressTableControl.Name = "StressTableControl";
            this.StressTableControl.SelectedObject = null;
            this.StressTableControl.Size = new System.Drawing.Size(293, 389);
            this.StressTableControl.TabIndex = 61;
            // 
            // SoilStressCurveControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.StressTableControl);
            this.Controls.Add(this.StressCurveGroup);
            this.Name = "SoilStressCurveControl";
            this.Size = new System.Drawing.Size(293, 457);
            ((System.ComponentModel.ISupportInitialize)(this.StressCurveGroup)).EndInit();
            this.StressCurveGroup.ResumeLayout(false);
            this.StressCurveGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.StressTableValue.Properties)).EndInit();
            this.ResumeLayout(false);

		}

        string IPropertyControl.Name { get => Name; set => Name = value; }

        private GroupControl StressCurveGroup;
        private ComboBoxEdit StressTableValue;
        private LabelControl StressTableLabel;
        private StressCurveControl StressTableControl;


        #endregion
    }
}
