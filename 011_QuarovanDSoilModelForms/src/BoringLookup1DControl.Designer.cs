using System.ComponentModel;

namespace Quarovan.DSoilModel.Forms
{
    partial class BoringLookup1DControl
    {
        private IContainer components;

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
            this.BoringControl = new BoringControl();
            this.SuspendLayout();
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
            this.Name = "BoringLookup2DControl";
            this.Size = new System.Drawing.Size(260, 599);
            this.ResumeLayout(false);
        }
    }
}
