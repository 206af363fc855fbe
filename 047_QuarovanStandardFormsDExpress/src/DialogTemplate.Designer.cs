namespace Quarovan.Standard.Forms.DExpress;

partial class DialogTemplate
{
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

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogTemplate));
            topPanel = new System.Windows.Forms.Panel();
            TabControl = new DevExpress.XtraTab.XtraTabControl();
            actionPanel = new System.Windows.Forms.Panel();
            cancelButton = new DevExpress.XtraEditors.SimpleButton();
            okButton = new DevExpress.XtraEditors.SimpleButton();
            topPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)TabControl).BeginInit();
            actionPanel.SuspendLayout();
            SuspendLayout();
            // 
            // topPanel
            // 
            topPanel.Controls.Add(TabControl);
            topPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            topPanel.Location = new System.Drawing.Point(0, 0);
            topPanel.Name = "topPanel";
            topPanel.Size = new System.Drawing.Size(375, 335);
            topPanel.TabIndex = 1;
            // 
            // TabControl
            // 
            TabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            TabControl.Location = new System.Drawing.Point(0, 0);
            TabControl.Name = "TabControl";
            TabControl.Size = new System.Drawing.Size(375, 335);
            TabControl.TabIndex = 0;
            // 
            // actionPanel
            // 
            actionPanel.Controls.Add(cancelButton);
            actionPanel.Controls.Add(okButton);
            actionPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            actionPanel.Location = new System.Drawing.Point(0, 335);
            actionPanel.Name = "actionPanel";
            actionPanel.Size = new System.Drawing.Size(375, 38);
            actionPanel.TabIndex = 2;
            // 
            // cancelButton
            // 
            cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            cancelButton.Location = new System.Drawing.Point(288, 6);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new System.Drawing.Size(75, 23);
            cancelButton.TabIndex = 2;
            cancelButton.Text = "Cancel";
            cancelButton.Click += new System.EventHandler(cancelButton_Click);
            // 
            // okButton
            // 
            okButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            okButton.Location = new System.Drawing.Point(207, 6);
            okButton.Name = "okButton";
            okButton.Size = new System.Drawing.Size(75, 23);
            okButton.TabIndex = 1;
            okButton.Text = "Ok";
            okButton.Click += new System.EventHandler(OkButtonClick);
            // 
            // DialogTemplate
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(375, 373);
            Controls.Add(topPanel);
            Controls.Add(actionPanel);
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DialogTemplate";
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "DialogTemplate";
            Load += new System.EventHandler(DialogTemplateLoad);
            VisibleChanged += new System.EventHandler(DialogTemplate_VisibleChanged);
            topPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)TabControl).EndInit();
            actionPanel.ResumeLayout(false);
            ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.Panel topPanel;
    private System.Windows.Forms.Panel actionPanel;
    private DevExpress.XtraEditors.SimpleButton cancelButton;
    private DevExpress.XtraEditors.SimpleButton okButton;
    private DevExpress.XtraTab.XtraTabControl TabControl;
}
