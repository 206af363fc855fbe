using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Quarovan.Geometry.Forms
{
    public partial class GeometryCurveControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;
        private DevExpress.XtraEditors.GroupControl IdentificationGroupControl;
        private DevExpress.XtraEditors.TextEdit NameEdit;
        private DevExpress.XtraEditors.LabelControl NameLabel;
        public DevExpress.XtraEditors.GroupControl StartPointGroup;
        private DevExpress.XtraEditors.SpinEdit StartXcoordinateEdit;
        private DevExpress.XtraEditors.LabelControl StartXcoordinateLabel;
        private DevExpress.XtraEditors.SpinEdit StartZcoordinateEdit;
        private DevExpress.XtraEditors.LabelControl StartZcoordinateLabel;
        public DevExpress.XtraEditors.GroupControl EndPointGroup;
        private DevExpress.XtraEditors.SpinEdit EndXcoordinateEdit;
        private DevExpress.XtraEditors.LabelControl EndXcoordinateLabel;
        private DevExpress.XtraEditors.SpinEdit EndZcoordinateEdit;
        private DevExpress.XtraEditors.LabelControl EndZcoordinateLabel;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            var serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            var serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
            var serializableAppearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
            this.IdentificationGroupControl = new DevExpress.XtraEditors.GroupControl();
            this.NameEdit = new DevExpress.XtraEditors.TextEdit();
            this.NameLabel = new DevExpress.XtraEditors.LabelControl();
            this.StartPointGroup = new DevExpress.XtraEditors.GroupControl();
            this.StartXcoordinateEdit = new DevExpress.XtraEditors.SpinEdit();
            this.StartXcoordinateLabel = new DevExpress.XtraEditors.LabelControl();
            this.StartZcoordinateEdit = new DevExpress.XtraEditors.SpinEdit();
            this.StartZcoordinateLabel = new DevExpress.XtraEditors.LabelControl();
            this.EndPointGroup = new DevExpress.XtraEditors.GroupControl();
            this.EndXcoordinateEdit = new DevExpress.XtraEditors.SpinEdit();
            this.EndXcoordinateLabel = new DevExpress.XtraEditors.LabelControl();
            this.EndZcoordinateEdit = new DevExpress.XtraEditors.SpinEdit();
            this.EndZcoordinateLabel = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.IdentificationGroupControl)).BeginInit();
            this.IdentificationGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NameEdit.Properties)).BeginInit();

            ((System.ComponentModel.ISupportInitialize)(this.StartPointGroup)).BeginInit();
            this.StartPointGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.StartXcoordinateEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartZcoordinateEdit.Properties)).BeginInit();

            ((System.ComponentModel.ISupportInitialize)(this.EndPointGroup)).BeginInit();
            this.EndPointGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.EndXcoordinateEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.EndZcoordinateEdit.Properties)).BeginInit();

            this.SuspendLayout();
            // 
            // IdentificationGroupControl
            // 
            this.IdentificationGroupControl.Controls.Add(this.NameEdit);
            this.IdentificationGroupControl.Controls.Add(this.NameLabel); 
            this.IdentificationGroupControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.IdentificationGroupControl.Location = new System.Drawing.Point(0, 0);
            this.IdentificationGroupControl.Margin = new System.Windows.Forms.Padding(4);
            this.IdentificationGroupControl.Name = "IdentificationGroupControl";
            this.IdentificationGroupControl.Size = new System.Drawing.Size(266, 80);
            this.IdentificationGroupControl.TabIndex = 11;
            this.IdentificationGroupControl.Text = "Identification";
            // 
            // NameEdit
            // 
            this.NameEdit.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            this.NameEdit.Location = new System.Drawing.Point(94, 37);
            this.NameEdit.Margin = new System.Windows.Forms.Padding(4);
            this.NameEdit.Name = "NameEdit";
            this.NameEdit.Size = new System.Drawing.Size(153, 22);
            this.NameEdit.TabIndex = 13;
            // 
            // NameLabel
            // 
            this.NameLabel.Location = new System.Drawing.Point(12, 40);
            this.NameLabel.Margin = new System.Windows.Forms.Padding(4);
            this.NameLabel.Name = "NameLabel";
            this.NameLabel.Size = new System.Drawing.Size(33, 16);
            this.NameLabel.TabIndex = 6;
            this.NameLabel.Text = "Name";
            // 
            // StartPointGroup
            // 
            this.StartPointGroup.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.StartPointGroup.Controls.Add(this.StartXcoordinateEdit);
            this.StartPointGroup.Controls.Add(this.StartXcoordinateLabel);
            this.StartPointGroup.Controls.Add(this.StartZcoordinateEdit);
            this.StartPointGroup.Controls.Add(this.StartZcoordinateLabel);
            this.StartPointGroup.Dock = System.Windows.Forms.DockStyle.Top;
            this.StartPointGroup.Location = new System.Drawing.Point(0, 80);
            this.StartPointGroup.Margin = new System.Windows.Forms.Padding(4);
            this.StartPointGroup.Name = "StartPointGroup";
            this.StartPointGroup.Size = new System.Drawing.Size(266, 118);
            this.StartPointGroup.TabIndex = 59;
            this.StartPointGroup.Text = "Start Point";
            // 
            // StartXcoordinateEdit
            // 
            this.StartXcoordinateEdit.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            this.StartXcoordinateEdit.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.StartXcoordinateEdit.Location = new System.Drawing.Point(94, 42);
            this.StartXcoordinateEdit.Margin = new System.Windows.Forms.Padding(4);
            this.StartXcoordinateEdit.Name = "StartXcoordinateEdit";
            this.StartXcoordinateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, true, false, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(Keys.None), serializableAppearanceObject1, "", null, null, false)});
            this.StartXcoordinateEdit.Size = new System.Drawing.Size(153, 22);
            this.StartXcoordinateEdit.TabIndex = 0;
            // 
            // StartXcoordinateLabel
            // 
            this.StartXcoordinateLabel.Location = new System.Drawing.Point(12, 46);
            this.StartXcoordinateLabel.Margin = new System.Windows.Forms.Padding(4);
            this.StartXcoordinateLabel.Name = "StartXcoordinateLabel";
            this.StartXcoordinateLabel.Size = new System.Drawing.Size(74, 16);
            this.StartXcoordinateLabel.TabIndex = 129;
            this.StartXcoordinateLabel.Text = "X Coordinate";
            // 
            // StartZcoordinateEdit
            // 
            this.StartZcoordinateEdit.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            this.StartZcoordinateEdit.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.StartZcoordinateEdit.Location = new System.Drawing.Point(94, 74);
            this.StartZcoordinateEdit.Margin = new System.Windows.Forms.Padding(4);
            this.StartZcoordinateEdit.Name = "StartZcoordinateEdit";
            this.StartZcoordinateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, true, false, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(Keys.None), serializableAppearanceObject2, "", null, null, false)});
            this.StartZcoordinateEdit.Size = new System.Drawing.Size(153, 22);
            this.StartZcoordinateEdit.TabIndex = 1;
            // 
            // StartZcoordinateLabel
            // 
            this.StartZcoordinateLabel.Location = new System.Drawing.Point(12, 78);
            this.StartZcoordinateLabel.Margin = new System.Windows.Forms.Padding(4);
            this.StartZcoordinateLabel.Name = "StartZcoordinateLabel";
            this.StartZcoordinateLabel.Size = new System.Drawing.Size(73, 16);
            this.StartZcoordinateLabel.TabIndex = 127;
            this.StartZcoordinateLabel.Text = "Z Coordinate";
            // 
            // EndPointGroup
            // 
            this.EndPointGroup.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.EndPointGroup.Controls.Add(this.EndXcoordinateEdit);
            this.EndPointGroup.Controls.Add(this.EndXcoordinateLabel);
            this.EndPointGroup.Controls.Add(this.EndZcoordinateEdit);
            this.EndPointGroup.Controls.Add(this.EndZcoordinateLabel);
            this.EndPointGroup.Dock = System.Windows.Forms.DockStyle.Top;
            this.EndPointGroup.Location = new System.Drawing.Point(0, 198);
            this.EndPointGroup.Margin = new System.Windows.Forms.Padding(4);
            this.EndPointGroup.Name = "EndPointGroup";
            this.EndPointGroup.Size = new System.Drawing.Size(266, 118);
            this.EndPointGroup.TabIndex = 60;
            this.EndPointGroup.Text = "End Point";
            // 
            // EndXcoordinateEdit
            // 
            this.EndXcoordinateEdit.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            this.EndXcoordinateEdit.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.EndXcoordinateEdit.Location = new System.Drawing.Point(94, 42);
            this.EndXcoordinateEdit.Margin = new System.Windows.Forms.Padding(4);
            this.EndXcoordinateEdit.Name = "EndXcoordinateEdit";
            this.EndXcoordinateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, true, false, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(Keys.None), serializableAppearanceObject3, "", null, null, false)});
            this.EndXcoordinateEdit.Size = new System.Drawing.Size(153, 22);
            this.EndXcoordinateEdit.TabIndex = 0;
            // 
            // EndXcoordinateLabel
            // 
            this.EndXcoordinateLabel.Location = new System.Drawing.Point(12, 46);
            this.EndXcoordinateLabel.Margin = new System.Windows.Forms.Padding(4);
            this.EndXcoordinateLabel.Name = "EndXcoordinateLabel";
            this.EndXcoordinateLabel.Size = new System.Drawing.Size(74, 16);
            this.EndXcoordinateLabel.TabIndex = 129;
            this.EndXcoordinateLabel.Text = "X Coordinate";
            // 
            // EndZcoordinateEdit
            // 
            this.EndZcoordinateEdit.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            this.EndZcoordinateEdit.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.EndZcoordinateEdit.Location = new System.Drawing.Point(94, 74);
            this.EndZcoordinateEdit.Margin = new System.Windows.Forms.Padding(4);
            this.EndZcoordinateEdit.Name = "EndZcoordinateEdit";
            this.EndZcoordinateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, true, false, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(Keys.None), serializableAppearanceObject4, "", null, null, false)});
            this.EndZcoordinateEdit.Size = new System.Drawing.Size(153, 22);
            this.EndZcoordinateEdit.TabIndex = 1;
            // 
            // EndZcoordinateLabel
            // 
            this.EndZcoordinateLabel.Location = new System.Drawing.Point(12, 78);
            this.EndZcoordinateLabel.Margin = new System.Windows.Forms.Padding(4);
            this.EndZcoordinateLabel.Name = "EndZcoordinateLabel";
            this.EndZcoordinateLabel.Size = new System.Drawing.Size(73, 16);
            this.EndZcoordinateLabel.TabIndex = 127;
            this.EndZcoordinateLabel.Text = "Z Coordinate";
            // 
            // GeometryCurveControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.EndPointGroup);
            this.Controls.Add(this.StartPointGroup);
            this.Controls.Add(this.IdentificationGroupControl);
            this.Name = "GeometryCurveControl";
            this.Size = new System.Drawing.Size(266, 429);
            ((System.ComponentModel.ISupportInitialize)(this.IdentificationGroupControl)).EndInit();
            this.IdentificationGroupControl.ResumeLayout(false);
            this.IdentificationGroupControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NameEdit.Properties)).EndInit();

            ((System.ComponentModel.ISupportInitialize)(this.StartPointGroup)).EndInit();
            this.StartPointGroup.ResumeLayout(false);
            this.StartPointGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.StartXcoordinateEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartZcoordinateEdit.Properties)).EndInit();

            ((System.ComponentModel.ISupportInitialize)(this.EndPointGroup)).EndInit();
            this.EndPointGroup.ResumeLayout(false);
            this.EndPointGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.EndXcoordinateEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.EndZcoordinateEdit.Properties)).EndInit();

            this.ResumeLayout(false);
        }

        #endregion
    }
}
