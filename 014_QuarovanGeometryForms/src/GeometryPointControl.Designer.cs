using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;


namespace Quarovan.Geometry.Forms
{
    partial class GeometryPointControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        private
        GroupControl IdentificationGroupControl;
        private
        TextEdit NameEdit;
        private
        LabelControl NameLabel;
        public DevExpress.XtraEditors.GroupControl CoordinatesGroup;

        private
        SpinEdit XcoordinateEdit;
        private
        LabelControl XcoordinateLabel;
        private
        SpinEdit ZcoordinateEdit;

        private
        LabelControl ZcoordinateLabel;
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            IdentificationGroupControl = new GroupControl();
            NameEdit = new TextEdit();
            NameLabel = new LabelControl();
            CoordinatesGroup = new GroupControl();
            XcoordinateEdit = new SpinEdit();
            XcoordinateLabel = new LabelControl();
            ZcoordinateEdit = new SpinEdit();
            ZcoordinateLabel = new LabelControl();
            ((System.ComponentModel.ISupportInitialize)IdentificationGroupControl).BeginInit();
            IdentificationGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)NameEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)CoordinatesGroup).BeginInit();
            CoordinatesGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)XcoordinateEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ZcoordinateEdit.Properties).BeginInit();
            SuspendLayout();
            // 
            // IdentificationGroupControl
            // 
            IdentificationGroupControl.Controls.Add(NameEdit);
            IdentificationGroupControl.Controls.Add(NameLabel);
            IdentificationGroupControl.Dock = DockStyle.Top;
            IdentificationGroupControl.Location = new Point(0, 0);
            IdentificationGroupControl.Margin = new Padding(4);
            IdentificationGroupControl.Name = "IdentificationGroupControl";
            IdentificationGroupControl.Size = new Size(278, 80);
            IdentificationGroupControl.TabIndex = 10;
            IdentificationGroupControl.Text = "Identification";
            // 
            // NameEdit
            // 
            NameEdit.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            NameEdit.Location = new Point(106, 37);
            NameEdit.Margin = new Padding(4);
            NameEdit.Name = "NameEdit";
            NameEdit.Size = new Size(151, 22);
            NameEdit.TabIndex = 13;
            // 
            // NameLabel
            // 
            NameLabel.Location = new Point(12, 40);
            NameLabel.Margin = new Padding(4);
            NameLabel.Name = "NameLabel";
            NameLabel.Size = new Size(33, 16);
            NameLabel.TabIndex = 6;
            NameLabel.Text = "Name";
            // 
            // CoordinatesGroup
            // 
            CoordinatesGroup.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            CoordinatesGroup.Controls.Add(XcoordinateEdit);
            CoordinatesGroup.Controls.Add(XcoordinateLabel);
            CoordinatesGroup.Controls.Add(ZcoordinateEdit);
            CoordinatesGroup.Controls.Add(ZcoordinateLabel);
            CoordinatesGroup.Dock = DockStyle.Top;
            CoordinatesGroup.Location = new Point(0, 80);
            CoordinatesGroup.Margin = new Padding(4);
            CoordinatesGroup.Name = "CoordinatesGroup";
            CoordinatesGroup.Size = new Size(278, 118);
            CoordinatesGroup.TabIndex = 58;
            CoordinatesGroup.Text = "Soil models";
            // 
            // XcoordinateEdit
            // 
            XcoordinateEdit.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            XcoordinateEdit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            XcoordinateEdit.Location = new Point(106, 42);
            XcoordinateEdit.Margin = new Padding(4);
            XcoordinateEdit.Name = "XcoordinateEdit";
            XcoordinateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, true, false, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new KeyShortcut(Keys.None), new SerializableAppearanceObject(), "", null, null, false) });
            XcoordinateEdit.Size = new Size(153, 22);
            XcoordinateEdit.TabIndex = 0;
            // 
            // XcoordinateLabel
            // 
            XcoordinateLabel.Location = new Point(12, 46);
            XcoordinateLabel.Margin = new Padding(4);
            XcoordinateLabel.Name = "XcoordinateLabel";
            XcoordinateLabel.Size = new Size(74, 16);
            XcoordinateLabel.TabIndex = 129;
            XcoordinateLabel.Text = "X Coordinate";
            // 
            // ZcoordinateEdit
            // 
            ZcoordinateEdit.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            ZcoordinateEdit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            ZcoordinateEdit.Location = new Point(106, 74);
            ZcoordinateEdit.Margin = new Padding(4);
            ZcoordinateEdit.Name = "ZcoordinateEdit";
            ZcoordinateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, true, false, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new KeyShortcut(Keys.None), new SerializableAppearanceObject(), "", null, null, false) });
            ZcoordinateEdit.Size = new Size(153, 22);
            ZcoordinateEdit.TabIndex = 1;
            // 
            // ZcoordinateLabel
            // 
            ZcoordinateLabel.Location = new Point(12, 78);
            ZcoordinateLabel.Margin = new Padding(4);
            ZcoordinateLabel.Name = "ZcoordinateLabel";
            ZcoordinateLabel.Size = new Size(73, 16);
            ZcoordinateLabel.TabIndex = 127;
            ZcoordinateLabel.Text = "Z Coordinate";
            // 
            // GeometryPointControl
            // 
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(CoordinatesGroup);
            Controls.Add(IdentificationGroupControl);
            Name = "GeometryPointControl";
            Size = new Size(278, 199);
            ((System.ComponentModel.ISupportInitialize)IdentificationGroupControl).EndInit();
            IdentificationGroupControl.ResumeLayout(false);
            IdentificationGroupControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)NameEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)CoordinatesGroup).EndInit();
            CoordinatesGroup.ResumeLayout(false);
            CoordinatesGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)XcoordinateEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)ZcoordinateEdit.Properties).EndInit();
            ResumeLayout(false);
        }

        #endregion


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
    }
}
