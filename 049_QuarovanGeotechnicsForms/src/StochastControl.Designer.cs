namespace Quarovan.Geotechnics.Forms
{
    partial class StochastControl
    {
        private System.ComponentModel.IContainer components = null;

        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
#region " Formulier-Designer "

        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            DistributionEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            DistributionLabel = new DevExpress.XtraEditors.LabelControl();
            DeviationLabel = new DevExpress.XtraEditors.LabelControl();
            MeanLabel = new DevExpress.XtraEditors.LabelControl();
            MinimumLabel = new DevExpress.XtraEditors.LabelControl();
            MaximumLabel = new DevExpress.XtraEditors.LabelControl();
            DeviationTypeEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            DesignFactorLabel = new DevExpress.XtraEditors.LabelControl();
            DesignDeviationLabel = new DevExpress.XtraEditors.LabelControl();
            ShiftLabel = new DevExpress.XtraEditors.LabelControl();
            ObservationsEdit = new DevExpress.XtraEditors.SpinEdit();
            ObservationsLabel = new DevExpress.XtraEditors.LabelControl();
            ScaleLabel = new DevExpress.XtraEditors.LabelControl();
            RateLabel = new DevExpress.XtraEditors.LabelControl();
            ShapeLabel = new DevExpress.XtraEditors.LabelControl();
            ShapeBLabel = new DevExpress.XtraEditors.LabelControl();
            MeanEdit = new DevExpress.XtraEditors.TextEdit();
            DeviationEdit = new DevExpress.XtraEditors.TextEdit();
            MinimumEdit = new DevExpress.XtraEditors.TextEdit();
            DesignFactorEdit = new DevExpress.XtraEditors.TextEdit();
            MaximumEdit = new DevExpress.XtraEditors.TextEdit();
            ShiftEdit = new DevExpress.XtraEditors.TextEdit();
            ScaleEdit = new DevExpress.XtraEditors.TextEdit();
            RateEdit = new DevExpress.XtraEditors.TextEdit();
            ShapeEdit = new DevExpress.XtraEditors.TextEdit();
            ShapeBEdit = new DevExpress.XtraEditors.TextEdit();
            DesignDeviationEdit = new DevExpress.XtraEditors.TextEdit();
            ((System.ComponentModel.ISupportInitialize)DistributionEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)DeviationTypeEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ObservationsEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)MeanEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)DeviationEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)MinimumEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)DesignFactorEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)MaximumEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ShiftEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ScaleEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)RateEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ShapeEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ShapeBEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)DesignDeviationEdit.Properties).BeginInit();
            SuspendLayout();
            // 
            // DistributionEdit
            // 
            DistributionEdit.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            DistributionEdit.Location = new System.Drawing.Point(153, 18);
            DistributionEdit.Margin = new System.Windows.Forms.Padding(4);
            DistributionEdit.Name = "DistributionEdit";
            DistributionEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            DistributionEdit.Size = new System.Drawing.Size(290, 22);
            DistributionEdit.TabIndex = 0;
            // 
            // DistributionLabel
            // 
            DistributionLabel.Location = new System.Drawing.Point(17, 22);
            DistributionLabel.Margin = new System.Windows.Forms.Padding(4);
            DistributionLabel.Name = "DistributionLabel";
            DistributionLabel.Size = new System.Drawing.Size(64, 16);
            DistributionLabel.TabIndex = 1;
            DistributionLabel.Text = "Distribution";
            // 
            // DeviationLabel
            // 
            DeviationLabel.Location = new System.Drawing.Point(17, 82);
            DeviationLabel.Margin = new System.Windows.Forms.Padding(4);
            DeviationLabel.Name = "DeviationLabel";
            DeviationLabel.Size = new System.Drawing.Size(52, 16);
            DeviationLabel.TabIndex = 2;
            DeviationLabel.Text = "Deviation";
            // 
            // MeanLabel
            // 
            MeanLabel.Location = new System.Drawing.Point(17, 51);
            MeanLabel.Margin = new System.Windows.Forms.Padding(4);
            MeanLabel.Name = "MeanLabel";
            MeanLabel.Size = new System.Drawing.Size(31, 16);
            MeanLabel.TabIndex = 3;
            MeanLabel.Text = "Mean";
            // 
            // MinimumLabel
            // 
            MinimumLabel.Location = new System.Drawing.Point(17, 112);
            MinimumLabel.Margin = new System.Windows.Forms.Padding(4);
            MinimumLabel.Name = "MinimumLabel";
            MinimumLabel.Size = new System.Drawing.Size(52, 16);
            MinimumLabel.TabIndex = 7;
            MinimumLabel.Text = "Minimum";
            // 
            // MaximumLabel
            // 
            MaximumLabel.Location = new System.Drawing.Point(16, 141);
            MaximumLabel.Margin = new System.Windows.Forms.Padding(4);
            MaximumLabel.Name = "MaximumLabel";
            MaximumLabel.Size = new System.Drawing.Size(55, 16);
            MaximumLabel.TabIndex = 6;
            MaximumLabel.Text = "Maximum";
            // 
            // DeviationTypeEdit
            // 
            DeviationTypeEdit.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            DeviationTypeEdit.Location = new System.Drawing.Point(358, 78);
            DeviationTypeEdit.Margin = new System.Windows.Forms.Padding(4);
            DeviationTypeEdit.Name = "DeviationTypeEdit";
            DeviationTypeEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            DeviationTypeEdit.Size = new System.Drawing.Size(84, 22);
            DeviationTypeEdit.TabIndex = 3;
            // 
            // DesignFactorLabel
            // 
            DesignFactorLabel.Location = new System.Drawing.Point(16, 351);
            DesignFactorLabel.Margin = new System.Windows.Forms.Padding(4);
            DesignFactorLabel.Name = "DesignFactorLabel";
            DesignFactorLabel.Size = new System.Drawing.Size(75, 16);
            DesignFactorLabel.TabIndex = 9;
            DesignFactorLabel.Text = "Design factor";
            // 
            // DesignDeviationLabel
            // 
            DesignDeviationLabel.Location = new System.Drawing.Point(16, 382);
            DesignDeviationLabel.Margin = new System.Windows.Forms.Padding(4);
            DesignDeviationLabel.Name = "DesignDeviationLabel";
            DesignDeviationLabel.Size = new System.Drawing.Size(93, 16);
            DesignDeviationLabel.TabIndex = 11;
            DesignDeviationLabel.Text = "Design deviation";
            // 
            // ShiftLabel
            // 
            ShiftLabel.Location = new System.Drawing.Point(17, 171);
            ShiftLabel.Margin = new System.Windows.Forms.Padding(4);
            ShiftLabel.Name = "ShiftLabel";
            ShiftLabel.Size = new System.Drawing.Size(26, 16);
            ShiftLabel.TabIndex = 13;
            ShiftLabel.Text = "Shift";
            // 
            // ObservationsEdit
            // 
            ObservationsEdit.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            ObservationsEdit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            ObservationsEdit.Location = new System.Drawing.Point(152, 318);
            ObservationsEdit.Margin = new System.Windows.Forms.Padding(4);
            ObservationsEdit.Name = "ObservationsEdit";
            ObservationsEdit.Size = new System.Drawing.Size(290, 22);
            ObservationsEdit.TabIndex = 11;
            // 
            // ObservationsLabel
            // 
            ObservationsLabel.Location = new System.Drawing.Point(15, 321);
            ObservationsLabel.Margin = new System.Windows.Forms.Padding(4);
            ObservationsLabel.Name = "ObservationsLabel";
            ObservationsLabel.Size = new System.Drawing.Size(74, 16);
            ObservationsLabel.TabIndex = 15;
            ObservationsLabel.Text = "Observations";
            // 
            // ScaleLabel
            // 
            ScaleLabel.Location = new System.Drawing.Point(17, 201);
            ScaleLabel.Margin = new System.Windows.Forms.Padding(4);
            ScaleLabel.Name = "ScaleLabel";
            ScaleLabel.Size = new System.Drawing.Size(31, 16);
            ScaleLabel.TabIndex = 17;
            ScaleLabel.Text = "Scale";
            // 
            // RateLabel
            // 
            RateLabel.Location = new System.Drawing.Point(16, 231);
            RateLabel.Margin = new System.Windows.Forms.Padding(4);
            RateLabel.Name = "RateLabel";
            RateLabel.Size = new System.Drawing.Size(26, 16);
            RateLabel.TabIndex = 19;
            RateLabel.Text = "Rate";
            // 
            // ShapeLabel
            // 
            ShapeLabel.Location = new System.Drawing.Point(15, 261);
            ShapeLabel.Margin = new System.Windows.Forms.Padding(4);
            ShapeLabel.Name = "ShapeLabel";
            ShapeLabel.Size = new System.Drawing.Size(36, 16);
            ShapeLabel.TabIndex = 21;
            ShapeLabel.Text = "Shape";
            // 
            // ShapeBLabel
            // 
            ShapeBLabel.Location = new System.Drawing.Point(15, 291);
            ShapeBLabel.Margin = new System.Windows.Forms.Padding(4);
            ShapeBLabel.Name = "ShapeBLabel";
            ShapeBLabel.Size = new System.Drawing.Size(47, 16);
            ShapeBLabel.TabIndex = 23;
            ShapeBLabel.Text = "Shape B";
            // 
            // MeanEdit
            // 
            MeanEdit.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            MeanEdit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            MeanEdit.Location = new System.Drawing.Point(153, 48);
            MeanEdit.Margin = new System.Windows.Forms.Padding(4);
            MeanEdit.Name = "MeanEdit";
            MeanEdit.Size = new System.Drawing.Size(290, 22);
            MeanEdit.TabIndex = 1;
            // 
            // DeviationEdit
            // 
            DeviationEdit.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            DeviationEdit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            DeviationEdit.Location = new System.Drawing.Point(153, 78);
            DeviationEdit.Margin = new System.Windows.Forms.Padding(4);
            DeviationEdit.Name = "DeviationEdit";
            DeviationEdit.Size = new System.Drawing.Size(197, 22);
            DeviationEdit.TabIndex = 2;
            // 
            // MinimumEdit
            // 
            MinimumEdit.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            MinimumEdit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            MinimumEdit.Location = new System.Drawing.Point(153, 108);
            MinimumEdit.Margin = new System.Windows.Forms.Padding(4);
            MinimumEdit.Name = "MinimumEdit";
            MinimumEdit.Size = new System.Drawing.Size(290, 22);
            MinimumEdit.TabIndex = 4;
            // 
            // DesignFactorEdit
            // 
            DesignFactorEdit.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            DesignFactorEdit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            DesignFactorEdit.Location = new System.Drawing.Point(152, 348);
            DesignFactorEdit.Margin = new System.Windows.Forms.Padding(4);
            DesignFactorEdit.Name = "DesignFactorEdit";
            DesignFactorEdit.Size = new System.Drawing.Size(290, 22);
            DesignFactorEdit.TabIndex = 12;
            // 
            // MaximumEdit
            // 
            MaximumEdit.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            MaximumEdit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            MaximumEdit.Location = new System.Drawing.Point(153, 138);
            MaximumEdit.Margin = new System.Windows.Forms.Padding(4);
            MaximumEdit.Name = "MaximumEdit";
            MaximumEdit.Size = new System.Drawing.Size(290, 22);
            MaximumEdit.TabIndex = 5;
            // 
            // ShiftEdit
            // 
            ShiftEdit.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            ShiftEdit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            ShiftEdit.Location = new System.Drawing.Point(153, 168);
            ShiftEdit.Margin = new System.Windows.Forms.Padding(4);
            ShiftEdit.Name = "ShiftEdit";
            ShiftEdit.Size = new System.Drawing.Size(290, 22);
            ShiftEdit.TabIndex = 6;
            // 
            // ScaleEdit
            // 
            ScaleEdit.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            ScaleEdit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            ScaleEdit.Location = new System.Drawing.Point(153, 198);
            ScaleEdit.Margin = new System.Windows.Forms.Padding(4);
            ScaleEdit.Name = "ScaleEdit";
            ScaleEdit.Size = new System.Drawing.Size(290, 22);
            ScaleEdit.TabIndex = 7;
            // 
            // RateEdit
            // 
            RateEdit.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            RateEdit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            RateEdit.Location = new System.Drawing.Point(153, 228);
            RateEdit.Margin = new System.Windows.Forms.Padding(4);
            RateEdit.Name = "RateEdit";
            RateEdit.Size = new System.Drawing.Size(290, 22);
            RateEdit.TabIndex = 8;
            // 
            // ShapeEdit
            // 
            ShapeEdit.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            ShapeEdit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            ShapeEdit.Location = new System.Drawing.Point(152, 258);
            ShapeEdit.Margin = new System.Windows.Forms.Padding(4);
            ShapeEdit.Name = "ShapeEdit";
            ShapeEdit.Size = new System.Drawing.Size(290, 22);
            ShapeEdit.TabIndex = 9;
            // 
            // ShapeBEdit
            // 
            ShapeBEdit.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            ShapeBEdit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            ShapeBEdit.Location = new System.Drawing.Point(152, 288);
            ShapeBEdit.Margin = new System.Windows.Forms.Padding(4);
            ShapeBEdit.Name = "ShapeBEdit";
            ShapeBEdit.Size = new System.Drawing.Size(290, 22);
            ShapeBEdit.TabIndex = 10;
            // 
            // DesignDeviationEdit
            // 
            DesignDeviationEdit.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            DesignDeviationEdit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            DesignDeviationEdit.Location = new System.Drawing.Point(152, 378);
            DesignDeviationEdit.Margin = new System.Windows.Forms.Padding(4);
            DesignDeviationEdit.Name = "DesignDeviationEdit";
            DesignDeviationEdit.Size = new System.Drawing.Size(290, 22);
            DesignDeviationEdit.TabIndex = 13;
            // 
            // StochastControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(ShapeBLabel);
            Controls.Add(ShapeLabel);
            Controls.Add(RateLabel);
            Controls.Add(ScaleLabel);
            Controls.Add(ObservationsEdit);
            Controls.Add(ObservationsLabel);
            Controls.Add(ShiftLabel);
            Controls.Add(DesignDeviationLabel);
            Controls.Add(DesignFactorLabel);
            Controls.Add(DeviationTypeEdit);
            Controls.Add(MinimumLabel);
            Controls.Add(MaximumLabel);
            Controls.Add(MeanLabel);
            Controls.Add(DeviationLabel);
            Controls.Add(DistributionLabel);
            Controls.Add(DistributionEdit);
            Controls.Add(MeanEdit);
            Controls.Add(DeviationEdit);
            Controls.Add(MinimumEdit);
            Controls.Add(DesignFactorEdit);
            Controls.Add(MaximumEdit);
            Controls.Add(ShiftEdit);
            Controls.Add(ScaleEdit);
            Controls.Add(RateEdit);
            Controls.Add(ShapeEdit);
            Controls.Add(ShapeBEdit);
            Controls.Add(DesignDeviationEdit);
            Margin = new System.Windows.Forms.Padding(4);
            Name = "StochastControl";
            Size = new System.Drawing.Size(461, 415);
            ((System.ComponentModel.ISupportInitialize)DistributionEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)DeviationTypeEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)ObservationsEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)MeanEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)DeviationEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)MinimumEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)DesignFactorEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)MaximumEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)ShiftEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)ScaleEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)RateEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)ShapeEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)ShapeBEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)DesignDeviationEdit.Properties).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        private DevExpress.XtraEditors.ComboBoxEdit DistributionEdit;
        private DevExpress.XtraEditors.LabelControl DistributionLabel;
        private DevExpress.XtraEditors.LabelControl DeviationLabel;
        private DevExpress.XtraEditors.LabelControl MeanLabel;
        private DevExpress.XtraEditors.LabelControl MinimumLabel;
        private DevExpress.XtraEditors.LabelControl MaximumLabel;
        private DevExpress.XtraEditors.ComboBoxEdit DeviationTypeEdit;
        private DevExpress.XtraEditors.LabelControl DesignFactorLabel;
        private DevExpress.XtraEditors.LabelControl DesignDeviationLabel;
        private DevExpress.XtraEditors.LabelControl ShiftLabel;
        private DevExpress.XtraEditors.SpinEdit ObservationsEdit;
        private DevExpress.XtraEditors.LabelControl ObservationsLabel;
        private DevExpress.XtraEditors.LabelControl ScaleLabel;
        private DevExpress.XtraEditors.LabelControl RateLabel;
        private DevExpress.XtraEditors.LabelControl ShapeLabel;
        private DevExpress.XtraEditors.LabelControl ShapeBLabel;
        private DevExpress.XtraEditors.TextEdit MeanEdit;
        private DevExpress.XtraEditors.TextEdit DeviationEdit;
        private DevExpress.XtraEditors.TextEdit MinimumEdit;
        private DevExpress.XtraEditors.TextEdit DesignFactorEdit;
        private DevExpress.XtraEditors.TextEdit MaximumEdit;
        private DevExpress.XtraEditors.TextEdit ShiftEdit;
        private DevExpress.XtraEditors.TextEdit ScaleEdit;
        private DevExpress.XtraEditors.TextEdit RateEdit;
        private DevExpress.XtraEditors.TextEdit ShapeEdit;
        private DevExpress.XtraEditors.TextEdit ShapeBEdit;
        private DevExpress.XtraEditors.TextEdit DesignDeviationEdit;

        #endregion

    }
}
