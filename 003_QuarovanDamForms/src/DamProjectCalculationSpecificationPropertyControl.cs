/*
 * Shows and edits the failure mechanism and calculation model of a dam project's current
 * calculation specification, with its stability options in an embedded options control. Static
 * DataEventPublisher events drive it: a full selection of DamProjectData adopts that project, a
 * multiple selection of one of its specifications switches the current one, and after-change
 * events for a specification or DamProject reload it. Every path stores the specification in a
 * field and then calls SetSelectedDamCalculationSpecification, which pushes it into both child
 * controls. The firstEdit flag, set at the end of construction, limits some setup to the early
 * refreshes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Quarovan.Dam.Data;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.EventPublisher.Enum;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Forms.DExpress;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
namespace Quarovan.Dam.Forms
{
    /// <summary>
    /// Panel for choosing a project's failure mechanism and calculation model. It follows the
    /// static selection and change events and shows only for DesignCalculation projects.
    /// </summary>
    public class DamProjectCalculationSpecificationPropertyControl : System.Windows.Forms.UserControl, IPropertyControl
    {
        /// <summary>
        /// Current specification shown in the panel; null until a selection, a change event or
        /// SelectedObject supplies one, and while null a refresh does nothing.
        /// </summary>
        private DamProjectCalculationSpecification damProjectCalculationSpecification;
        /// <summary>
        /// Project whose specification list gates multiple-selection events; it is also what
        /// SelectedObject returns and what IsVisible inspects.
        /// </summary>
        private DamProjectData damProjectData;

        /// <summary>
        /// True from the end of the constructor until a refresh sees a non-Stability failure
        /// mechanism; while true, each refresh also resets the options control's SelectedObject.
        /// </summary>
        private bool firstEdit;

        private IContainer components;
        private PanelControl CalculationDefinitionPanelControl;
        private LabelControl FailureMechanismLabel;
        private ComboBoxEdit FailureMechanismCombobox;
        private ComboBoxEdit CalculationModelComboBox;
        private LabelControl CalculationModelLabel;
        private GroupControl CalculationSpecificationsGroupControl;
        private DamProjectCalculationOptionsPropertyControl damProjectCalculationOptionsPropertyControl1;

        public DamProjectCalculationSpecificationPropertyControl()
        {
            InitializeComponent();
            
            Name = "Calculation";

            // Binds each label and combo pair to a specification property by lambda; the values
            // shown come from the object later passed to the panel's Assign.
            CalculationDefinitionPanelControl.BindTextAndValue<DamProjectCalculationSpecification>(FailureMechanismLabel, FailureMechanismCombobox, p => p.FailureMechanismSystemType);
            CalculationDefinitionPanelControl.BindTextAndValue<DamProjectCalculationSpecification>(CalculationModelLabel, CalculationModelComboBox, p => p.CalculationModel);

            // The handlers sit on static events, so the publisher keeps this control reachable
            // until Dispose removes them.
            DataEventPublisher.OnSelectionChanged += DataEventPublisher_OnSubSelectionChanged;
            DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;

            // Layout adjustments run after InitializeComponent, once all child controls exist.
            this.RepairRightAnchoredControls();
            CalculationDefinitionPanelControl.AdjustSizeToContents();
            damProjectCalculationOptionsPropertyControl1.AdjustSizeToContents();
            firstEdit = true;


        }

        /// <summary>
        /// A changed specification replaces the shown one only when one is already shown; a changed
        /// DamProject always reloads its project data's current specification. Senders of any other
        /// type are ignored.
        /// </summary>
        private void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            var changedCalculationSpecification = sender as DamProjectCalculationSpecification;
            if (changedCalculationSpecification != null && damProjectCalculationSpecification != null)
            {
                damProjectCalculationSpecification = changedCalculationSpecification;
               SetSelectedDamCalculationSpecification();
            }
            var changedDamProject = sender as DamProject;
            if (changedDamProject != null)
            
            {
                damProjectCalculationSpecification = changedDamProject.DamProjectData.DamProjectCalculationSpecification;
                SetSelectedDamCalculationSpecification();
            }
        }

        private void SetSelectedDamCalculationSpecification()
        {
            var selection = damProjectCalculationSpecification;
            if (selection != null)
            {
                // Links the slip-circle definition back to its owning specification before the
                // options control receives it.
                selection.StabilityParameters.SlipCircleDefinition.Specification = selection;
                damProjectCalculationOptionsPropertyControl1.Assign(selection);
                if (firstEdit)
                {
                    // The options control gets the specification's stability parameters as
                    // SelectedObject only while firstEdit is still set. After that it is refreshed
                    // only through Assign and its change events.
                    damProjectCalculationOptionsPropertyControl1.SelectedObject = selection.StabilityParameters;
                }
                // Events may arrive off the UI thread, so the panel update is marshalled through
                // Invoke when required; the options control above is updated directly.
                if (CalculationDefinitionPanelControl.InvokeRequired)
                {
                    Action a = delegate
                                   {
                                       CalculationDefinitionPanelControl.Assign(selection);
                                   };
                    CalculationDefinitionPanelControl.Invoke(a);
                }
                else
                {
                    CalculationDefinitionPanelControl.Assign(selection);
                }
                
                if (selection.FailureMechanismSystemType != FailureMechanismSystemType.Stability && firstEdit)
                {
                    // Changing Width by one pixel makes the control resize; after this, firstEdit
                    // stays false for the rest of the control's life.
                    Width += 1;
                    firstEdit = false;
                }
            }
        }

        /// <summary>
        /// Both branches cast e to SelectionEventArgs, so another argument type throws
        /// InvalidCastException. A specification under multiple selection is accepted only if it
        /// belongs to the stored project's list; a DamProjectData under full selection is adopted
        /// only if its own current specification is in its own list.
        /// </summary>
        private void DataEventPublisher_OnSubSelectionChanged(object sender, PublishEventArgs e)
        {
         
                DamProjectCalculationSpecification changedDamProjectCalculationSpecification;
                if (((SelectionEventArgs)e).PropertyEditorReactionType == PropertyEditorReactionType.MultipleSelectionReaction)
            {
                changedDamProjectCalculationSpecification = sender as DamProjectCalculationSpecification;
                if (changedDamProjectCalculationSpecification != null && damProjectData != null &&
                    damProjectData.DamProjectCalculationSpecifications.Contains(changedDamProjectCalculationSpecification))
                {
                    damProjectCalculationSpecification = changedDamProjectCalculationSpecification;
                    SetSelectedDamCalculationSpecification();
                }
            }

            var damProjectDataRaised = sender as DamProjectData;
            if (damProjectDataRaised != null)
            {
                if (((SelectionEventArgs)e).PropertyEditorReactionType == PropertyEditorReactionType.FullSelectionReaction)
                {
                    if (damProjectDataRaised.DamProjectCalculationSpecifications.Contains(
                        damProjectDataRaised.DamProjectCalculationSpecification))
                    {
                        damProjectData = damProjectDataRaised;
                        damProjectCalculationSpecification = damProjectDataRaised.DamProjectCalculationSpecification;
                        SetSelectedDamCalculationSpecification();
                        // Beyond the refresh just done, the setter also loads the whole
                        // specification list into the panel and makes the group visible.
                        SelectedObject = damProjectDataRaised;
                    }
                }
            }
        }

        public bool IsVisible
	    {
		    get
		    {
                // Hidden until project data is set, and then shown only for DesignCalculation projects.
                if (damProjectData != null)
                {
                    return damProjectData.DamProjectType == DamProjectType.DesignCalculation;
                }
                return false;
		    }
	    }

        public object SelectedObject
        {
            get { return damProjectData; }
            // Anything that is not DamProjectData, including null, is ignored and leaves the state
            // unchanged.
            set
            {
                var dpSpecifications = value as DamProjectData;
                if (dpSpecifications != null)
                {
                    damProjectData = dpSpecifications;
                    damProjectCalculationSpecification = damProjectData.DamProjectCalculationSpecification;
                    this.Assign(damProjectCalculationSpecification);
                    // The panel receives the full specification list before the refresh below
                    // assigns the single current specification to it.
                    CalculationDefinitionPanelControl.Assign(dpSpecifications.DamProjectCalculationSpecifications);
                    SetSelectedDamCalculationSpecification();
                    CalculationSpecificationsGroupControl.Visible = true;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Removing the handlers from the static events stops the publisher from holding this
            // control after disposal.
            if (disposing)
            {
                DataEventPublisher.OnSelectionChanged -= DataEventPublisher_OnSubSelectionChanged;
                // OnAfterChange is subscribed in both the constructor and InitializeComponent.
                DataEventPublisher.OnAfterChange -= DataEventPublisher_OnAfterChange;
                DataEventPublisher.OnAfterChange -= DataEventPublisher_OnAfterChange;
            }
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a top-docked group that holds the definition panel docked at the top and the
        /// options control docked at the bottom, and registers the group for localization.
        /// </summary>
        private void InitializeComponent()
        {
            this.CalculationSpecificationsGroupControl = new GroupControl();
            this.damProjectCalculationOptionsPropertyControl1 = new DamProjectCalculationOptionsPropertyControl();
            this.CalculationDefinitionPanelControl = new PanelControl();
            this.FailureMechanismLabel = new LabelControl();
            this.FailureMechanismCombobox = new ComboBoxEdit();
            this.CalculationModelComboBox = new ComboBoxEdit();
            this.CalculationModelLabel = new LabelControl();
            ((ISupportInitialize)(this.CalculationSpecificationsGroupControl)).BeginInit();
            this.CalculationSpecificationsGroupControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // CalculationSpecificationsGroupControl
            // 
            this.CalculationSpecificationsGroupControl.Controls.Add(this.damProjectCalculationOptionsPropertyControl1);
            this.CalculationSpecificationsGroupControl.Controls.Add(this.CalculationDefinitionPanelControl);
            this.CalculationSpecificationsGroupControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.CalculationSpecificationsGroupControl.Location = new Point(0, 0);
            this.CalculationSpecificationsGroupControl.Margin = new System.Windows.Forms.Padding(4);
            this.CalculationSpecificationsGroupControl.Size = new Size(328, 800);
            this.CalculationSpecificationsGroupControl.TabIndex = 4;
            this.CalculationSpecificationsGroupControl.Text = "CalculationSpecificationsGroupControl";
            LocalizationSupport.RegisterAndTranslate(typeof(DamProjectCalculationSpecificationPropertyControl), new object[] { this.CalculationSpecificationsGroupControl });
            DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;
            // 
            // damProjectCalculationOptionsPropertyControl1
            // 
            this.damProjectCalculationOptionsPropertyControl1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.damProjectCalculationOptionsPropertyControl1.Location = new Point(2, 128);
            this.damProjectCalculationOptionsPropertyControl1.Name = "damProjectCalculationOptionsPropertyControl1";
            this.damProjectCalculationOptionsPropertyControl1.SelectedObject = null;
            this.damProjectCalculationOptionsPropertyControl1.Size = new Size(324, 668);
            this.damProjectCalculationOptionsPropertyControl1.TabIndex = 14;
            ((ISupportInitialize)(this.CalculationModelComboBox.Properties)).BeginInit();
            ((ISupportInitialize)(this.CalculationDefinitionPanelControl)).BeginInit();
            this.CalculationDefinitionPanelControl.SuspendLayout();
            ((ISupportInitialize)(this.FailureMechanismCombobox.Properties)).BeginInit();
            // 
            // CalculationModelComboBox
            // 
            this.CalculationModelComboBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.CalculationModelComboBox.Location = new Point(233, 43);
            this.CalculationModelComboBox.Margin = new System.Windows.Forms.Padding(4);
            this.CalculationModelComboBox.Name = "TangentLineUpliftVanComboBox";
            this.CalculationModelComboBox.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            this.CalculationModelComboBox.Size = new Size(85, 22);
            this.CalculationModelComboBox.TabIndex = 3;
            // 
            // CalculationModelLabel
            // 
            this.CalculationModelLabel.Location = new Point(6, 46);
            this.CalculationModelLabel.Margin = new System.Windows.Forms.Padding(4);
            this.CalculationModelLabel.Name = "TangentLineUpliftVanLabel";
            this.CalculationModelLabel.Size = new Size(97, 16);
            this.CalculationModelLabel.TabIndex = 2;
            this.CalculationModelLabel.Text = "Calculation model";
            // 
            // CalculationDefinitionPanelControl
            // 
            this.CalculationDefinitionPanelControl.BorderStyle = BorderStyles.NoBorder;
            this.CalculationDefinitionPanelControl.Controls.Add(this.FailureMechanismCombobox);
            this.CalculationDefinitionPanelControl.Controls.Add(this.FailureMechanismLabel);
            this.CalculationDefinitionPanelControl.Controls.Add(this.CalculationModelComboBox);
            this.CalculationDefinitionPanelControl.Controls.Add(this.CalculationModelLabel);
            this.CalculationDefinitionPanelControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.CalculationDefinitionPanelControl.Location = new Point(2, 24);
            this.CalculationDefinitionPanelControl.Name = "SearchMethodPanelControl";
            this.CalculationDefinitionPanelControl.Size = new Size(324, 69);
            this.CalculationDefinitionPanelControl.TabIndex = 1;
            // 
            // FailureMechanismLabel
            // 
            this.FailureMechanismLabel.Location = new Point(6, 14);
            this.FailureMechanismLabel.Margin = new System.Windows.Forms.Padding(4);
            this.FailureMechanismLabel.Name = "SearchMethodLabel";
            this.FailureMechanismLabel.Size = new Size(86, 16);
            this.FailureMechanismLabel.TabIndex = 3;
            this.FailureMechanismLabel.Text = "Failure mechanism";
            // 
            // FailureMechanismCombobox
            // 
            this.FailureMechanismCombobox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.FailureMechanismCombobox.Location = new Point(233, 11);
            this.FailureMechanismCombobox.Margin = new System.Windows.Forms.Padding(4);
            this.FailureMechanismCombobox.Name = "SearchMethodCombobox";
            this.FailureMechanismCombobox.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            this.FailureMechanismCombobox.Size = new Size(85, 22);
            this.FailureMechanismCombobox.TabIndex = 4;
            // 
            // DamProjectCalculationSpecificationPropertyControl
            // 
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.CalculationSpecificationsGroupControl);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "DamProjectCalculationSpecificationPropertyControl";
            this.Size = new Size(328, 800);
            ((ISupportInitialize)(this.CalculationSpecificationsGroupControl)).EndInit();
            this.CalculationSpecificationsGroupControl.ResumeLayout(false);
            ((ISupportInitialize)(this.CalculationModelComboBox.Properties)).EndInit();
            ((ISupportInitialize)(this.CalculationDefinitionPanelControl)).EndInit();
            this.CalculationDefinitionPanelControl.ResumeLayout(false);
            this.CalculationDefinitionPanelControl.PerformLayout();
            ((ISupportInitialize)(this.FailureMechanismCombobox.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Explicit interface member forwarding to the control's Name, which the constructor sets
        /// to "Calculation".
        /// </summary>
        string IPropertyControl.Name { get { return Name; } set { Name = value; } }
    }
}
