/*
 * Edits a project's descriptive fields: three titles, IDs, author, date, the current-date flag and
 * free-form notes. The constructor builds the designer layout. It then binds each label and editor
 * pair to a project member through lambda expressions, binds the check box and notes memo,
 * translates the notes group and repairs right-anchored controls. Setting SelectedObject stores
 * the project and pushes it into every bound control through BindSupport.Assign. UpdateData
 * forwards any Project among its arguments to that setter.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Forms;
using Quarovan.Standard.Project;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace Quarovan.Standard.Forms.DExpress.Project
{
    public class DescriptionDialog : UserControl, IReloadableUI, IPropertyControl
    {
#region Fields

        /// <summary>
        /// Backing field for SelectedObject; only the setter writes it.
        /// </summary>
        private Quarovan.Standard.Project.Project _projectIdentification;
        private IContainer components;
        private LabelControl Title1Label;
        private LabelControl Title3Label;
        private TextEdit Title1TextEdit;
        private LabelControl Title2Label;
        private TextEdit Title2TextEdit;
        protected DateEdit DateEdit;
        private TextEdit Title3TextEdit;
        protected CheckEdit UseCurrentDateCheckBox;
        protected LabelControl AnnexIdLabel;
        protected LabelControl ProjectIDLabel;
        protected LabelControl DrawnByLabel;
        protected LabelControl DateLabel;
        protected TextEdit AnnexIdTextEdit;
        protected TextEdit ProjectIdTextEdit;
        protected TextEdit DrawnByTextEdit;
        private MemoEdit FieldNotesTextEdit;
        private GroupControl fieldGroupBox;
#endregion

        public DescriptionDialog()
        {
            InitializeComponent();

            // Tag and the explicit IPropertyControl.Name both become "Description"; the latter
            // also sets Control.Name.
            Tag = "Description";
            ((IPropertyControl)this).Name = "Description";

            // Language translation and binding of title components (labels and field)
            BindSupport.BindTextAndValue<Quarovan.Standard.Project.Project>(this, Title1Label, Title1TextEdit, 
                x => x.Title1);
            BindSupport.BindTextAndValue<Quarovan.Standard.Project.Project>(this, Title2Label, Title2TextEdit, 
                x => x.Title2);
            BindSupport.BindTextAndValue<Quarovan.Standard.Project.Project>(this, Title3Label, Title3TextEdit, 
                x => x.Title3);
            BindSupport.BindTextAndValue<Quarovan.Standard.Project.Project>(this, ProjectIDLabel, ProjectIdTextEdit, 
                x => x.ProjectID);
            BindSupport.BindTextAndValue<Quarovan.Standard.Project.Project>(this, AnnexIdLabel, AnnexIdTextEdit, 
                x => x.AnnexID);
            BindSupport.BindTextAndValue<Quarovan.Standard.Project.Project>(this, DrawnByLabel, DrawnByTextEdit, 
                x => x.DrawnBy);
            BindSupport.BindTextAndValue<Quarovan.Standard.Project.Project>(this, DateLabel, DateEdit, 
                x => x.DateTime);
            
            // The check box and memo have no separate label control, so they use Bind instead of
            // BindTextAndValue.
            BindSupport.Bind<Quarovan.Standard.Project.Project>(this, UseCurrentDateCheckBox, 
                x => x.IsUseCurrentDate);

            BindSupport.Bind<Quarovan.Standard.Project.Project>(this, FieldNotesTextEdit,
                x => x.FieldNotes);

            // Translate fielgroup
            fieldGroupBox.Text = "FieldNotes";
            // The designer text "Notes" is overwritten with "FieldNotes" just before registration,
            // so registration sees "FieldNotes".
            LocalizationSupport.RegisterAndTranslate(typeof(Quarovan.Standard.Project.Project), fieldGroupBox);

            FormsSupport.RepairRightAnchoredControls(this);
        }

        /// <summary>
        /// Set the value
        /// </summary>
        public Object SelectedObject
        {
            get
            {
                return _projectIdentification;
            }
            set
            {
                // The cast throws InvalidCastException for any non-Project value; null passes the
                // cast.
                _projectIdentification = (Quarovan.Standard.Project.Project)value;
                BindSupport.Assign(this, value);
            }
        }

        public bool IsVisible
        {
            get
            {
                // The control always reports itself visible.
                return true;
            }
        }

        public void RegisterUIComponent(IReloadManager aReloadManager)
        {
            // Registers this control with a null second argument.
            aReloadManager.AddComponent(this, null);
        }

        /// <summary>
        /// Nothing to reload; data arrives through UpdateData instead.
        /// </summary>
        public void Reload()
        {
        }

        public void UpdateData(params object[] models)
        {
            // Each Project found is applied in order, so the last one wins; other model types are
            // skipped.
            foreach (var model in models)
            {
                if (model is Quarovan.Standard.Project.Project)
                {
                    // Goes through the SelectedObject setter so the field and the editors both
                    // follow the new model.
                    SelectedObject = model;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never creates a container, so components stays null and only the
            // base dispose runs.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
#region Component Designer generated code
        /// <summary>
        /// The project group is docked top at 286 px and the notes group fills the rest. The notes
        /// group is added first, so the top group claims its height and notes get 513 − 286 = 227
        /// px. Editors limit input length: 40 characters for titles, 20 for project ID, 7 for annex
        /// ID and 4 for drawn-by.
        /// </summary>
        private void InitializeComponent()
        {
            GroupControl projectDescriptionGroupBox;
            
            projectDescriptionGroupBox = new GroupControl();
            AnnexIdTextEdit = new TextEdit();
            AnnexIdLabel = new LabelControl();
            UseCurrentDateCheckBox = new DevExpress.XtraEditors.CheckEdit();
            ProjectIDLabel = new LabelControl();
            ProjectIdTextEdit = new TextEdit();
            DateEdit = new DateEdit();
            DrawnByLabel = new LabelControl();
            Title1Label = new LabelControl();
            DrawnByTextEdit = new TextEdit();
            Title3Label = new LabelControl();
            Title1TextEdit = new TextEdit();
            Title2Label = new LabelControl();
            Title2TextEdit = new TextEdit();
            DateLabel = new LabelControl();
            Title3TextEdit = new TextEdit();
            FieldNotesTextEdit = new MemoEdit();
            fieldGroupBox = new GroupControl();

            ((System.ComponentModel.ISupportInitialize)(projectDescriptionGroupBox)).BeginInit();
            projectDescriptionGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(AnnexIdTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(UseCurrentDateCheckBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(ProjectIdTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(DateEdit.Properties.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(DateEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(DrawnByTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(Title1TextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(Title2TextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(Title3TextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(FieldNotesTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(fieldGroupBox)).BeginInit();
            fieldGroupBox.SuspendLayout();
            SuspendLayout();

            //projectDescriptionGroupBox
            projectDescriptionGroupBox.Controls.Add(AnnexIdTextEdit);
            projectDescriptionGroupBox.Controls.Add(AnnexIdLabel);
            projectDescriptionGroupBox.Controls.Add(UseCurrentDateCheckBox);
            projectDescriptionGroupBox.Controls.Add(ProjectIDLabel);
            projectDescriptionGroupBox.Controls.Add(ProjectIdTextEdit);
            projectDescriptionGroupBox.Controls.Add(DateEdit);
            projectDescriptionGroupBox.Controls.Add(DrawnByLabel);
            projectDescriptionGroupBox.Controls.Add(Title1Label);
            projectDescriptionGroupBox.Controls.Add(DrawnByTextEdit);
            projectDescriptionGroupBox.Controls.Add(Title3Label);
            projectDescriptionGroupBox.Controls.Add(Title1TextEdit);
            projectDescriptionGroupBox.Controls.Add(Title2Label);
            projectDescriptionGroupBox.Controls.Add(Title2TextEdit);
            projectDescriptionGroupBox.Controls.Add(DateLabel);
            projectDescriptionGroupBox.Controls.Add(Title3TextEdit);
            projectDescriptionGroupBox.Dock = DockStyle.Top;
            projectDescriptionGroupBox.SetBounds(0, 0, 448, 286);
            projectDescriptionGroupBox.Name = "projectDescriptionGroupBox";
            projectDescriptionGroupBox.Text = "Project";
            projectDescriptionGroupBox.TabIndex = 28;

            //
            // AnnexIdTextEdit
            // 
            AnnexIdTextEdit.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            AnnexIdTextEdit.Location = new System.Drawing.Point(128, 245);
            AnnexIdTextEdit.Name = "AnnexIdTextEdit";
            AnnexIdTextEdit.Properties.MaxLength = 7;
            AnnexIdTextEdit.Size = new System.Drawing.Size(308, 20);
            AnnexIdTextEdit.TabIndex = 29;
            // 
            // AnnexIdLabel
            // 
            AnnexIdLabel.Location = new System.Drawing.Point(12, 249);
            AnnexIdLabel.Name = "AnnexIdLabel";
            AnnexIdLabel.Size = new System.Drawing.Size(45, 13);
            AnnexIdLabel.TabIndex = 33;
            AnnexIdLabel.Text = "&Annex ID";
            // 
            // UseCurrentDateCheckBox
            // 
            UseCurrentDateCheckBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            UseCurrentDateCheckBox.Location = new System.Drawing.Point(216, 140);
            UseCurrentDateCheckBox.Name = "UseCurrentDateCheckBox";
            UseCurrentDateCheckBox.Properties.Caption = "&Use current date";
            UseCurrentDateCheckBox.Size = new System.Drawing.Size(220, 19);
            UseCurrentDateCheckBox.TabIndex = 26;
            // 
            // ProjectIDLabel
            // 
            ProjectIDLabel.Location = new System.Drawing.Point(12, 214);
            ProjectIDLabel.Name = "ProjectIDLabel";
            ProjectIDLabel.Size = new System.Drawing.Size(48, 13);
            ProjectIDLabel.TabIndex = 32;
            ProjectIDLabel.Text = "&Project ID";
            // 
            // ProjectIdTextEdit
            // 
            ProjectIdTextEdit.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ProjectIdTextEdit.Location = new System.Drawing.Point(128, 210);
            ProjectIdTextEdit.Name = "ProjectIdTextEdit";
            ProjectIdTextEdit.Properties.MaxLength = 20;
            ProjectIdTextEdit.Size = new System.Drawing.Size(308, 20);
            ProjectIdTextEdit.TabIndex = 28;
            // 
            // DateEdit
            // 
            DateEdit.EditValue = new System.DateTime(2008, 4, 10, 0, 0, 0, 0);
            DateEdit.Location = new System.Drawing.Point(128, 139);
            DateEdit.Name = "DateEdit";
            DateEdit.Properties.Buttons.AddRange(new EditorButton[] {
                                                                        new EditorButton(ButtonPredefines.Combo,
                                                                            "", -1, true, false, false,
                                                                            ImageLocation.MiddleCenter,
                                                                            null,
                                                                            new KeyShortcut(System.Windows.Forms.Keys.None),
                                                                            new DevExpress.Utils.SerializableAppearanceObject(),
                                                                            "",
                                                                            null, null, false)});
            DateEdit.Properties.DisplayFormat.FormatString = "dd/MM/yyyy";
            DateEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            DateEdit.Properties.EditFormat.FormatString = "dd/MM/yyyy";
            DateEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            DateEdit.Properties.Mask.EditMask = "dd/MM/yyyy";
            DateEdit.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                          new DevExpress.XtraEditors.Controls.EditorButton() });
            DateEdit.Size = new System.Drawing.Size(82, 20);
            DateEdit.TabIndex = 25;
            // 
            // DrawnByLabel
            // 
            DrawnByLabel.Location = new System.Drawing.Point(12, 179);
            DrawnByLabel.Name = "DrawnByLabel";
            DrawnByLabel.Size = new System.Drawing.Size(46, 13);
            DrawnByLabel.TabIndex = 31;
            DrawnByLabel.Text = "Drawn &by";
            // 
            // Title1Label
            // 
            Title1Label.Location = new System.Drawing.Point(12, 37);
            Title1Label.Name = "Title1Label";
            Title1Label.Size = new System.Drawing.Size(29, 13);
            Title1Label.TabIndex = 24;
            Title1Label.Text = "Title &1";
            // 
            // DrawnByTextEdit
            // 
            DrawnByTextEdit.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            DrawnByTextEdit.Location = new System.Drawing.Point(128, 175);
            DrawnByTextEdit.Name = "DrawnByTextEdit";
            DrawnByTextEdit.Properties.MaxLength = 4;
            DrawnByTextEdit.Size = new System.Drawing.Size(308, 20);
            DrawnByTextEdit.TabIndex = 27;
            // 
            // Title3Label
            // 
            Title3Label.Location = new System.Drawing.Point(12, 107);
            Title3Label.Name = "Title3Label";
            Title3Label.Size = new System.Drawing.Size(29, 13);
            Title3Label.TabIndex = 26;
            Title3Label.Text = "Title &3";
            // 
            // Title1TextEdit
            // 
            Title1TextEdit.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            Title1TextEdit.Location = new System.Drawing.Point(128, 33);
            Title1TextEdit.Name = "Title1TextEdit";
            Title1TextEdit.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            Title1TextEdit.Properties.MaxLength = 40;
            Title1TextEdit.Size = new System.Drawing.Size(308, 20);
            Title1TextEdit.TabIndex = 21;
            // 
            // Title2Label
            // 
            Title2Label.Location = new System.Drawing.Point(12, 72);
            Title2Label.Name = "Title2Label";
            Title2Label.Size = new System.Drawing.Size(29, 13);
            Title2Label.TabIndex = 25;
            Title2Label.Text = "Title &2";
            // 
            // Title2TextEdit
            // 
            Title2TextEdit.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            Title2TextEdit.Location = new System.Drawing.Point(128, 68);
            Title2TextEdit.Name = "Title2TextEdit";
            Title2TextEdit.Properties.MaxLength = 40;
            Title2TextEdit.Size = new System.Drawing.Size(308, 20);
            Title2TextEdit.TabIndex = 22;
            // 
            // DateLabel
            // 
            DateLabel.Location = new System.Drawing.Point(12, 142);
            DateLabel.Name = "DateLabel";
            DateLabel.Size = new System.Drawing.Size(23, 13);
            DateLabel.TabIndex = 30;
            DateLabel.Text = "Da&te";
            // 
            // Title3TextEdit
            // 
            Title3TextEdit.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            Title3TextEdit.Location = new System.Drawing.Point(128, 103);
            Title3TextEdit.Name = "Title3TextEdit";
            Title3TextEdit.Properties.MaxLength = 40;
            Title3TextEdit.Size = new System.Drawing.Size(308, 20);
            Title3TextEdit.TabIndex = 23;
            // 
            // FieldNotesTextEdit
            // 
            FieldNotesTextEdit.Dock = DockStyle.Fill;
            FieldNotesTextEdit.Location = new System.Drawing.Point(12, 31);
            FieldNotesTextEdit.Margin = new Padding(10);
            FieldNotesTextEdit.Name = "FieldNotesTextEdit";
            FieldNotesTextEdit.EditValue = "";
            FieldNotesTextEdit.Size = new System.Drawing.Size(424, 184);
            FieldNotesTextEdit.TabIndex = 30;
            //
            // fieldGroupBox
            //
            fieldGroupBox.Controls.Add(FieldNotesTextEdit);
            fieldGroupBox.Dock = DockStyle.Fill;
            fieldGroupBox.Name = "fieldGroupBox";
            fieldGroupBox.TabIndex = 36;
            fieldGroupBox.Text = "Notes";
            fieldGroupBox.Padding = new Padding(10);
            fieldGroupBox.Size = new System.Drawing.Size(448, 227);
            fieldGroupBox.Location = new System.Drawing.Point(0, 286);
            //
            // DescriptionDialog
            //
            Controls.Add(fieldGroupBox);
            Controls.Add(projectDescriptionGroupBox);
            Name = "DescriptionDialog";
            Size = new System.Drawing.Size(448, 513);

            ((System.ComponentModel.ISupportInitialize)(projectDescriptionGroupBox)).EndInit();
            projectDescriptionGroupBox.ResumeLayout(false);
            projectDescriptionGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(AnnexIdTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(UseCurrentDateCheckBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(ProjectIdTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(DateEdit.Properties.VistaTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(DateEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(DrawnByTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(Title1TextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(Title2TextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(Title3TextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(FieldNotesTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(fieldGroupBox)).EndInit();
            fieldGroupBox.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Name cannot be resolved, property is defined for IPropertyControl
        /// </summary>
        string IPropertyControl.Name
        {
            // Forwards to Control.Name, so the interface and the control share one name.
            get { return Name; }
            set { Name = value; }
        }
#endregion
    }
}
