namespace Quarovan.DSoilModel.Forms
{
    partial class CPTLookup1DControl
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
            this.cptControl = new Quarovan.DSoilModel.Forms.CPTControl();
            this.SuspendLayout();
            // 
            // cptControl
            // 
            this.cptControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cptControl.Location = new System.Drawing.Point(0, 68);
            this.cptControl.Name = "cptControl";
            this.cptControl.SelectedObject = null;
            this.cptControl.Size = new System.Drawing.Size(260, 531);
            this.cptControl.TabIndex = 9;
            // 
            // CPTLookup1DControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cptControl);
            this.Name = "CPTLookup1DControl";
            this.Size = new System.Drawing.Size(260, 599);
            this.ResumeLayout(false);

        }

        #endregion

        private CPTControl cptControl;
    }
}
