/*
 * Pairs a label with a text editor and a "..." button that picks a file path. Clicking the button
 * opens a file dialog, filtered by Filter when it is set and preset from the editor's current
 * text, and writes the chosen path back into the editor. The named constructor gives the panel and
 * both children names that share one suffix. The label and editor are exposed through
 * ILabelEditControl.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace Quarovan.Standard.Forms.DExpress
{
    public class PanelTextPathValue : UserControl, ILabelEditControl
    {
        private IContainer components;
        private DevExpress.XtraEditors.TextEdit editControl;
        private DevExpress.XtraEditors.LabelControl labelControl;
        private DevExpress.XtraEditors.SimpleButton btnFile;

        public PanelTextPathValue(string name)
        {
            InitializeComponent();
            Name = name;
            // InitializeComponent must run first because it creates the children; with name
            // "Input" they become "labelControlInput" and "editControlInput", so each panel's
            // children get their own names.
            LabelControl.Name = "labelControl" + Name;
            EditControl.Name = "editControl" + Name;
        }

        public PanelTextPathValue()
        {
            InitializeComponent();
        }

        public string Filter { get; set; }
        public Control LabelControl => labelControl;
        public Control EditControl => editControl;

        private void btnFile_Click(object sender, EventArgs e)
        {
            var dialog = new OpenFileDialog();
            // A null or empty Filter leaves the dialog's default filter in place.
            if (!string.IsNullOrEmpty(Filter))
            {
                dialog.Filter = Filter;
            }

            // An existing path preselects its folder and file name in the dialog; whitespace-only
            // text is treated as empty, and text that is no valid path preselects nothing.
            if (!string.IsNullOrWhiteSpace(editControl.Text))
            {
                try
                {
                    var fi = new FileInfo(editControl.Text);
                    dialog.InitialDirectory = fi.DirectoryName;
                    dialog.FileName = fi.Name;
                }
                catch (Exception ex) when (ex is ArgumentException || ex is PathTooLongException || ex is NotSupportedException)
                {
                }
            }

            // Only OK replaces the text; cancelling the dialog leaves the editor unchanged.
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                editControl.Text = dialog.FileName;
            }
        }
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            editControl = new DevExpress.XtraEditors.TextEdit();
            labelControl = new DevExpress.XtraEditors.LabelControl();
            btnFile = new DevExpress.XtraEditors.SimpleButton();
            ((ISupportInitialize)(editControl.Properties)).BeginInit();
            SuspendLayout();
            // 
            // editControl
            // 
            editControl.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            editControl.EditValue = 0m;
            editControl.EnterMoveNextControl = true;
            editControl.Location = new System.Drawing.Point(145, 3);
            editControl.Name = "editControl";
            editControl.Properties.HideSelection = false;
            editControl.Properties.ValidateOnEnterKey = true;
            editControl.Size = new System.Drawing.Size(32, 20);
            editControl.TabIndex = 11;
            // 
            // labelControl
            // 
            labelControl.Location = new System.Drawing.Point(3, 6);
            labelControl.Name = "labelControl";
            labelControl.Size = new System.Drawing.Size(25, 13);
            labelControl.TabIndex = 10;
            labelControl.Text = "Label";
            // 
            // btnFile
            // 
            btnFile.Dock = DockStyle.Right;
            btnFile.Location = new System.Drawing.Point(183, 3);
            btnFile.MaximumSize = new System.Drawing.Size(34, 18);
            btnFile.MinimumSize = new System.Drawing.Size(34, 18);
            btnFile.Name = "btnFile";
            btnFile.Size = new System.Drawing.Size(34, 18);
            btnFile.TabIndex = 12;
            btnFile.Text = "...";
            btnFile.Click += new EventHandler(btnFile_Click);
            // 
            // PanelTextPathValue
            // 
            Controls.Add(btnFile);
            Controls.Add(editControl);
            Controls.Add(labelControl);
            Name = "PanelTextPathValue";
            Padding = new Padding(3);
            Size = new System.Drawing.Size(220, 26);
            ((ISupportInitialize)(editControl.Properties)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
