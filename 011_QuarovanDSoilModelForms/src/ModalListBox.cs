/*
 * Dialog that lists strings and reports the one chosen. Callers fill Items, show the form with
 * ShowDialog and read SelectedItem. OK, Enter or a double click on an entry gives DialogResult OK,
 * while Cancel or Escape gives Cancel. SelectedItem is null when nothing is selected, which can
 * happen even after OK.
 */
namespace Quarovan.DSoilModel.Forms
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class ModalListBox : global::System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel OKButton;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.ListBox ItemList;

        public ModalListBox()
        {
            this.InitializeComponent();
        }

        private void ItemList_DoubleClick(object sender, EventArgs e)
        {
            // Setting DialogResult closes a modally shown form with OK, just as the OK button
            // does.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.OKButton = new System.Windows.Forms.Panel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.ItemList = new System.Windows.Forms.ListBox();
            this.OKButton.SuspendLayout();
            this.SuspendLayout();
            this.OKButton.Controls.Add(this.buttonCancel);
            this.OKButton.Controls.Add(this.buttonOK);
            this.OKButton.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.OKButton.Location = new System.Drawing.Point(0, 285);
            this.OKButton.Margin = new System.Windows.Forms.Padding(4);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(328, 46);
            this.OKButton.TabIndex = 1;
            this.buttonCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(0xd8, 9);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(4);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(100, 28);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;

            this.buttonOK.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(0x6c, 9);
            this.buttonOK.Margin = new System.Windows.Forms.Padding(4);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(100, 28);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;

            this.ItemList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ItemList.FormattingEnabled = true;
            this.ItemList.ItemHeight = 16;
            this.ItemList.Location = new System.Drawing.Point(0, 0);
            this.ItemList.Margin = new System.Windows.Forms.Padding(4);
            this.ItemList.Name = "ItemList";
            this.ItemList.Size = new System.Drawing.Size(328, 0x11d);
            this.ItemList.TabIndex = 2;
            this.ItemList.DoubleClick += new EventHandler(this.ItemList_DoubleClick);

            base.AcceptButton = this.buttonOK;
            base.AutoScaleDimensions = new System.Drawing.SizeF(8f, 16f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            base.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(0x148, 0x14b);
            this.Controls.Add(this.ItemList);
            this.Controls.Add(this.OKButton);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "ModalListBox";
            this.ShowInTaskbar = false;
            this.OKButton.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        public List<string> Items
        {
            set
            {
                this.ItemList.Items.Clear();
                // Replaces the whole list each time it is set; a null value throws at ToArray.
                this.ItemList.Items.AddRange(value.ToArray());
            }
        }

        public string SelectedItem
        {
            get
            {
                if (this.ItemList.SelectedItem == null)
                {
                    return null;
                }
                return this.ItemList.SelectedItem.ToString();
            }
        }
    }
}
