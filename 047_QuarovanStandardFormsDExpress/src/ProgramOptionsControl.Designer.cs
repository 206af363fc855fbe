namespace Quarovan.Standard.Forms.DExpress
{
    partial class ProgramOptionsControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        protected DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit1;
        protected DevExpress.XtraEditors.PanelControl panelControl2;
        protected System.Windows.Forms.RadioButton NewProjectRadioButton;
        protected System.Windows.Forms.RadioButton LastUsedProjectRadioButton;


        private DevExpress.XtraEditors.PanelControl programOptionsControlPanel;
        private DevExpress.XtraEditors.GroupControl languageGroup;
        private DevExpress.XtraEditors.GroupControl startupGroup;
        private DevExpress.XtraEditors.LabelControl StartUpLabel;
        protected DevExpress.XtraEditors.ComboBoxEdit StartUpEdit;
        protected DevExpress.XtraEditors.LabelControl LanguageLabel;
        private DevExpress.XtraEditors.ComboBoxEdit LanguageEdit;
        private DevExpress.XtraEditors.GroupControl MultiCoreGroup;
        private DevExpress.XtraEditors.SpinEdit MultiCoreEdit;
        private DevExpress.XtraEditors.LabelControl MultiCoreLabel;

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
            this.comboBoxEdit1 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.panelControl2 = new DevExpress.XtraEditors.PanelControl();
            this.NewProjectRadioButton = new System.Windows.Forms.RadioButton();
            this.LastUsedProjectRadioButton = new System.Windows.Forms.RadioButton();
            this.programOptionsControlPanel = new DevExpress.XtraEditors.PanelControl();
            this.MultiCoreGroup = new DevExpress.XtraEditors.GroupControl();
            this.MultiCoreEdit = new DevExpress.XtraEditors.SpinEdit();
            this.MultiCoreLabel = new DevExpress.XtraEditors.LabelControl();
            this.languageGroup = new DevExpress.XtraEditors.GroupControl();
            this.LanguageLabel = new DevExpress.XtraEditors.LabelControl();
            this.LanguageEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.startupGroup = new DevExpress.XtraEditors.GroupControl();
            this.StartUpLabel = new DevExpress.XtraEditors.LabelControl();
            this.StartUpEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.programOptionsControlPanel)).BeginInit();
            this.programOptionsControlPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MultiCoreGroup)).BeginInit();
            this.MultiCoreGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MultiCoreEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.languageGroup)).BeginInit();
            this.languageGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LanguageEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.startupGroup)).BeginInit();
            this.startupGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.StartUpEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // comboBoxEdit1
            // 
            this.comboBoxEdit1.Location = new System.Drawing.Point(0, 0);
            this.comboBoxEdit1.Name = "comboBoxEdit1";
            this.comboBoxEdit1.Size = new System.Drawing.Size(100, 20);
            this.comboBoxEdit1.TabIndex = 0;
            // 
            // panelControl2
            // 
            this.panelControl2.Location = new System.Drawing.Point(0, 0);
            this.panelControl2.Name = "panelControl2";
            this.panelControl2.Size = new System.Drawing.Size(200, 100);
            this.panelControl2.TabIndex = 0;
            // 
            // NewProjectRadioButton
            // 
            this.NewProjectRadioButton.AutoSize = true;
            this.NewProjectRadioButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.NewProjectRadioButton.Location = new System.Drawing.Point(26, 59);
            this.NewProjectRadioButton.Name = "NewProjectRadioButton";
            this.NewProjectRadioButton.Size = new System.Drawing.Size(82, 17);
            this.NewProjectRadioButton.TabIndex = 2;
            this.NewProjectRadioButton.TabStop = true;
            this.NewProjectRadioButton.Text = "New project";
            this.NewProjectRadioButton.UseVisualStyleBackColor = true;
            // 
            // LastUsedProjectRadioButton
            // 
            this.LastUsedProjectRadioButton.AutoSize = true;
            this.LastUsedProjectRadioButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.LastUsedProjectRadioButton.Location = new System.Drawing.Point(26, 36);
            this.LastUsedProjectRadioButton.Name = "LastUsedProjectRadioButton";
            this.LastUsedProjectRadioButton.Size = new System.Drawing.Size(106, 17);
            this.LastUsedProjectRadioButton.TabIndex = 1;
            this.LastUsedProjectRadioButton.TabStop = true;
            this.LastUsedProjectRadioButton.Text = "Last used project";
            this.LastUsedProjectRadioButton.UseVisualStyleBackColor = true;
            // 
            // programOptionsControlPanel
            // 
            this.programOptionsControlPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.programOptionsControlPanel.Controls.Add(this.MultiCoreGroup);
            this.programOptionsControlPanel.Controls.Add(this.languageGroup);
            this.programOptionsControlPanel.Controls.Add(this.startupGroup);
            this.programOptionsControlPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.programOptionsControlPanel.Location = new System.Drawing.Point(0, 0);
            this.programOptionsControlPanel.Name = "programOptionsControlPanel";
            this.programOptionsControlPanel.Size = new System.Drawing.Size(275, 393);
            this.programOptionsControlPanel.TabIndex = 0;
            // 
            // MultiCoreGroup
            // 
            this.MultiCoreGroup.Controls.Add(this.MultiCoreEdit);
            this.MultiCoreGroup.Controls.Add(this.MultiCoreLabel);
            this.MultiCoreGroup.Dock = System.Windows.Forms.DockStyle.Top;
            this.MultiCoreGroup.Location = new System.Drawing.Point(0, 152);
            this.MultiCoreGroup.Name = "MultiCoreGroup";
            this.MultiCoreGroup.Size = new System.Drawing.Size(275, 77);
            this.MultiCoreGroup.TabIndex = 23;
            this.MultiCoreGroup.Text = "Multi Core";
            // 
            // MultiCoreEdit
            // 
            this.MultiCoreEdit.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.MultiCoreEdit.Location = new System.Drawing.Point(190, 40);
            this.MultiCoreEdit.Name = "MultiCoreEdit";
            this.MultiCoreEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.MultiCoreEdit.Size = new System.Drawing.Size(63, 20);
            this.MultiCoreEdit.TabIndex = 7;
            // 
            // MultiCoreLabel
            // 
            this.MultiCoreLabel.Appearance.ForeColor = System.Drawing.Color.Black;
            this.MultiCoreLabel.Location = new System.Drawing.Point(20, 40);
            this.MultiCoreLabel.Name = "MultiCoreLabel";
            this.MultiCoreLabel.Size = new System.Drawing.Size(79, 13);
            this.MultiCoreLabel.TabIndex = 6;
            this.MultiCoreLabel.Text = "Number of cores";
            // 
            // languageGroup
            // 
            this.languageGroup.Controls.Add(this.LanguageLabel);
            this.languageGroup.Controls.Add(this.LanguageEdit);
            this.languageGroup.Dock = System.Windows.Forms.DockStyle.Top;
            this.languageGroup.Location = new System.Drawing.Point(0, 77);
            this.languageGroup.Name = "languageGroup";
            this.languageGroup.Size = new System.Drawing.Size(275, 75);
            this.languageGroup.TabIndex = 22;
            this.languageGroup.Text = "Language";
            // 
            // LanguageLabel
            // 
            this.LanguageLabel.Location = new System.Drawing.Point(18, 42);
            this.LanguageLabel.Name = "LanguageLabel";
            this.LanguageLabel.Size = new System.Drawing.Size(47, 13);
            this.LanguageLabel.TabIndex = 3;
            this.LanguageLabel.Text = "Language";
            // 
            // LanguageEdit
            // 
            this.LanguageEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LanguageEdit.Location = new System.Drawing.Point(125, 39);
            this.LanguageEdit.Name = "LanguageEdit";
            this.LanguageEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.LanguageEdit.Properties.Items.AddRange(new object[] {
            "English"});
            this.LanguageEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.LanguageEdit.Size = new System.Drawing.Size(128, 20);
            this.LanguageEdit.TabIndex = 2;
            // 
            // startupGroup
            // 
            this.startupGroup.Controls.Add(this.StartUpLabel);
            this.startupGroup.Controls.Add(this.StartUpEdit);
            this.startupGroup.Dock = System.Windows.Forms.DockStyle.Top;
            this.startupGroup.Location = new System.Drawing.Point(0, 0);
            this.startupGroup.Name = "startupGroup";
            this.startupGroup.Size = new System.Drawing.Size(275, 77);
            this.startupGroup.TabIndex = 21;
            this.startupGroup.Text = "StartUp";
            // 
            // StartUpLabel
            // 
            this.StartUpLabel.Appearance.ForeColor = System.Drawing.Color.Black;
            this.StartUpLabel.Location = new System.Drawing.Point(18, 43);
            this.StartUpLabel.Name = "StartUpLabel";
            this.StartUpLabel.Size = new System.Drawing.Size(62, 13);
            this.StartUpLabel.TabIndex = 6;
            this.StartUpLabel.Text = "Start up with";
            // 
            // StartUpEdit
            // 
            this.StartUpEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.StartUpEdit.Location = new System.Drawing.Point(123, 40);
            this.StartUpEdit.Name = "StartUpEdit";
            this.StartUpEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.StartUpEdit.Properties.Items.AddRange(new object[] {
            "English",
            "Dutch",
            "Chinese"});
            this.StartUpEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.StartUpEdit.Size = new System.Drawing.Size(130, 20);
            this.StartUpEdit.TabIndex = 5;
            // 
            // ProgramOptionsControl
            // 
            this.Controls.Add(this.programOptionsControlPanel);
            this.Name = "ProgramOptionsControl";
            this.Size = new System.Drawing.Size(275, 393);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.programOptionsControlPanel)).EndInit();
            this.programOptionsControlPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.MultiCoreGroup)).EndInit();
            this.MultiCoreGroup.ResumeLayout(false);
            this.MultiCoreGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MultiCoreEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.languageGroup)).EndInit();
            this.languageGroup.ResumeLayout(false);
            this.languageGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LanguageEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.startupGroup)).EndInit();
            this.startupGroup.ResumeLayout(false);
            this.startupGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.StartUpEdit.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
