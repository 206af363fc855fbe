/*
 * Modal-style status window that shows a rich text file read-only, with localized title and button
 * text. The file is loaded once in the constructor, and a load failure is reported in a message
 * box rather than thrown, leaving the text box empty.
 */
using System;
using System.Windows.Forms;
using Quarovan.Standard.Language;

namespace Quarovan.Standard.Forms.DExpress
{
    public class StatusDialog : Form
    {
        private System.ComponentModel.IContainer components;
        private Button button1;
        private RichTextBox statusTextBox;

        /// <summary>
        /// The path is passed straight to LoadFile, which reads it as rich text.
        /// </summary>
        public StatusDialog(string rtfFilePath)
        {
            InitializeComponent();
            Text = LocalizationManager.GetTranslatedText(this, "Status");
            button1.Text = LocalizationManager.GetTranslatedText(this, "OkButton");

            try
            {
                statusTextBox.LoadFile(rtfFilePath);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Failed to load the RTF file: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// Sealing the override lets the constructor set Text without calling an overridable
        /// member.
        /// </summary>
        public override sealed string Text
        {
            get => base.Text;
            set => base.Text = value;
        }

        private void StatusDialog_Load(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; child controls go with the base form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.button1 = new System.Windows.Forms.Button();
            this.statusTextBox = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button1.Location = new System.Drawing.Point(573, 429);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 33);
            this.button1.TabIndex = 1;
            this.button1.Text = "Ok";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // statusTextBox
            // 
            this.statusTextBox.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
            this.statusTextBox.Location = new System.Drawing.Point(12, 13);
            this.statusTextBox.Name = "statusTextBox";
            this.statusTextBox.ReadOnly = true;
            this.statusTextBox.Size = new System.Drawing.Size(636, 410);
            this.statusTextBox.TabIndex = 0;
            this.statusTextBox.Text = "";
            // 
            // StatusDialog
            // 
            this.AcceptButton = this.button1;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button1;
            this.ClientSize = new System.Drawing.Size(660, 474);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.statusTextBox);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(500, 400);
            this.Name = "StatusDialog";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Status";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.StatusDialog_Load);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
