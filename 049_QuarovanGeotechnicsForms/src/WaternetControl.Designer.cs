namespace Quarovan.Geotechnics.Forms
{
    partial class WaternetControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WaternetControl));
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
            PointsGroup = new DevExpress.XtraEditors.GroupControl();
            WaterlinesGridControl = new Quarovan.Standard.Forms.DExpress.GridViewControl();
            HeadlineGroup = new DevExpress.XtraEditors.GroupControl();
            WaternetGroup = new DevExpress.XtraEditors.GroupControl();
            WaterLevelValue = new DevExpress.XtraEditors.SpinEdit();
            WaterLevelLabel = new DevExpress.XtraEditors.LabelControl();
            WaterValue = new DevExpress.XtraEditors.SpinEdit();
            WaterEditLabel = new DevExpress.XtraEditors.LabelControl();
            WaterGroup = new DevExpress.XtraEditors.GroupControl();
            UseWaterDataCheckBox = new DevExpress.XtraEditors.CheckEdit();
            ExceedingLabel = new DevExpress.XtraEditors.LabelControl();
            Exceeding1250 = new DevExpress.XtraEditors.CheckEdit();
            Exceeding2000 = new DevExpress.XtraEditors.CheckEdit();
            Exceeding4000 = new DevExpress.XtraEditors.CheckEdit();
            Exceeding10000 = new DevExpress.XtraEditors.CheckEdit();
            DecimateValue = new DevExpress.XtraEditors.SpinEdit();
            DecimateLabel = new DevExpress.XtraEditors.LabelControl();
            DesignValue = new DevExpress.XtraEditors.SpinEdit();
            DesignLabel = new DevExpress.XtraEditors.LabelControl();
            WaternetsGridControl = new Quarovan.Standard.Forms.DExpress.GridViewControl();
            ((System.ComponentModel.ISupportInitialize)(PointsGroup)).BeginInit();
            PointsGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(HeadlineGroup)).BeginInit();
            HeadlineGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(WaternetGroup)).BeginInit();
            WaternetGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(WaterLevelValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(WaterValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(WaterGroup)).BeginInit();
            WaterGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(UseWaterDataCheckBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(Exceeding1250.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(Exceeding2000.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(Exceeding4000.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(Exceeding10000.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(DecimateValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(DesignValue.Properties)).BeginInit();
            SuspendLayout();
            // 
            // PointsGroup
            // 
            PointsGroup.Controls.Add(WaterlinesGridControl);
            resources.ApplyResources(PointsGroup, "PointsGroup");
            PointsGroup.Name = "PointsGroup";
            // 
            // WaterlinesGridControl
            // 
            resources.ApplyResources(WaterlinesGridControl, "WaterlinesGridControl");
            WaterlinesGridControl.HideUnusedColumns = false;
            WaterlinesGridControl.Name = "WaterlinesGridControl";
            WaterlinesGridControl.SendSelectionChanged = true;
            WaterlinesGridControl.ShowToolbar = true;
            // 
            // HeadlineGroup
            // 
            HeadlineGroup.Controls.Add(WaternetsGridControl);
            resources.ApplyResources(HeadlineGroup, "HeadlineGroup");
            HeadlineGroup.Name = "HeadlineGroup";
            // 
            // WaternetGroup
            // 
            WaternetGroup.Controls.Add(WaterLevelValue);
            WaternetGroup.Controls.Add(WaterLevelLabel);
            WaternetGroup.Controls.Add(WaterValue);
            WaternetGroup.Controls.Add(WaterEditLabel);
            resources.ApplyResources(WaternetGroup, "WaternetGroup");
            WaternetGroup.Name = "WaternetGroup";
            // 
            // WaterLevelValue
            // 
            resources.ApplyResources(WaterLevelValue, "WaterLevelValue");
            WaterLevelValue.Name = "WaterLevelValue";
            WaterLevelValue.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("WaterLevelValue.Properties.Buttons")), resources.GetString("WaterLevelValue.Properties.Buttons1"), ((int)resources.GetObject("WaterLevelValue.Properties.Buttons2")), ((bool)resources.GetObject("WaterLevelValue.Properties.Buttons3")), ((bool)resources.GetObject("WaterLevelValue.Properties.Buttons4")), ((bool)resources.GetObject("WaterLevelValue.Properties.Buttons5")), ((DevExpress.XtraEditors.ImageLocation)resources.GetObject("WaterLevelValue.Properties.Buttons6")), ((System.Drawing.Image)resources.GetObject("WaterLevelValue.Properties.Buttons7")), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, resources.GetString("WaterLevelValue.Properties.Buttons8"), resources.GetObject("WaterLevelValue.Properties.Buttons9"), ((DevExpress.Utils.SuperToolTip)resources.GetObject("WaterLevelValue.Properties.Buttons10")), ((bool)resources.GetObject("WaterLevelValue.Properties.Buttons11"))) });
            WaterLevelValue.Properties.EditFormat.FormatString = "F3";
            // 
            // WaterLevelLabel
            // 
            resources.ApplyResources(WaterLevelLabel, "WaterLevelLabel");
            WaterLevelLabel.Name = "WaterLevelLabel";
            // 
            // WaterValue
            // 
            resources.ApplyResources(WaterValue, "WaterValue");
            WaterValue.Name = "WaterValue";
            WaterValue.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("WaterValue.Properties.Buttons")), resources.GetString("WaterValue.Properties.Buttons1"), ((int)resources.GetObject("WaterValue.Properties.Buttons2")), ((bool)resources.GetObject("WaterValue.Properties.Buttons3")), ((bool)resources.GetObject("WaterValue.Properties.Buttons4")), ((bool)resources.GetObject("WaterValue.Properties.Buttons5")), ((DevExpress.XtraEditors.ImageLocation)resources.GetObject("WaterValue.Properties.Buttons6")), ((System.Drawing.Image)resources.GetObject("WaterValue.Properties.Buttons7")), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject2, resources.GetString("WaterValue.Properties.Buttons8"), resources.GetObject("WaterValue.Properties.Buttons9"), ((DevExpress.Utils.SuperToolTip)resources.GetObject("WaterValue.Properties.Buttons10")), ((bool)resources.GetObject("WaterValue.Properties.Buttons11"))) });
            WaterValue.Properties.EditFormat.FormatString = "F3";
            // 
            // WaterEditLabel
            // 
            resources.ApplyResources(WaterEditLabel, "WaterEditLabel");
            WaterEditLabel.Name = "WaterEditLabel";
            // 
            // WaterGroup
            // 
            WaterGroup.Controls.Add(UseWaterDataCheckBox);
            WaterGroup.Controls.Add(ExceedingLabel);
            WaterGroup.Controls.Add(Exceeding1250);
            WaterGroup.Controls.Add(Exceeding2000);
            WaterGroup.Controls.Add(Exceeding4000);
            WaterGroup.Controls.Add(Exceeding10000);
            WaterGroup.Controls.Add(DecimateValue);
            WaterGroup.Controls.Add(DecimateLabel);
            WaterGroup.Controls.Add(DesignValue);
            WaterGroup.Controls.Add(DesignLabel);
            resources.ApplyResources(WaterGroup, "WaterGroup");
            WaterGroup.Name = "WaterGroup";
            // 
            // UseWaterDataCheckBox
            // 
            resources.ApplyResources(UseWaterDataCheckBox, "UseWaterDataCheckBox");
            UseWaterDataCheckBox.Name = "UseWaterDataCheckBox";
            UseWaterDataCheckBox.Properties.Caption = resources.GetString("UseWaterDataCheckBox.Properties.Caption");
            //
            // ExceedingLabel
            // 
            resources.ApplyResources(ExceedingLabel, "ExceedingLabel");
            ExceedingLabel.Name = "ExceedingLabel";
            // 
            // Exceeding1250
            // 
            resources.ApplyResources(Exceeding1250, "Exceeding1250");
            Exceeding1250.Name = "Exceeding1250";
            Exceeding1250.Properties.Caption = resources.GetString("Exceeding1250.Properties.Caption");
            Exceeding1250.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined;
            // 
            // Exceeding2000
            // 
            resources.ApplyResources(Exceeding2000, "Exceeding2000");
            Exceeding2000.Name = "Exceeding2000";
            Exceeding2000.Properties.Caption = resources.GetString("Exceeding2000.Properties.Caption");
            Exceeding2000.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined;
            // 
            // Exceeding4000
            // 
            resources.ApplyResources(Exceeding4000, "Exceeding4000");
            Exceeding4000.Name = "Exceeding4000";
            Exceeding4000.Properties.Caption = resources.GetString("Exceeding4000.Properties.Caption");
            Exceeding4000.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined;
            // 
            // Exceeding10000
            // 
            resources.ApplyResources(Exceeding10000, "Exceeding10000");
            Exceeding10000.Name = "Exceeding10000";
            Exceeding10000.Properties.Caption = resources.GetString("Exceeding10000.Properties.Caption");
            Exceeding10000.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined;
            // 
            // DecimateValue
            // 
            resources.ApplyResources(DecimateValue, "DecimateValue");
            DecimateValue.Name = "DecimateValue";
            DecimateValue.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("DecimateValue.Properties.Buttons")), resources.GetString("DecimateValue.Properties.Buttons1"), ((int)resources.GetObject("DecimateValue.Properties.Buttons2")), ((bool)resources.GetObject("DecimateValue.Properties.Buttons3")), ((bool)resources.GetObject("DecimateValue.Properties.Buttons4")), ((bool)resources.GetObject("DecimateValue.Properties.Buttons5")), ((DevExpress.XtraEditors.ImageLocation)resources.GetObject("DecimateValue.Properties.Buttons6")), ((System.Drawing.Image)resources.GetObject("DecimateValue.Properties.Buttons7")), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject3, resources.GetString("DecimateValue.Properties.Buttons8"), resources.GetObject("DecimateValue.Properties.Buttons9"), ((DevExpress.Utils.SuperToolTip)resources.GetObject("DecimateValue.Properties.Buttons10")), ((bool)resources.GetObject("DecimateValue.Properties.Buttons11"))) });
            DecimateValue.Properties.EditFormat.FormatString = "F3";
            // 
            // DecimateLabel
            // 
            resources.ApplyResources(DecimateLabel, "DecimateLabel");
            DecimateLabel.Name = "DecimateLabel";
            // 
            // DesignValue
            // 
            resources.ApplyResources(DesignValue, "DesignValue");
            DesignValue.Name = "DesignValue";
            DesignValue.Properties.EditFormat.FormatString = "F3";
            // 
            // DesignLabel
            // 
            resources.ApplyResources(DesignLabel, "DesignLabel");
            DesignLabel.Name = "DesignLabel";
            // 
            // WaternetsGridControl
            // 
            resources.ApplyResources(WaternetsGridControl, "WaternetsGridControl");
            WaternetsGridControl.HideUnusedColumns = true;
            WaternetsGridControl.Name = "WaternetsGridControl";
            WaternetsGridControl.SendSelectionChanged = true;
            WaternetsGridControl.ShowToolbar = true;
            // 
            // WaternetControl
            // 
            Controls.Add(PointsGroup);
            Controls.Add(HeadlineGroup);
            Controls.Add(WaternetGroup);
            Controls.Add(WaterGroup);
            Name = "WaternetControl";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(PointsGroup)).EndInit();
            PointsGroup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(HeadlineGroup)).EndInit();
            HeadlineGroup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(WaternetGroup)).EndInit();
            WaternetGroup.ResumeLayout(false);
            WaternetGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(WaterLevelValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(WaterValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(WaterGroup)).EndInit();
            WaterGroup.ResumeLayout(false);
            WaterGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(UseWaterDataCheckBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(Exceeding1250.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(Exceeding2000.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(Exceeding4000.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(Exceeding10000.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(DecimateValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(DesignValue.Properties)).EndInit();
            ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.GroupControl WaternetGroup;
        private DevExpress.XtraEditors.SpinEdit WaterLevelValue;
        private DevExpress.XtraEditors.LabelControl WaterLevelLabel;
        private DevExpress.XtraEditors.SpinEdit WaterValue;
        private DevExpress.XtraEditors.LabelControl WaterEditLabel;
        private DevExpress.XtraEditors.GroupControl HeadlineGroup;
        private DevExpress.XtraEditors.GroupControl PointsGroup;
        private DevExpress.XtraEditors.GroupControl WaterGroup;
        private DevExpress.XtraEditors.LabelControl ExceedingLabel;
        private DevExpress.XtraEditors.CheckEdit Exceeding1250;
        private DevExpress.XtraEditors.CheckEdit Exceeding2000;
        private DevExpress.XtraEditors.CheckEdit Exceeding4000;
        private DevExpress.XtraEditors.CheckEdit Exceeding10000;
        private DevExpress.XtraEditors.SpinEdit DecimateValue;
        private DevExpress.XtraEditors.LabelControl DecimateLabel;
        private DevExpress.XtraEditors.SpinEdit DesignValue;
        private DevExpress.XtraEditors.LabelControl DesignLabel;
        private DevExpress.XtraEditors.CheckEdit UseWaterDataCheckBox;
        private Standard.Forms.DExpress.GridViewControl WaterlinesGridControl;
        private Standard.Forms.DExpress.GridViewControl WaternetsGridControl;
    }
}
