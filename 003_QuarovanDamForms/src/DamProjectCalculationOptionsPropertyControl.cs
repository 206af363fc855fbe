/*
 * A WinForms panel that shows and edits stability calculation options: search settings on one
 * inner panel and slip circle settings on another. The constructor binds each label and editor
 * pair to a property of StabilityParameters or SlipCircleDefinition, then subscribes to the static
 * DataEventPublisher.OnAfterChange event. Data arrives either through SelectedObject, set by the
 * hosting property window, or through change events whose sender is a stability parameter set, a
 * calculation specification or a project. Both paths end in Assign calls on the two panels, with
 * the circle panel receiving the SlipCircleDefinition nested in the current StabilityParameters.
 * Dispose removes the event subscription.
 */
namespace Quarovan.Dam.Forms
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    using Quarovan.Dam.Data;

    using Quarovan.Standard.EventPublisher;
    using Quarovan.Standard.Forms;
    using Quarovan.Standard.Forms.DExpress;

    using DevExpress.XtraEditors;
    
    /// <summary>
    /// Implements IPropertyControl so a property window can host it, feeding the object to edit
    /// through SelectedObject.
    /// </summary>
    public class DamProjectCalculationOptionsPropertyControl : UserControl, IPropertyControl
    {
        /// <summary>
        /// The StabilityParameters currently shown. It is replaced both by SelectedObject and by
        /// change events, and it stays null until one of them supplies a value.
        /// </summary>
        private StabilityParameters currentSpecification;
        /// <summary>
        /// Set only when a DamProject change event arrives. It is copied into
        /// SlipCircleDefinition.Specification on every event-driven refresh, so until a project
        /// event is seen it is copied as null.
        /// </summary>
        private DamProjectCalculationSpecification currentCalculationSpecification;

        public DamProjectCalculationOptionsPropertyControl()
        {
            // Must run first, because every binding below uses controls that InitializeComponent
            // creates.
            InitializeComponent();

            #region SearchMethodPanelControl

            // These two bindings target StabilityParameters, matching the object this panel later
            // receives through Assign.
            SearchMethodPanelControl.BindTextAndValue<StabilityParameters>(SearchMethodLabel, SearchMethodCombobox, p => p.SearchMethod);
            SearchMethodPanelControl.BindTextAndValue<StabilityParameters>(IsUpliftVanRunOnlyWhenUpliftOccursLabel, IsUpliftVanRunOnlyWhenUpliftOccursCheckBox, p => p.IsUpliftVanRunOnlyWhenUpliftOccurs);

            #endregion SearchMethodPanelControl

            #region CircleDefinitionPanelControl

            // All bindings on this panel target SlipCircleDefinition, not StabilityParameters,
            // because the panel is assigned currentSpecification.SlipCircleDefinition.
            CircleDefinitionPanelControl.BindTextAndValue<SlipCircleDefinition>(UpliftVanGridCreationLabel, UpliftVanGridCreationComboBox, p => p.UpliftVanGridSizeDetermination);
            CircleDefinitionPanelControl.BindTextAndValue<SlipCircleDefinition>(BishopSearchAreaCreationLabel, BishopSearchAreaCreationComboBox, p => p.BishopSearchAreaDetermination);
            
            // Spin editors use BindTextValueAndUnit, while combo boxes and the check box use
            // BindTextAndValue.
            CircleDefinitionPanelControl.BindTextValueAndUnit<SlipCircleDefinition>(DistanceTangentLinesBishopLabel, DistanceTangentLinesBishopEdit, p => p.BishopTangentLinesDistance);
            CircleDefinitionPanelControl.BindTextAndValue<SlipCircleDefinition>(TangentLineUpliftVanLabel, TangentLineUpliftVanComboBox, p => p.UpliftVanTangentLinesDefinition);
            CircleDefinitionPanelControl.BindTextValueAndUnit<SlipCircleDefinition>(DistanceTangentLinesUVLabel, DistanceTangentLinesUVEdit, p => p.UpliftVanTangentLinesDistance);
            CircleDefinitionPanelControl.BindTextValueAndUnit<SlipCircleDefinition>(LeftGridVerticalPointCountUVLabel, LeftGridVerticalPointCountUVEdit, p => p.UpliftVanLeftGridVerticalPointCount);
            CircleDefinitionPanelControl.BindTextValueAndUnit<SlipCircleDefinition>(LeftGridVerticalPointDistanceUVLabel, LeftGridVerticalPointDistanceUVEdit, p => p.UpliftVanLeftGridVerticalPointDistance);
            CircleDefinitionPanelControl.BindTextValueAndUnit<SlipCircleDefinition>(LeftGridHorizontalPointCountUVLabel, LeftGridHorizontalPointCountUVEdit, p => p.UpliftVanLeftGridHorizontalPointCount);
            CircleDefinitionPanelControl.BindTextValueAndUnit<SlipCircleDefinition>(LeftGridHorizontalPointDistanceUVLabel, LeftGridHorizontalPointDistanceUVEdit, p => p.UpliftVanLeftGridHorizontalPointDistance);
            CircleDefinitionPanelControl.BindTextValueAndUnit<SlipCircleDefinition>(RightGridVerticalPointCountUVLabel, RightGridVerticalPointCountUVEdit, p => p.UpliftVanRightGridVerticalPointCount);
            CircleDefinitionPanelControl.BindTextValueAndUnit<SlipCircleDefinition>(RightGridVerticalPointDistanceUVLabel, RightGridVerticalPointDistanceUVEdit, p => p.UpliftVanRightGridVerticalPointDistance);
            CircleDefinitionPanelControl.BindTextValueAndUnit<SlipCircleDefinition>(RightGridHorizontalPointCountUVLabel, RightGridHorizontalPointCountUVEdit, p => p.UpliftVanRightGridHorizontalPointCount);
            CircleDefinitionPanelControl.BindTextValueAndUnit<SlipCircleDefinition>(RightGridHorizontalPointDistanceUVLabel, RightGridHorizontalPointDistanceUVEdit, p => p.UpliftVanRightGridHorizontalPointDistance);
            CircleDefinitionPanelControl.BindTextValueAndUnit<SlipCircleDefinition>(GridVerticalPointCountBishopLabel, GridVerticalPointCountBishopEdit, p => p.BishopGridVerticalPointCount);
            CircleDefinitionPanelControl.BindTextValueAndUnit<SlipCircleDefinition>(GridVerticalPointDistanceBishopLabel, GridVerticalPointDistanceBishopEdit, p => p.BishopGridVerticalPointDistance);
            CircleDefinitionPanelControl.BindTextValueAndUnit<SlipCircleDefinition>(GridHorizontalPointCountBishopLabel, GridHorizontalPointCountBishopEdit, p => p.BishopGridHorizontalPointCount);
            CircleDefinitionPanelControl.BindTextValueAndUnit<SlipCircleDefinition>(GridHorizontalPointDistanceBishopLabel, GridHorizontalPointDistanceBishopEdit, p => p.BishopGridHorizontalPointDistance);

            #endregion

            // Replaces the designer caption "Stability" before the group control is handed to
            // LocalizationSupport.RegisterAndTranslate.
            StabilityGroupControl.Text = "StabilityOptionsGroupControl";
            LocalizationSupport.RegisterAndTranslate(typeof(DamProjectCalculationOptionsPropertyControl), new object[] { StabilityGroupControl });

            // The event is static, so the publisher holds a reference to this control until
            // Dispose unsubscribes. Every change with a matching sender type refreshes the panels.
            Quarovan.Standard.EventPublisher.DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;
            this.RepairRightAnchoredControls();

            // Sizing runs after the bindings, so each panel fits the controls as they stand at
            // this point.
            SearchMethodPanelControl.AdjustSizeToContents();
            CircleDefinitionPanelControl.AdjustSizeToContents();
        }

        #region IPropertyControl

        /// <summary>
        /// Gets or sets the selected object.
        /// </summary>
        /// <value>The selected object.</value>
        public object SelectedObject
        {
            // Returns whatever was last stored, which may come from a change event rather than
            // from the last set call.
            get
            {
                return this.currentSpecification;
            }

            set
            {
                // Any other value, including null, is ignored and leaves the previous object on
                // screen.
                var specification = value as StabilityParameters;
                if (specification != null)
                {
                    currentSpecification = specification;
                    
                    // Unlike the change-event path, this assigns on the calling thread and does
                    // not touch SlipCircleDefinition.Specification.
                    this.SearchMethodPanelControl.Assign(this.currentSpecification);
                    this.CircleDefinitionPanelControl.Assign(this.currentSpecification.SlipCircleDefinition);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether to show this control on the property window or not
        /// </summary>
        public bool IsVisible
        {
            get
            {
                // Constant, so the host always shows this control.
                return true;
            }
        }

        #endregion IPropertyControl 

        /// <summary>
        /// The sender's type picks the source. A StabilityParameters is used as is, a
        /// DamProjectCalculationSpecification supplies its StabilityParameters, and a DamProject
        /// also replaces currentCalculationSpecification. Other senders are ignored, and the event
        /// arguments are never read.
        /// </summary>
        private void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            var stabilityParameters = sender as StabilityParameters;
            if (stabilityParameters != null)
            {
                this.currentSpecification = stabilityParameters;
                this.SetSelectedDamCalculationSpecification();
            }

            var calculationSpecification = sender as DamProjectCalculationSpecification;
            if (calculationSpecification != null)
            {
                // The specification itself is not stored here, so Specification on the slip circle
                // keeps whichever calculation specification the last project event supplied.
                this.currentSpecification = calculationSpecification.StabilityParameters;
                this.SetSelectedDamCalculationSpecification();
            }

            var project = sender as DamProject;
            if (project != null)
            {
                // Stored before the refresh so that SetSelectedDamCalculationSpecification links
                // the new specification into the slip circle definition.
                this.currentCalculationSpecification = project.DamProjectData.DamProjectCalculationSpecification;
                this.currentSpecification = project.DamProjectData.DamProjectCalculationSpecification.StabilityParameters;
                this.SetSelectedDamCalculationSpecification();
            }
        }

        private void SetSelectedDamCalculationSpecification()
        {
            // Skips everything when no parameters are known yet, or when the sender supplied null
            // StabilityParameters.
            if (this.currentSpecification != null)
            {
                // Links the slip circle definition to the project calculation specification before
                // the panels read it. This requires SlipCircleDefinition to be non-null.
                this.currentSpecification.SlipCircleDefinition.Specification = this.currentCalculationSpecification;

                // Change events may be raised off the UI thread. Invoke runs the Assign on the
                // control's thread and blocks until it finishes, so the field read inside the
                // lambda still sees the current value.
                if (SearchMethodPanelControl.InvokeRequired)
                {
                    Action action = () => this.SearchMethodPanelControl.Assign(this.currentSpecification);
                    SearchMethodPanelControl.Invoke(action);
                }
                else
                {
                    this.SearchMethodPanelControl.Assign(this.currentSpecification);
                }

                // Checked separately from the search panel, although both panels share one parent.
                if (CircleDefinitionPanelControl.InvokeRequired)
                {
                    Action action = () => this.CircleDefinitionPanelControl.Assign(this.currentSpecification.SlipCircleDefinition);
                    CircleDefinitionPanelControl.Invoke(action);
                }
                else
                {
                    this.CircleDefinitionPanelControl.Assign(this.currentSpecification.SlipCircleDefinition);
                }
            }
        }

        /// <summary>
        /// Both accessors reach the same Control.Name: the getter through base and the setter
        /// through this.
        /// </summary>
        string IPropertyControl.Name { get => base.Name; set => this.Name = value; }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Without this, the static publisher keeps the disposed control alive and keeps
                // calling Assign on disposed panels.
                Quarovan.Standard.EventPublisher.DataEventPublisher.OnAfterChange -= DataEventPublisher_OnAfterChange;
            }
            // components is never assigned in this class, so this branch only runs if it is set
            // elsewhere.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// The group control fills the user control. Inside it, the search panel is docked to the
        /// top and the circle panel fills the remaining space. Every editor sits at x 233 and is
        /// anchored top and right, so editors follow the right edge when the width changes, while
        /// labels stay at x 6.
        /// </summary>
        private void InitializeComponent()
        {
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject5 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject6 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject7 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject8 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject9 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject10 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject11 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject12 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject13 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject14 = new DevExpress.Utils.SerializableAppearanceObject();
            this.StabilityGroupControl = new DevExpress.XtraEditors.GroupControl();
            this.CircleDefinitionPanelControl = new DevExpress.XtraEditors.PanelControl();
            this.GridHorizontalPointDistanceBishopEdit = new DevExpress.XtraEditors.SpinEdit();
            this.GridHorizontalPointDistanceBishopLabel = new DevExpress.XtraEditors.LabelControl();
            this.GridHorizontalPointCountBishopEdit = new DevExpress.XtraEditors.SpinEdit();
            this.GridHorizontalPointCountBishopLabel = new DevExpress.XtraEditors.LabelControl();
            this.GridVerticalPointDistanceBishopEdit = new DevExpress.XtraEditors.SpinEdit();
            this.GridVerticalPointDistanceBishopLabel = new DevExpress.XtraEditors.LabelControl();
            this.GridVerticalPointCountBishopEdit = new DevExpress.XtraEditors.SpinEdit();
            this.GridVerticalPointCountBishopLabel = new DevExpress.XtraEditors.LabelControl();
            this.RightGridHorizontalPointDistanceUVEdit = new DevExpress.XtraEditors.SpinEdit();
            this.RightGridHorizontalPointDistanceUVLabel = new DevExpress.XtraEditors.LabelControl();
            this.RightGridHorizontalPointCountUVEdit = new DevExpress.XtraEditors.SpinEdit();
            this.RightGridHorizontalPointCountUVLabel = new DevExpress.XtraEditors.LabelControl();
            this.RightGridVerticalPointDistanceUVEdit = new DevExpress.XtraEditors.SpinEdit();
            this.RightGridVerticalPointDistanceUVLabel = new DevExpress.XtraEditors.LabelControl();
            this.RightGridVerticalPointCountUVEdit = new DevExpress.XtraEditors.SpinEdit();
            this.RightGridVerticalPointCountUVLabel = new DevExpress.XtraEditors.LabelControl();
            this.LeftGridHorizontalPointDistanceUVEdit = new DevExpress.XtraEditors.SpinEdit();
            this.LeftGridHorizontalPointDistanceUVLabel = new DevExpress.XtraEditors.LabelControl();
            this.LeftGridHorizontalPointCountUVEdit = new DevExpress.XtraEditors.SpinEdit();
            this.LeftGridHorizontalPointCountUVLabel = new DevExpress.XtraEditors.LabelControl();
            this.LeftGridVerticalPointDistanceUVEdit = new DevExpress.XtraEditors.SpinEdit();
            this.LeftGridVerticalPointDistanceUVLabel = new DevExpress.XtraEditors.LabelControl();
            this.LeftGridVerticalPointCountUVEdit = new DevExpress.XtraEditors.SpinEdit();
            this.LeftGridVerticalPointCountUVLabel = new DevExpress.XtraEditors.LabelControl();
            this.DistanceTangentLinesBishopEdit = new DevExpress.XtraEditors.SpinEdit();
            this.DistanceTangentLinesBishopLabel = new DevExpress.XtraEditors.LabelControl();
            this.BishopSearchAreaCreationComboBox = new DevExpress.XtraEditors.ComboBoxEdit();
            this.BishopSearchAreaCreationLabel = new DevExpress.XtraEditors.LabelControl();
            this.DistanceTangentLinesUVEdit = new DevExpress.XtraEditors.SpinEdit();
            this.DistanceTangentLinesUVLabel = new DevExpress.XtraEditors.LabelControl();
            this.UpliftVanGridCreationComboBox = new DevExpress.XtraEditors.ComboBoxEdit();
            this.UpliftVanGridCreationLabel = new DevExpress.XtraEditors.LabelControl();
            this.TangentLineUpliftVanComboBox = new DevExpress.XtraEditors.ComboBoxEdit();
            this.TangentLineUpliftVanLabel = new DevExpress.XtraEditors.LabelControl();
            this.SearchMethodPanelControl = new DevExpress.XtraEditors.PanelControl();
            this.SearchMethodLabel = new DevExpress.XtraEditors.LabelControl();
            this.SearchMethodCombobox = new DevExpress.XtraEditors.ComboBoxEdit();
            this.IsUpliftVanRunOnlyWhenUpliftOccursLabel = new DevExpress.XtraEditors.LabelControl();
            this.IsUpliftVanRunOnlyWhenUpliftOccursCheckBox = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.StabilityGroupControl)).BeginInit();
            this.StabilityGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CircleDefinitionPanelControl)).BeginInit();
            this.CircleDefinitionPanelControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GridHorizontalPointDistanceBishopEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GridHorizontalPointCountBishopEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GridVerticalPointDistanceBishopEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GridVerticalPointCountBishopEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightGridHorizontalPointDistanceUVEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightGridHorizontalPointCountUVEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightGridVerticalPointDistanceUVEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightGridVerticalPointCountUVEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftGridHorizontalPointDistanceUVEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftGridHorizontalPointCountUVEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftGridVerticalPointDistanceUVEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftGridVerticalPointCountUVEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DistanceTangentLinesBishopEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BishopSearchAreaCreationComboBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DistanceTangentLinesUVEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UpliftVanGridCreationComboBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TangentLineUpliftVanComboBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SearchMethodPanelControl)).BeginInit();
            this.SearchMethodPanelControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SearchMethodCombobox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.IsUpliftVanRunOnlyWhenUpliftOccursCheckBox.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // StabilityGroupControl
            // 
            this.StabilityGroupControl.Controls.Add(this.CircleDefinitionPanelControl);
            this.StabilityGroupControl.Controls.Add(this.SearchMethodPanelControl);
            this.StabilityGroupControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.StabilityGroupControl.Location = new System.Drawing.Point(0, 0);
            this.StabilityGroupControl.Margin = new System.Windows.Forms.Padding(4);
            this.StabilityGroupControl.Name = "StabilityGroupControl";
            this.StabilityGroupControl.Size = new System.Drawing.Size(328, 632);
            this.StabilityGroupControl.TabIndex = 1;
            this.StabilityGroupControl.Text = "Stability";
            // 
            // CircleDefinitionPanelControl
            // 
            this.CircleDefinitionPanelControl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.CircleDefinitionPanelControl.Controls.Add(this.GridHorizontalPointDistanceBishopEdit);
            this.CircleDefinitionPanelControl.Controls.Add(this.GridHorizontalPointDistanceBishopLabel);
            this.CircleDefinitionPanelControl.Controls.Add(this.GridHorizontalPointCountBishopEdit);
            this.CircleDefinitionPanelControl.Controls.Add(this.GridHorizontalPointCountBishopLabel);
            this.CircleDefinitionPanelControl.Controls.Add(this.GridVerticalPointDistanceBishopEdit);
            this.CircleDefinitionPanelControl.Controls.Add(this.GridVerticalPointDistanceBishopLabel);
            this.CircleDefinitionPanelControl.Controls.Add(this.GridVerticalPointCountBishopEdit);
            this.CircleDefinitionPanelControl.Controls.Add(this.GridVerticalPointCountBishopLabel);
            this.CircleDefinitionPanelControl.Controls.Add(this.RightGridHorizontalPointDistanceUVEdit);
            this.CircleDefinitionPanelControl.Controls.Add(this.RightGridHorizontalPointDistanceUVLabel);
            this.CircleDefinitionPanelControl.Controls.Add(this.RightGridHorizontalPointCountUVEdit);
            this.CircleDefinitionPanelControl.Controls.Add(this.RightGridHorizontalPointCountUVLabel);
            this.CircleDefinitionPanelControl.Controls.Add(this.RightGridVerticalPointDistanceUVEdit);
            this.CircleDefinitionPanelControl.Controls.Add(this.RightGridVerticalPointDistanceUVLabel);
            this.CircleDefinitionPanelControl.Controls.Add(this.RightGridVerticalPointCountUVEdit);
            this.CircleDefinitionPanelControl.Controls.Add(this.RightGridVerticalPointCountUVLabel);
            this.CircleDefinitionPanelControl.Controls.Add(this.LeftGridHorizontalPointDistanceUVEdit);
            this.CircleDefinitionPanelControl.Controls.Add(this.LeftGridHorizontalPointDistanceUVLabel);
            this.CircleDefinitionPanelControl.Controls.Add(this.LeftGridHorizontalPointCountUVEdit);
            this.CircleDefinitionPanelControl.Controls.Add(this.LeftGridHorizontalPointCountUVLabel);
            this.CircleDefinitionPanelControl.Controls.Add(this.LeftGridVerticalPointDistanceUVEdit);
            this.CircleDefinitionPanelControl.Controls.Add(this.LeftGridVerticalPointDistanceUVLabel);
            this.CircleDefinitionPanelControl.Controls.Add(this.LeftGridVerticalPointCountUVEdit);
            this.CircleDefinitionPanelControl.Controls.Add(this.LeftGridVerticalPointCountUVLabel);
            this.CircleDefinitionPanelControl.Controls.Add(this.DistanceTangentLinesBishopEdit);
            this.CircleDefinitionPanelControl.Controls.Add(this.DistanceTangentLinesBishopLabel);
            this.CircleDefinitionPanelControl.Controls.Add(this.BishopSearchAreaCreationComboBox);
            this.CircleDefinitionPanelControl.Controls.Add(this.BishopSearchAreaCreationLabel);
            this.CircleDefinitionPanelControl.Controls.Add(this.DistanceTangentLinesUVEdit);
            this.CircleDefinitionPanelControl.Controls.Add(this.DistanceTangentLinesUVLabel);
            this.CircleDefinitionPanelControl.Controls.Add(this.UpliftVanGridCreationComboBox);
            this.CircleDefinitionPanelControl.Controls.Add(this.UpliftVanGridCreationLabel);
            this.CircleDefinitionPanelControl.Controls.Add(this.TangentLineUpliftVanComboBox);
            this.CircleDefinitionPanelControl.Controls.Add(this.TangentLineUpliftVanLabel);
            this.CircleDefinitionPanelControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CircleDefinitionPanelControl.Location = new System.Drawing.Point(2, 63);
            this.CircleDefinitionPanelControl.Name = "CircleDefinitionPanelControl";
            this.CircleDefinitionPanelControl.Size = new System.Drawing.Size(324, 567);
            this.CircleDefinitionPanelControl.TabIndex = 2;
            // 
            // GridHorizontalPointDistanceBishopEdit
            // 
            this.GridHorizontalPointDistanceBishopEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.GridHorizontalPointDistanceBishopEdit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.GridHorizontalPointDistanceBishopEdit.Location = new System.Drawing.Point(233, 531);
            this.GridHorizontalPointDistanceBishopEdit.Margin = new System.Windows.Forms.Padding(4);
            this.GridHorizontalPointDistanceBishopEdit.Name = "GridHorizontalPointDistanceBishopEdit";
            this.GridHorizontalPointDistanceBishopEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Close, "", -1, true, false, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, "", null, null, false)});
            this.GridHorizontalPointDistanceBishopEdit.Size = new System.Drawing.Size(85, 22);
            this.GridHorizontalPointDistanceBishopEdit.TabIndex = 35;
            // 
            // GridHorizontalPointDistanceBishopLabel
            // 
            this.GridHorizontalPointDistanceBishopLabel.Location = new System.Drawing.Point(6, 534);
            this.GridHorizontalPointDistanceBishopLabel.Margin = new System.Windows.Forms.Padding(4);
            this.GridHorizontalPointDistanceBishopLabel.Name = "GridHorizontalPointDistanceBishopLabel";
            this.GridHorizontalPointDistanceBishopLabel.Size = new System.Drawing.Size(193, 16);
            this.GridHorizontalPointDistanceBishopLabel.TabIndex = 34;
            this.GridHorizontalPointDistanceBishopLabel.Text = "GridHorizontalPointDistanceBishop";
            // 
            // GridHorizontalPointCountBishopEdit
            // 
            this.GridHorizontalPointCountBishopEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.GridHorizontalPointCountBishopEdit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.GridHorizontalPointCountBishopEdit.Location = new System.Drawing.Point(233, 498);
            this.GridHorizontalPointCountBishopEdit.Margin = new System.Windows.Forms.Padding(4);
            this.GridHorizontalPointCountBishopEdit.Name = "GridHorizontalPointCountBishopEdit";
            this.GridHorizontalPointCountBishopEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Close, "", -1, true, false, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject2, "", null, null, false)});
            this.GridHorizontalPointCountBishopEdit.Size = new System.Drawing.Size(85, 22);
            this.GridHorizontalPointCountBishopEdit.TabIndex = 33;
            // 
            // GridHorizontalPointCountBishopLabel
            // 
            this.GridHorizontalPointCountBishopLabel.Location = new System.Drawing.Point(6, 501);
            this.GridHorizontalPointCountBishopLabel.Margin = new System.Windows.Forms.Padding(4);
            this.GridHorizontalPointCountBishopLabel.Name = "GridHorizontalPointCountBishopLabel";
            this.GridHorizontalPointCountBishopLabel.Size = new System.Drawing.Size(178, 16);
            this.GridHorizontalPointCountBishopLabel.TabIndex = 32;
            this.GridHorizontalPointCountBishopLabel.Text = "GridHorizontalPointCountBishop";
            // 
            // GridVerticalPointDistanceBishopEdit
            // 
            this.GridVerticalPointDistanceBishopEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.GridVerticalPointDistanceBishopEdit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.GridVerticalPointDistanceBishopEdit.Location = new System.Drawing.Point(233, 465);
            this.GridVerticalPointDistanceBishopEdit.Margin = new System.Windows.Forms.Padding(4);
            this.GridVerticalPointDistanceBishopEdit.Name = "GridVerticalPointDistanceBishopEdit";
            this.GridVerticalPointDistanceBishopEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Close, "", -1, true, false, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject3, "", null, null, false)});
            this.GridVerticalPointDistanceBishopEdit.Size = new System.Drawing.Size(85, 22);
            this.GridVerticalPointDistanceBishopEdit.TabIndex = 31;
            // 
            // GridVerticalPointDistanceBishopLabel
            // 
            this.GridVerticalPointDistanceBishopLabel.Location = new System.Drawing.Point(6, 468);
            this.GridVerticalPointDistanceBishopLabel.Margin = new System.Windows.Forms.Padding(4);
            this.GridVerticalPointDistanceBishopLabel.Name = "GridVerticalPointDistanceBishopLabel";
            this.GridVerticalPointDistanceBishopLabel.Size = new System.Drawing.Size(179, 16);
            this.GridVerticalPointDistanceBishopLabel.TabIndex = 30;
            this.GridVerticalPointDistanceBishopLabel.Text = "GridVerticalPointDistanceBishop";
            // 
            // GridVerticalPointCountBishopEdit
            // 
            this.GridVerticalPointCountBishopEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.GridVerticalPointCountBishopEdit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.GridVerticalPointCountBishopEdit.Location = new System.Drawing.Point(233, 432);
            this.GridVerticalPointCountBishopEdit.Margin = new System.Windows.Forms.Padding(4);
            this.GridVerticalPointCountBishopEdit.Name = "GridVerticalPointCountBishopEdit";
            this.GridVerticalPointCountBishopEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Close, "", -1, true, false, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject4, "", null, null, false)});
            this.GridVerticalPointCountBishopEdit.Size = new System.Drawing.Size(85, 22);
            this.GridVerticalPointCountBishopEdit.TabIndex = 29;
            // 
            // GridVerticalPointCountBishopLabel
            // 
            this.GridVerticalPointCountBishopLabel.Location = new System.Drawing.Point(6, 435);
            this.GridVerticalPointCountBishopLabel.Margin = new System.Windows.Forms.Padding(4);
            this.GridVerticalPointCountBishopLabel.Name = "GridVerticalPointCountBishopLabel";
            this.GridVerticalPointCountBishopLabel.Size = new System.Drawing.Size(164, 16);
            this.GridVerticalPointCountBishopLabel.TabIndex = 28;
            this.GridVerticalPointCountBishopLabel.Text = "GridVerticalPointCountBishop";
            // 
            // DistanceTangentLinesBishopEdit
            // 
            this.DistanceTangentLinesBishopEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.DistanceTangentLinesBishopEdit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.DistanceTangentLinesBishopEdit.Location = new System.Drawing.Point(233, 399);
            this.DistanceTangentLinesBishopEdit.Margin = new System.Windows.Forms.Padding(4);
            this.DistanceTangentLinesBishopEdit.Name = "DistanceTangentLinesBishopEdit";
            this.DistanceTangentLinesBishopEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Close, "", -1, true, false, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject13, "", null, null, false)});
            this.DistanceTangentLinesBishopEdit.Size = new System.Drawing.Size(85, 22);
            this.DistanceTangentLinesBishopEdit.TabIndex = 27;
            // 
            // DistanceTangentLinesBishopLabel
            // 
            this.DistanceTangentLinesBishopLabel.Location = new System.Drawing.Point(6, 402);
            this.DistanceTangentLinesBishopLabel.Margin = new System.Windows.Forms.Padding(4);
            this.DistanceTangentLinesBishopLabel.Name = "DistanceTangentLinesBishopLabel";
            this.DistanceTangentLinesBishopLabel.Size = new System.Drawing.Size(140, 16);
            this.DistanceTangentLinesBishopLabel.TabIndex = 26;
            this.DistanceTangentLinesBishopLabel.Text = "DistanceTangentLinesUV";
            // 
            // BishopSearchAreaCreationComboBox
            // 
            this.BishopSearchAreaCreationComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BishopSearchAreaCreationComboBox.Location = new System.Drawing.Point(233, 366);
            this.BishopSearchAreaCreationComboBox.Margin = new System.Windows.Forms.Padding(4);
            this.BishopSearchAreaCreationComboBox.Name = "BishopSearchAreaCreationComboBox";
            this.BishopSearchAreaCreationComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.BishopSearchAreaCreationComboBox.Size = new System.Drawing.Size(85, 22);
            this.BishopSearchAreaCreationComboBox.TabIndex = 25;
            // 
            // BishopSearchAreaCreationLabel
            // 
            this.BishopSearchAreaCreationLabel.Location = new System.Drawing.Point(6, 369);
            this.BishopSearchAreaCreationLabel.Margin = new System.Windows.Forms.Padding(4);
            this.BishopSearchAreaCreationLabel.Name = "BishopSearchAreaCreationLabel";
            this.BishopSearchAreaCreationLabel.Size = new System.Drawing.Size(97, 16);
            this.BishopSearchAreaCreationLabel.TabIndex = 24;
            this.BishopSearchAreaCreationLabel.Text = "Tangent lines UV";
            // 
            // RightGridHorizontalPointDistanceUVEdit
            // 
            this.RightGridHorizontalPointDistanceUVEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.RightGridHorizontalPointDistanceUVEdit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.RightGridHorizontalPointDistanceUVEdit.Location = new System.Drawing.Point(233, 333);
            this.RightGridHorizontalPointDistanceUVEdit.Margin = new System.Windows.Forms.Padding(4);
            this.RightGridHorizontalPointDistanceUVEdit.Name = "RightGridHorizontalPointDistanceUVEdit";
            this.RightGridHorizontalPointDistanceUVEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Close, "", -1, true, false, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject5, "", null, null, false)});
            this.RightGridHorizontalPointDistanceUVEdit.Size = new System.Drawing.Size(85, 22);
            this.RightGridHorizontalPointDistanceUVEdit.TabIndex = 23;
            // 
            // RightGridHorizontalPointDistanceUVLabel
            // 
            this.RightGridHorizontalPointDistanceUVLabel.Location = new System.Drawing.Point(6, 336);
            this.RightGridHorizontalPointDistanceUVLabel.Margin = new System.Windows.Forms.Padding(4);
            this.RightGridHorizontalPointDistanceUVLabel.Name = "RightGridHorizontalPointDistanceUVLabel";
            this.RightGridHorizontalPointDistanceUVLabel.Size = new System.Drawing.Size(201, 16);
            this.RightGridHorizontalPointDistanceUVLabel.TabIndex = 22;
            this.RightGridHorizontalPointDistanceUVLabel.Text = "RightGridHorizontalPointDistanceUV";
            // 
            // RightGridHorizontalPointCountUVEdit
            // 
            this.RightGridHorizontalPointCountUVEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.RightGridHorizontalPointCountUVEdit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.RightGridHorizontalPointCountUVEdit.Location = new System.Drawing.Point(233, 300);
            this.RightGridHorizontalPointCountUVEdit.Margin = new System.Windows.Forms.Padding(4);
            this.RightGridHorizontalPointCountUVEdit.Name = "RightGridHorizontalPointCountUVEdit";
            this.RightGridHorizontalPointCountUVEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Close, "", -1, true, false, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject6, "", null, null, false)});
            this.RightGridHorizontalPointCountUVEdit.Size = new System.Drawing.Size(85, 22);
            this.RightGridHorizontalPointCountUVEdit.TabIndex = 21;
            // 
            // RightGridHorizontalPointCountUVLabel
            // 
            this.RightGridHorizontalPointCountUVLabel.Location = new System.Drawing.Point(6, 303);
            this.RightGridHorizontalPointCountUVLabel.Margin = new System.Windows.Forms.Padding(4);
            this.RightGridHorizontalPointCountUVLabel.Name = "RightGridHorizontalPointCountUVLabel";
            this.RightGridHorizontalPointCountUVLabel.Size = new System.Drawing.Size(186, 16);
            this.RightGridHorizontalPointCountUVLabel.TabIndex = 20;
            this.RightGridHorizontalPointCountUVLabel.Text = "RightGridHorizontalPointCountUV";
            // 
            // RightGridVerticalPointDistanceUVEdit
            // 
            this.RightGridVerticalPointDistanceUVEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.RightGridVerticalPointDistanceUVEdit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.RightGridVerticalPointDistanceUVEdit.Location = new System.Drawing.Point(233, 267);
            this.RightGridVerticalPointDistanceUVEdit.Margin = new System.Windows.Forms.Padding(4);
            this.RightGridVerticalPointDistanceUVEdit.Name = "RightGridVerticalPointDistanceUVEdit";
            this.RightGridVerticalPointDistanceUVEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Close, "", -1, true, false, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject7, "", null, null, false)});
            this.RightGridVerticalPointDistanceUVEdit.Size = new System.Drawing.Size(85, 22);
            this.RightGridVerticalPointDistanceUVEdit.TabIndex = 19;
            // 
            // RightGridVerticalPointDistanceUVLabel
            // 
            this.RightGridVerticalPointDistanceUVLabel.Location = new System.Drawing.Point(6, 270);
            this.RightGridVerticalPointDistanceUVLabel.Margin = new System.Windows.Forms.Padding(4);
            this.RightGridVerticalPointDistanceUVLabel.Name = "RightGridVerticalPointDistanceUVLabel";
            this.RightGridVerticalPointDistanceUVLabel.Size = new System.Drawing.Size(187, 16);
            this.RightGridVerticalPointDistanceUVLabel.TabIndex = 18;
            this.RightGridVerticalPointDistanceUVLabel.Text = "RightGridVerticalPointDistanceUV";
            // 
            // RightGridVerticalPointCountUVEdit
            // 
            this.RightGridVerticalPointCountUVEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.RightGridVerticalPointCountUVEdit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.RightGridVerticalPointCountUVEdit.Location = new System.Drawing.Point(233, 234);
            this.RightGridVerticalPointCountUVEdit.Margin = new System.Windows.Forms.Padding(4);
            this.RightGridVerticalPointCountUVEdit.Name = "RightGridVerticalPointCountUVEdit";
            this.RightGridVerticalPointCountUVEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Close, "", -1, true, false, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject8, "", null, null, false)});
            this.RightGridVerticalPointCountUVEdit.Size = new System.Drawing.Size(85, 22);
            this.RightGridVerticalPointCountUVEdit.TabIndex = 17;
            // 
            // RightGridVerticalPointCountUVLabel
            // 
            this.RightGridVerticalPointCountUVLabel.Location = new System.Drawing.Point(6, 237);
            this.RightGridVerticalPointCountUVLabel.Margin = new System.Windows.Forms.Padding(4);
            this.RightGridVerticalPointCountUVLabel.Name = "RightGridVerticalPointCountUVLabel";
            this.RightGridVerticalPointCountUVLabel.Size = new System.Drawing.Size(172, 16);
            this.RightGridVerticalPointCountUVLabel.TabIndex = 16;
            this.RightGridVerticalPointCountUVLabel.Text = "RightGridVerticalPointCountUV";
            // 
            // LeftGridHorizontalPointDistanceUVEdit
            // 
            this.LeftGridHorizontalPointDistanceUVEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LeftGridHorizontalPointDistanceUVEdit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.LeftGridHorizontalPointDistanceUVEdit.Location = new System.Drawing.Point(233, 201);
            this.LeftGridHorizontalPointDistanceUVEdit.Margin = new System.Windows.Forms.Padding(4);
            this.LeftGridHorizontalPointDistanceUVEdit.Name = "LeftGridHorizontalPointDistanceUVEdit";
            this.LeftGridHorizontalPointDistanceUVEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Close, "", -1, true, false, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject9, "", null, null, false)});
            this.LeftGridHorizontalPointDistanceUVEdit.Size = new System.Drawing.Size(85, 22);
            this.LeftGridHorizontalPointDistanceUVEdit.TabIndex = 15;
            // 
            // LeftGridHorizontalPointDistanceUVLabel
            // 
            this.LeftGridHorizontalPointDistanceUVLabel.Location = new System.Drawing.Point(6, 204);
            this.LeftGridHorizontalPointDistanceUVLabel.Margin = new System.Windows.Forms.Padding(4);
            this.LeftGridHorizontalPointDistanceUVLabel.Name = "LeftGridHorizontalPointDistanceUVLabel";
            this.LeftGridHorizontalPointDistanceUVLabel.Size = new System.Drawing.Size(193, 16);
            this.LeftGridHorizontalPointDistanceUVLabel.TabIndex = 14;
            this.LeftGridHorizontalPointDistanceUVLabel.Text = "LeftGridHorizontalPointDistanceUV";
            // 
            // LeftGridHorizontalPointCountUVEdit
            // 
            this.LeftGridHorizontalPointCountUVEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LeftGridHorizontalPointCountUVEdit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.LeftGridHorizontalPointCountUVEdit.Location = new System.Drawing.Point(233, 168);
            this.LeftGridHorizontalPointCountUVEdit.Margin = new System.Windows.Forms.Padding(4);
            this.LeftGridHorizontalPointCountUVEdit.Name = "LeftGridHorizontalPointCountUVEdit";
            this.LeftGridHorizontalPointCountUVEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Close, "", -1, true, false, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject10, "", null, null, false)});
            this.LeftGridHorizontalPointCountUVEdit.Size = new System.Drawing.Size(85, 22);
            this.LeftGridHorizontalPointCountUVEdit.TabIndex = 13;
            // 
            // LeftGridHorizontalPointCountUVLabel
            // 
            this.LeftGridHorizontalPointCountUVLabel.Location = new System.Drawing.Point(6, 171);
            this.LeftGridHorizontalPointCountUVLabel.Margin = new System.Windows.Forms.Padding(4);
            this.LeftGridHorizontalPointCountUVLabel.Name = "LeftGridHorizontalPointCountUVLabel";
            this.LeftGridHorizontalPointCountUVLabel.Size = new System.Drawing.Size(178, 16);
            this.LeftGridHorizontalPointCountUVLabel.TabIndex = 12;
            this.LeftGridHorizontalPointCountUVLabel.Text = "LeftGridHorizontalPointCountUV";
            // 
            // LeftGridVerticalPointDistanceUVEdit
            // 
            this.LeftGridVerticalPointDistanceUVEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LeftGridVerticalPointDistanceUVEdit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.LeftGridVerticalPointDistanceUVEdit.Location = new System.Drawing.Point(233, 135);
            this.LeftGridVerticalPointDistanceUVEdit.Margin = new System.Windows.Forms.Padding(4);
            this.LeftGridVerticalPointDistanceUVEdit.Name = "LeftGridVerticalPointDistanceUVEdit";
            this.LeftGridVerticalPointDistanceUVEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Close, "", -1, true, false, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject11, "", null, null, false)});
            this.LeftGridVerticalPointDistanceUVEdit.Size = new System.Drawing.Size(85, 22);
            this.LeftGridVerticalPointDistanceUVEdit.TabIndex = 11;
            // 
            // LeftGridVerticalPointDistanceUVLabel
            // 
            this.LeftGridVerticalPointDistanceUVLabel.Location = new System.Drawing.Point(6, 138);
            this.LeftGridVerticalPointDistanceUVLabel.Margin = new System.Windows.Forms.Padding(4);
            this.LeftGridVerticalPointDistanceUVLabel.Name = "LeftGridVerticalPointDistanceUVLabel";
            this.LeftGridVerticalPointDistanceUVLabel.Size = new System.Drawing.Size(156, 16);
            this.LeftGridVerticalPointDistanceUVLabel.TabIndex = 10;
            this.LeftGridVerticalPointDistanceUVLabel.Text = "LeftVerticalPointDistanceUV";
            // 
            // LeftGridVerticalPointCountUVEdit
            // 
            this.LeftGridVerticalPointCountUVEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LeftGridVerticalPointCountUVEdit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.LeftGridVerticalPointCountUVEdit.Location = new System.Drawing.Point(233, 102);
            this.LeftGridVerticalPointCountUVEdit.Margin = new System.Windows.Forms.Padding(4);
            this.LeftGridVerticalPointCountUVEdit.Name = "LeftGridVerticalPointCountUVEdit";
            this.LeftGridVerticalPointCountUVEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Close, "", -1, true, false, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject12, "", null, null, false)});
            this.LeftGridVerticalPointCountUVEdit.Size = new System.Drawing.Size(85, 22);
            this.LeftGridVerticalPointCountUVEdit.TabIndex = 9;
            // 
            // LeftGridVerticalPointCountUVLabel
            // 
            this.LeftGridVerticalPointCountUVLabel.Location = new System.Drawing.Point(6, 105);
            this.LeftGridVerticalPointCountUVLabel.Margin = new System.Windows.Forms.Padding(4);
            this.LeftGridVerticalPointCountUVLabel.Name = "LeftGridVerticalPointCountUVLabel";
            this.LeftGridVerticalPointCountUVLabel.Size = new System.Drawing.Size(164, 16);
            this.LeftGridVerticalPointCountUVLabel.TabIndex = 8;
            this.LeftGridVerticalPointCountUVLabel.Text = "LeftGridVerticalPointCountUV";
            // 
            // UpliftVanGridCreationComboBox
            // 
            this.UpliftVanGridCreationComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.UpliftVanGridCreationComboBox.Location = new System.Drawing.Point(233, 69);
            this.UpliftVanGridCreationComboBox.Margin = new System.Windows.Forms.Padding(4);
            this.UpliftVanGridCreationComboBox.Name = "UpliftVanGridCreationComboBox";
            this.UpliftVanGridCreationComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.UpliftVanGridCreationComboBox.Size = new System.Drawing.Size(85, 22);
            this.UpliftVanGridCreationComboBox.TabIndex = 7;
            // 
            // UpliftVanGridCreationLabel
            // 
            this.UpliftVanGridCreationLabel.Location = new System.Drawing.Point(6, 72);
            this.UpliftVanGridCreationLabel.Margin = new System.Windows.Forms.Padding(4);
            this.UpliftVanGridCreationLabel.Name = "UpliftVanGridCreationLabel";
            this.UpliftVanGridCreationLabel.Size = new System.Drawing.Size(73, 16);
            this.UpliftVanGridCreationLabel.TabIndex = 6;
            this.UpliftVanGridCreationLabel.Text = "Grid creation";
            // 
            // DistanceTangentLinesUVEdit
            // 
            this.DistanceTangentLinesUVEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.DistanceTangentLinesUVEdit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.DistanceTangentLinesUVEdit.Location = new System.Drawing.Point(233, 36);
            this.DistanceTangentLinesUVEdit.Margin = new System.Windows.Forms.Padding(4);
            this.DistanceTangentLinesUVEdit.Name = "DistanceTangentLinesUVEdit";
            this.DistanceTangentLinesUVEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Close, "", -1, true, false, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject14, "", null, null, false)});
            this.DistanceTangentLinesUVEdit.Size = new System.Drawing.Size(85, 22);
            this.DistanceTangentLinesUVEdit.TabIndex = 5;
            // 
            // DistanceTangentLinesUVLabel
            // 
            this.DistanceTangentLinesUVLabel.Location = new System.Drawing.Point(6, 39);
            this.DistanceTangentLinesUVLabel.Margin = new System.Windows.Forms.Padding(4);
            this.DistanceTangentLinesUVLabel.Name = "DistanceTangentLinesUVLabel";
            this.DistanceTangentLinesUVLabel.Size = new System.Drawing.Size(140, 16);
            this.DistanceTangentLinesUVLabel.TabIndex = 4;
            this.DistanceTangentLinesUVLabel.Text = "DistanceTangentLinesUV";
            // 
            // TangentLineUpliftVanComboBox
            // 
            this.TangentLineUpliftVanComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TangentLineUpliftVanComboBox.Location = new System.Drawing.Point(233, 3);
            this.TangentLineUpliftVanComboBox.Margin = new System.Windows.Forms.Padding(4);
            this.TangentLineUpliftVanComboBox.Name = "TangentLineUpliftVanComboBox";
            this.TangentLineUpliftVanComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.TangentLineUpliftVanComboBox.Size = new System.Drawing.Size(85, 22);
            this.TangentLineUpliftVanComboBox.TabIndex = 3;
            // 
            // TangentLineUpliftVanLabel
            // 
            this.TangentLineUpliftVanLabel.Location = new System.Drawing.Point(6, 6);
            this.TangentLineUpliftVanLabel.Margin = new System.Windows.Forms.Padding(4);
            this.TangentLineUpliftVanLabel.Name = "TangentLineUpliftVanLabel";
            this.TangentLineUpliftVanLabel.Size = new System.Drawing.Size(97, 16);
            this.TangentLineUpliftVanLabel.TabIndex = 2;
            this.TangentLineUpliftVanLabel.Text = "Tangent lines UV";
            // 
            // SearchMethodPanelControl
            // 
            this.SearchMethodPanelControl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.SearchMethodPanelControl.Controls.Add(this.SearchMethodCombobox);
            this.SearchMethodPanelControl.Controls.Add(this.SearchMethodLabel);
            this.SearchMethodPanelControl.Controls.Add(this.IsUpliftVanRunOnlyWhenUpliftOccursCheckBox);
            this.SearchMethodPanelControl.Controls.Add(this.IsUpliftVanRunOnlyWhenUpliftOccursLabel);
            this.SearchMethodPanelControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.SearchMethodPanelControl.Location = new System.Drawing.Point(2, 24);
            this.SearchMethodPanelControl.Name = "SearchMethodPanelControl";
            this.SearchMethodPanelControl.Size = new System.Drawing.Size(324, 39);
            this.SearchMethodPanelControl.TabIndex = 1;
            // 
            // SearchMethodLabel
            // 
            this.SearchMethodLabel.Location = new System.Drawing.Point(6, 44);
            this.SearchMethodLabel.Margin = new System.Windows.Forms.Padding(4);
            this.SearchMethodLabel.Name = "SearchMethodLabel";
            this.SearchMethodLabel.Size = new System.Drawing.Size(86, 16);
            this.SearchMethodLabel.TabIndex = 3;
            this.SearchMethodLabel.Text = "SearchMethod";
            // 
            // SearchMethodCombobox
            // 
            this.SearchMethodCombobox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.SearchMethodCombobox.Location = new System.Drawing.Point(233, 41);
            this.SearchMethodCombobox.Margin = new System.Windows.Forms.Padding(4);
            this.SearchMethodCombobox.Name = "SearchMethodCombobox";
            this.SearchMethodCombobox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.SearchMethodCombobox.Size = new System.Drawing.Size(85, 22);
            this.SearchMethodCombobox.TabIndex = 4;
            // 
            // IsUpliftVanRunOnlyWhenUpliftOccursLabel
            // 
            this.IsUpliftVanRunOnlyWhenUpliftOccursLabel.Location = new System.Drawing.Point(6, 11);
            this.IsUpliftVanRunOnlyWhenUpliftOccursLabel.Margin = new System.Windows.Forms.Padding(4);
            this.IsUpliftVanRunOnlyWhenUpliftOccursLabel.Name = "IsUpliftVanRunOnlyWhenUpliftOccursLabel";
            this.IsUpliftVanRunOnlyWhenUpliftOccursLabel.Size = new System.Drawing.Size(146, 13);
            this.IsUpliftVanRunOnlyWhenUpliftOccursLabel.TabIndex = 1;
            this.IsUpliftVanRunOnlyWhenUpliftOccursLabel.Text = "IsUpliftVanRunOnlyWhenUpliftOccurs";
            // 
            // IsUpliftVanRunOnlyWhenUpliftOccursCheckBox
            // 
            this.IsUpliftVanRunOnlyWhenUpliftOccursCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.IsUpliftVanRunOnlyWhenUpliftOccursCheckBox.Location = new System.Drawing.Point(233, 8);
            this.IsUpliftVanRunOnlyWhenUpliftOccursCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.IsUpliftVanRunOnlyWhenUpliftOccursCheckBox.Name = "IsUpliftVanRunOnlyWhenUpliftOccursCheckBox";
            this.IsUpliftVanRunOnlyWhenUpliftOccursCheckBox.Properties.Caption = "";
            this.IsUpliftVanRunOnlyWhenUpliftOccursCheckBox.Size = new System.Drawing.Size(74, 20);
            this.IsUpliftVanRunOnlyWhenUpliftOccursCheckBox.TabIndex = 2;
            // 
            // DamProjectCalculationOptionsPropertyControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.StabilityGroupControl);
            this.Name = "DamProjectCalculationOptionsPropertyControl";
            this.Size = new System.Drawing.Size(328, 625);
            ((System.ComponentModel.ISupportInitialize)(this.StabilityGroupControl)).EndInit();
            this.StabilityGroupControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.CircleDefinitionPanelControl)).EndInit();
            this.CircleDefinitionPanelControl.ResumeLayout(false);
            this.CircleDefinitionPanelControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GridHorizontalPointDistanceBishopEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GridHorizontalPointCountBishopEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GridVerticalPointDistanceBishopEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GridVerticalPointCountBishopEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightGridHorizontalPointDistanceUVEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightGridHorizontalPointCountUVEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightGridVerticalPointDistanceUVEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightGridVerticalPointCountUVEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftGridHorizontalPointDistanceUVEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftGridHorizontalPointCountUVEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftGridVerticalPointDistanceUVEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftGridVerticalPointCountUVEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DistanceTangentLinesBishopEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BishopSearchAreaCreationComboBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DistanceTangentLinesUVEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UpliftVanGridCreationComboBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TangentLineUpliftVanComboBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SearchMethodPanelControl)).EndInit();
            this.SearchMethodPanelControl.ResumeLayout(false);
            this.SearchMethodPanelControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SearchMethodCombobox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.IsUpliftVanRunOnlyWhenUpliftOccursCheckBox.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Left null here; Dispose checks for that before disposing it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.GroupControl StabilityGroupControl;
        /// <summary>
        /// Receives StabilityParameters through Assign and holds the search method combo and the
        /// uplift check box.
        /// </summary>
        private DevExpress.XtraEditors.PanelControl SearchMethodPanelControl;
        private DevExpress.XtraEditors.LabelControl SearchMethodLabel;
        private DevExpress.XtraEditors.ComboBoxEdit SearchMethodCombobox;
        private DevExpress.XtraEditors.LabelControl IsUpliftVanRunOnlyWhenUpliftOccursLabel;
        private DevExpress.XtraEditors.CheckEdit IsUpliftVanRunOnlyWhenUpliftOccursCheckBox;
        /// <summary>
        /// Receives SlipCircleDefinition through Assign and holds the tangent line, grid creation
        /// and grid point editors for both calculation variants.
        /// </summary>
        private DevExpress.XtraEditors.PanelControl CircleDefinitionPanelControl;
        private DevExpress.XtraEditors.SpinEdit GridHorizontalPointDistanceBishopEdit;
        private DevExpress.XtraEditors.LabelControl GridHorizontalPointDistanceBishopLabel;
        private DevExpress.XtraEditors.SpinEdit GridHorizontalPointCountBishopEdit;
        private DevExpress.XtraEditors.LabelControl GridHorizontalPointCountBishopLabel;
        private DevExpress.XtraEditors.SpinEdit GridVerticalPointDistanceBishopEdit;
        private DevExpress.XtraEditors.LabelControl GridVerticalPointDistanceBishopLabel;
        private DevExpress.XtraEditors.SpinEdit GridVerticalPointCountBishopEdit;
        private DevExpress.XtraEditors.LabelControl GridVerticalPointCountBishopLabel;
        private DevExpress.XtraEditors.SpinEdit RightGridHorizontalPointDistanceUVEdit;
        private DevExpress.XtraEditors.LabelControl RightGridHorizontalPointDistanceUVLabel;
        private DevExpress.XtraEditors.SpinEdit RightGridHorizontalPointCountUVEdit;
        private DevExpress.XtraEditors.LabelControl RightGridHorizontalPointCountUVLabel;
        private DevExpress.XtraEditors.SpinEdit RightGridVerticalPointDistanceUVEdit;
        private DevExpress.XtraEditors.LabelControl RightGridVerticalPointDistanceUVLabel;
        private DevExpress.XtraEditors.SpinEdit RightGridVerticalPointCountUVEdit;
        private DevExpress.XtraEditors.LabelControl RightGridVerticalPointCountUVLabel;
        private DevExpress.XtraEditors.SpinEdit LeftGridHorizontalPointDistanceUVEdit;
        private DevExpress.XtraEditors.LabelControl LeftGridHorizontalPointDistanceUVLabel;
        private DevExpress.XtraEditors.SpinEdit LeftGridHorizontalPointCountUVEdit;
        private DevExpress.XtraEditors.LabelControl LeftGridHorizontalPointCountUVLabel;
        private DevExpress.XtraEditors.SpinEdit LeftGridVerticalPointDistanceUVEdit;
        private DevExpress.XtraEditors.LabelControl LeftGridVerticalPointDistanceUVLabel;
        private DevExpress.XtraEditors.SpinEdit LeftGridVerticalPointCountUVEdit;
        private DevExpress.XtraEditors.LabelControl LeftGridVerticalPointCountUVLabel;
        private DevExpress.XtraEditors.SpinEdit DistanceTangentLinesBishopEdit;
        private DevExpress.XtraEditors.LabelControl DistanceTangentLinesBishopLabel;
        private DevExpress.XtraEditors.ComboBoxEdit BishopSearchAreaCreationComboBox;
        private DevExpress.XtraEditors.LabelControl BishopSearchAreaCreationLabel;
        private DevExpress.XtraEditors.SpinEdit DistanceTangentLinesUVEdit;
        private DevExpress.XtraEditors.LabelControl DistanceTangentLinesUVLabel;
        private DevExpress.XtraEditors.ComboBoxEdit UpliftVanGridCreationComboBox;
        private DevExpress.XtraEditors.LabelControl UpliftVanGridCreationLabel;
        private DevExpress.XtraEditors.ComboBoxEdit TangentLineUpliftVanComboBox;
        private DevExpress.XtraEditors.LabelControl TangentLineUpliftVanLabel;
    }
}
