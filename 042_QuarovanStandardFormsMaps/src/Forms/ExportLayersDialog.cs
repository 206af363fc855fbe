/*
 * Modal form that lets the user choose a destination folder and tick, in a grid, which layers to
 * export. The grid and the text box are bound to SelectableLayerItems and DestinationDirectory.
 * Each property setter calls Assign after storing its value, so values set from code follow that
 * same path. The OK button carries DialogResult.OK, but its click handler cancels the close while
 * no folder has been chosen, so a caller that gets OK can rely on DestinationDirectory being set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Quarovan.Standard.Forms.DExpress;
using Quarovan.Standard.Language;

namespace Quarovan.Standard.Forms.Maps.Forms
{
    public class ExportLayersDialog : DevExpress.XtraEditors.XtraForm, IExportLayersDialog
    {
        private DirectoryInfo destinationDirectory;
        private List<SelectableLayerItem> selectableLayerItems;

        public ExportLayersDialog()
        {
            InitializeComponent();
            // The dialog is made once, with the map editor; registered, its texts follow a later
            // change of language.
            Text = "ExportLayersDialog";
            SelectLayersLabel.Text = "SelectLabelsLayer";
            DirectoryLabel.Text = "DirectoryLabel";
            LocalizationSupport.RegisterAndTranslate(GetType(), this, SelectLayersLabel, DirectoryLabel);
            // The binding expressions name the two public properties below, so renaming either
            // property means updating these lines.
            this.Bind(LayersGridViewControl, x => x.SelectableLayerItems);
            this.Bind(DestinationDirectoryTextEdit, x => x.DestinationDirectory);
            this.RepairRightAnchoredControls();
        }

        public DirectoryInfo DestinationDirectory
        {
            get
            {
                return destinationDirectory;
            }
            set
            {
                destinationDirectory = value;
                // The caller sets this property, and so does the folder button after a successful
                // browse; both go through Assign.
                this.Assign(this);
            }
        }

        public List<SelectableLayerItem> SelectableLayerItems
        {
            get
            {
                return selectableLayerItems;
            }
            set
            {
                selectableLayerItems = value;
                // The controller sets this list before the form is shown; the grid then edits the
                // Selected flags of these same item objects.
                this.Assign(this);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing && LayersGridViewControl != null)
            {
                // The grid is disposed here as well as through components.
                LayersGridViewControl.Dispose();
            }
            base.Dispose(disposing);
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            if (!IsValidDirectory(destinationDirectory))
            {
                // Resetting DialogResult to None after the button has set OK keeps the modal form
                // open, so the user can pick a folder and try again.
                DialogResult = DialogResult.None;
            }
        }

        private void DestinationDirectoryButton_Click(object sender, EventArgs e)
        {
            // A cancelled folder browse leaves any earlier choice unchanged.
            if (SelectDirectoryDialog.ShowDialog() == DialogResult.OK)
            {
                DestinationDirectory = new DirectoryInfo(SelectDirectoryDialog.SelectedPath);
            }
        }

        private bool IsValidDirectory(DirectoryInfo directory)
        {
            if (directory == null)
            {
                // The message text is looked up by this type and a key, so it follows the current
                // language.
                Messenger.Show(LocalizationManager.GetTranslatedText(GetType(), "MessageDirectoryIsMissing"));
                return false;
            }
            return true;
        }

        #region LayoutInitialization

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.LabelControl SelectLayersLabel;
        private DevExpress.XtraEditors.SimpleButton cancelButton;
        private DevExpress.XtraEditors.SimpleButton okButton;
        /// <summary>
        /// This field is protected internal rather than private, so subclasses and code in the same
        /// assembly can reach the grid.
        /// </summary>
        protected internal GridViewControl LayersGridViewControl;
        private DevExpress.XtraEditors.SimpleButton DestinationDirectoryButton;
        private DevExpress.XtraEditors.LabelControl DirectoryLabel;
        private DevExpress.XtraEditors.TextEdit DestinationDirectoryTextEdit;
        private FolderBrowserDialog SelectDirectoryDialog;

        private void InitializeComponent()
        {
            SelectLayersLabel = new DevExpress.XtraEditors.LabelControl();
            cancelButton = new DevExpress.XtraEditors.SimpleButton();
            okButton = new DevExpress.XtraEditors.SimpleButton();
            DestinationDirectoryButton = new DevExpress.XtraEditors.SimpleButton();
            DirectoryLabel = new DevExpress.XtraEditors.LabelControl();
            DestinationDirectoryTextEdit = new DevExpress.XtraEditors.TextEdit();
            LayersGridViewControl = new GridViewControl();
            SelectDirectoryDialog = new FolderBrowserDialog();
            ((System.ComponentModel.ISupportInitialize)(DestinationDirectoryTextEdit.Properties)).BeginInit();
            SuspendLayout();
            // 
            // SelectLayersLabel
            // 
            SelectLayersLabel.Location = new Point(12, 80);
            SelectLayersLabel.Name = "SelectLayersLabel";
            SelectLayersLabel.Size = new Size(61, 13);
            SelectLayersLabel.TabIndex = 16;
            SelectLayersLabel.Text = "Select layers";
            // 
            // cancelButton
            // 
            cancelButton.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Location = new Point(389, 484);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new Size(75, 26);
            cancelButton.TabIndex = 18;
            cancelButton.Text = "Cancel";
            // 
            // okButton
            // 
            okButton.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            okButton.DialogResult = DialogResult.OK;
            okButton.Location = new Point(309, 484);
            okButton.Name = "okButton";
            okButton.Size = new Size(75, 26);
            okButton.TabIndex = 17;
            okButton.Text = "Ok";
            okButton.Click += okButton_Click;
            // 
            // DestinationDirectoryButton
            // 
            DestinationDirectoryButton.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            DestinationDirectoryButton.Location = new Point(423, 28);
            DestinationDirectoryButton.Name = "DestinationDirectoryButton";
            DestinationDirectoryButton.Size = new Size(41, 23);
            DestinationDirectoryButton.TabIndex = 22;
            DestinationDirectoryButton.Text = "...";
            DestinationDirectoryButton.Click += DestinationDirectoryButton_Click;
            // 
            // DirectoryLabel
            // 
            DirectoryLabel.Location = new Point(12, 12);
            DirectoryLabel.Name = "DirectoryLabel";
            DirectoryLabel.Size = new Size(44, 13);
            DirectoryLabel.TabIndex = 20;
            DirectoryLabel.Text = "Directory";
            // 
            // DestinationDirectoryTextEdit
            // 
            DestinationDirectoryTextEdit.AllowDrop = true;
            DestinationDirectoryTextEdit.Location = new Point(12, 31);
            DestinationDirectoryTextEdit.Name = "DestinationDirectoryTextEdit";
            DestinationDirectoryTextEdit.Size = new Size(405, 20);
            DestinationDirectoryTextEdit.TabIndex = 21;
            // 
            // LayersGridViewControl
            // 
            LayersGridViewControl.AdjustHeightToFit = false;
            LayersGridViewControl.AllowAddDeleteOnly = false;
            LayersGridViewControl.AllowInserts = true;
            LayersGridViewControl.AutoSize = true;
            LayersGridViewControl.HideUnusedColumns = false;
            LayersGridViewControl.Location = new Point(12, 99);
            LayersGridViewControl.Name = "LayersGridViewControl";
            LayersGridViewControl.SendSelectionChanged = true;
            LayersGridViewControl.ShowToolbar = false;
            LayersGridViewControl.Size = new Size(452, 379);
            LayersGridViewControl.TabIndex = 19;
            // 
            // ExportLayersDialog
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(476, 522);
            Controls.Add(DestinationDirectoryButton);
            Controls.Add(DirectoryLabel);
            Controls.Add(DestinationDirectoryTextEdit);
            Controls.Add(LayersGridViewControl);
            Controls.Add(cancelButton);
            Controls.Add(okButton);
            Controls.Add(SelectLayersLabel);
            Name = "ExportLayersDialog";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Export layers dialog";
            ((System.ComponentModel.ISupportInitialize)(DestinationDirectoryTextEdit.Properties)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
