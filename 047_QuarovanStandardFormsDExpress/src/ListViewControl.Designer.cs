namespace Quarovan.Standard.Forms.DExpress
{
    partial class ListViewControl
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The list box that shows the items.
        /// </summary>
        public DevExpress.XtraEditors.ImageListBoxControl ImageListBox;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ImageListBox = new DevExpress.XtraEditors.ImageListBoxControl();
            ((System.ComponentModel.ISupportInitialize)ImageListBox).BeginInit();
            SuspendLayout();
            // 
            // ImageListBox
            // 
            ImageListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            ImageListBox.Location = new System.Drawing.Point(0, 0);
            ImageListBox.Name = "ImageListBox";
            ImageListBox.Size = new System.Drawing.Size(150, 150);
            ImageListBox.TabIndex = 0;
            // 
            // ListViewControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(ImageListBox);
            Name = "ListViewControl";
            ((System.ComponentModel.ISupportInitialize)ImageListBox).EndInit();
            ResumeLayout(false);
        }
    }
}
