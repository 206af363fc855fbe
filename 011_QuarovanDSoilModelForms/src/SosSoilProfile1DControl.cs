/*
 * Shows one 1D soil profile in a WinForms property panel, with identification, location, level and
 * layer editors stacked in group boxes. The constructor builds the layout, then hands each editor
 * and the layers grid to BindSupport together with the profile property it shows. SelectedObject
 * turns the incoming object into a SoilProfile1D, stores it in soilProfile and passes it to
 * BindSupport.Assign; ClearControl does the same with null. IsVisible reads the same field, so the
 * panel reports itself visible only while a profile is held.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Quarovan.DSoilModel.Data;
using Quarovan.Geotechnics.Soils;
using Quarovan.Standard.EventPublisher.Enum;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Forms.DExpress;
using Quarovan.Geotechnics;

namespace Quarovan.DSoilModel.Forms
{
    /// <inheritdoc cref="Quarovan.Standard.Forms.IPropertyControl" />
    public class SosSoilProfile1DControl : UserControl, IPropertyControl
    {
        /// <summary>
        /// The only state in the control. The SelectedObject setter and ClearControl write it;
        /// SelectedObject, IsVisible and every Assign call read it.
        /// </summary>
        private SoilProfile1D soilProfile;

        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.GroupControl IdentificationGroupControl;
        private DevExpress.XtraEditors.LabelControl ProbabilityLabel;
        private DevExpress.XtraEditors.SpinEdit ProbabilityEdit;
        private DevExpress.XtraEditors.TextEdit NameEdit;
        private DevExpress.XtraEditors.LabelControl NameLabel;
        private DevExpress.XtraEditors.GroupControl LocationGroupControl;
        private DevExpress.XtraEditors.LabelControl SoilLabel;
        private DevExpress.XtraEditors.LabelControl XLabel;
        private DevExpress.XtraEditors.SpinEdit ZEdit;
        private DevExpress.XtraEditors.SpinEdit XEdit;
        private DevExpress.XtraEditors.LabelControl ZLabel;
        private DevExpress.XtraEditors.GroupControl ProfileGroupControl;
        private DevExpress.XtraEditors.SpinEdit HeightEdit;
        private DevExpress.XtraEditors.LabelControl HeightLabel;
        private DevExpress.XtraEditors.LabelControl TopLabel;
        private DevExpress.XtraEditors.SpinEdit BottomEdit;
        private DevExpress.XtraEditors.SpinEdit TopEdit;
        private DevExpress.XtraEditors.LabelControl BottomLabel;
        private DevExpress.XtraEditors.GroupControl LayersGroupControl;
        private GridViewControl LayersGridControl;

        /// <summary>
        /// Creates a new instance for the <see cref="SosSoilProfile1DControl"/>
        /// </summary>
        public SosSoilProfile1DControl()
        {
            InitializeComponent();
            Name = "SosSoilProfile1DControl";

            // The bindings must come after InitializeComponent, since they take the editor
            // instances it creates. Name is addressed by type and property name; the remaining
            // editors use lambdas on SoilProfile1D.
            BindSupport.BindTextAndValue(
                this,
                NameLabel, NameEdit,
                typeof(SoilProfile1D), nameof(SoilProfile1D.Name));
            BindSupport.Bind<SoilProfile1D>(
                this, LocationGroupControl,
                p => p.Location);

            BindSupport.BindTextValueAndUnit<SoilProfile1D>(
                this, ProbabilityLabel, ProbabilityEdit,
                p => p.ProbabilityOfOccurrence);
            BindSupport.BindTextValueAndUnit<SoilProfile1D>(
                this, XLabel, XEdit,
                p => p.X);
            // ZEdit is bound to the profile's Y, which matches the label text Y set in the layout.
            BindSupport.BindTextValueAndUnit<SoilProfile1D>(
                this, ZLabel, ZEdit,
                p => p.Y);

            BindSupport.BindTextValueAndUnit<SoilProfile1D>(
                this, TopLabel, TopEdit,
                p => p.TopLevel);
            BindSupport.BindTextValueAndUnit<SoilProfile1D>(
                this, BottomLabel, BottomEdit,
                p => p.BottomLevel);
            BindSupport.BindTextValueAndUnit<SoilProfile1D>(
                this, HeightLabel, HeightEdit,
                p => p.Height);

            // The grid's rows are the profile's Layers, shown as SosSoilLayer1D items.
            BindSupport.Bind(
                this,
                LayersGridControl, typeof(SoilProfile1D),
                nameof(SoilProfile1D.Layers), typeof(SosSoilLayer1D));

            // These lines overwrite the captions with the control names before registration, so
            // RegisterAndTranslate receives these values rather than layout captions such as
            // Identification.
            IdentificationGroupControl.Text = 
                "IdentificationGroupControl";
            LocationGroupControl.Text = 
                "LocationGroupControl";
            ProfileGroupControl.Text = 
                "ProfileGroupControl";
            LayersGroupControl.Text = 
                "LayersGroupControl";

            LayersGridControl.PropertyEditorReactionType = 
                PropertyEditorReactionType.PropertiesViewShouldRefresh;

            LocalizationSupport.RegisterAndTranslate(
                typeof(SosSoilProfile1DControl),
                new object[]
                {
                    IdentificationGroupControl,
                    LocationGroupControl,
                    ProfileGroupControl,
                    LayersGroupControl,
                });
            
            FormsSupport.RepairRightAnchoredControls(this);
        }

        /// <inheritdoc cref="IPropertyControl.SelectedObject" />
        public object SelectedObject
        {
            get => soilProfile;
            set
            {
                // Objects are resolved in this order: a profile itself, then a provider's profile,
                // then the Profile of a stochastic profile when it is one-dimensional. Any other
                // value, null included, matches no branch and leaves the current profile in place
                // to be bound again.
                if (value is SoilProfile1D)
                {
                    soilProfile = (SoilProfile1D)value;
                }
                else if (value is ISoilProfileProvider)
                {
                    soilProfile = ((ISoilProfileProvider)value).SoilProfile;
                }
                else if (value is StochasticSoilProfile)
                {
                    SoilProfile profile = ((StochasticSoilProfile)value).Profile;
                    if (profile is SoilProfile1D)
                    {
                        soilProfile = (SoilProfile1D)profile;
                    }
                    else
                    {
                        // A stochastic profile that holds a non-1D profile empties the panel; the
                        // Assign call below then binds null a second time.
                        ClearControl();
                    }
                }
                BindSupport.Assign(this, soilProfile);
            }
        }

        /// <inheritdoc cref="IPropertyControl.IsVisible" />
        public bool IsVisible => soilProfile != null;

        /// <inheritdoc cref="IPropertyControl.ClearControl" />
        public void ClearControl()
        {
            // Clearing the field also makes IsVisible false.
            soilProfile = null;
            BindSupport.Assign(this, soilProfile);
        }

        /// <summary>
        /// This explicit interface member forwards to the control's own Name.
        /// </summary>
        string IPropertyControl.Name
        {
            get => Name;
            set => Name = value;
        }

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

        /// <summary>
        /// The three groups docked Top stack at heights of 110, 116 and 140 pixels, which places
        /// Layers at 366. Layers is docked Fill, so it takes the remaining 712 - 366 = 346 pixels.
        /// The spin edits use edit format F3, which shows three decimals while editing.
        /// </summary>
        private void InitializeComponent()
        {
            this.IdentificationGroupControl = new DevExpress.XtraEditors.GroupControl();
            this.ProbabilityLabel = new DevExpress.XtraEditors.LabelControl();
            this.ProbabilityEdit = new DevExpress.XtraEditors.SpinEdit();
            this.NameEdit = new DevExpress.XtraEditors.TextEdit();
            this.NameLabel = new DevExpress.XtraEditors.LabelControl();
            this.LocationGroupControl = new DevExpress.XtraEditors.GroupControl();
            this.SoilLabel = new DevExpress.XtraEditors.LabelControl();
            this.XLabel = new DevExpress.XtraEditors.LabelControl();
            this.ZEdit = new DevExpress.XtraEditors.SpinEdit();
            this.XEdit = new DevExpress.XtraEditors.SpinEdit();
            this.ZLabel = new DevExpress.XtraEditors.LabelControl();
            this.ProfileGroupControl = new DevExpress.XtraEditors.GroupControl();
            this.HeightEdit = new DevExpress.XtraEditors.SpinEdit();
            this.HeightLabel = new DevExpress.XtraEditors.LabelControl();
            this.TopLabel = new DevExpress.XtraEditors.LabelControl();
            this.BottomEdit = new DevExpress.XtraEditors.SpinEdit();
            this.TopEdit = new DevExpress.XtraEditors.SpinEdit();
            this.BottomLabel = new DevExpress.XtraEditors.LabelControl();
            this.LayersGroupControl = new DevExpress.XtraEditors.GroupControl();
            this.LayersGridControl = new GridViewControl();
            ((System.ComponentModel.ISupportInitialize)(this.IdentificationGroupControl)).BeginInit();
            this.IdentificationGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ProbabilityEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NameEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LocationGroupControl)).BeginInit();
            this.LocationGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ZEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.XEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProfileGroupControl)).BeginInit();
            this.ProfileGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HeightEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BottomEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LayersGroupControl)).BeginInit();
            this.LayersGroupControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // IdentificationGroupControl
            // 
            this.IdentificationGroupControl.Controls.Add(this.ProbabilityLabel);
            this.IdentificationGroupControl.Controls.Add(this.ProbabilityEdit);
            this.IdentificationGroupControl.Controls.Add(this.NameEdit);
            this.IdentificationGroupControl.Controls.Add(this.NameLabel);
            this.IdentificationGroupControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.IdentificationGroupControl.Location = new System.Drawing.Point(0, 0);
            this.IdentificationGroupControl.Margin = new System.Windows.Forms.Padding(4);
            this.IdentificationGroupControl.Name = "IdentificationGroupControl";
            this.IdentificationGroupControl.Size = new System.Drawing.Size(404, 110);
            this.IdentificationGroupControl.TabIndex = 9;
            this.IdentificationGroupControl.Text = "Identification";
            // 
            // ProbabilityLabel
            // 
            this.ProbabilityLabel.Location = new System.Drawing.Point(21, 74);
            this.ProbabilityLabel.Margin = new System.Windows.Forms.Padding(4);
            this.ProbabilityLabel.Name = "ProbabilityLabel";
            this.ProbabilityLabel.Size = new System.Drawing.Size(59, 16);
            this.ProbabilityLabel.TabIndex = 15;
            this.ProbabilityLabel.Text = "Probability";
            // 
            // ProbabilityEdit
            // 
            this.ProbabilityEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ProbabilityEdit.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.ProbabilityEdit.EnterMoveNextControl = true;
            this.ProbabilityEdit.Location = new System.Drawing.Point(240, 71);
            this.ProbabilityEdit.Margin = new System.Windows.Forms.Padding(4);
            this.ProbabilityEdit.Name = "ProbabilityEdit";
            this.ProbabilityEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.ProbabilityEdit.Properties.EditFormat.FormatString = "F3";
            this.ProbabilityEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.ProbabilityEdit.Properties.HideSelection = false;
            this.ProbabilityEdit.Size = new System.Drawing.Size(143, 22);
            this.ProbabilityEdit.TabIndex = 16;
            // 
            // NameEdit
            // 
            this.NameEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.NameEdit.Location = new System.Drawing.Point(240, 35);
            this.NameEdit.Margin = new System.Windows.Forms.Padding(4);
            this.NameEdit.Name = "NameEdit";
            this.NameEdit.Size = new System.Drawing.Size(143, 22);
            this.NameEdit.TabIndex = 13;
            // 
            // NameLabel
            // 
            this.NameLabel.Location = new System.Drawing.Point(21, 41);
            this.NameLabel.Margin = new System.Windows.Forms.Padding(4);
            this.NameLabel.Name = "NameLabel";
            this.NameLabel.Size = new System.Drawing.Size(33, 16);
            this.NameLabel.TabIndex = 6;
            this.NameLabel.Text = "Name";
            // 
            // LocationGroupControl
            // 
            this.LocationGroupControl.Controls.Add(this.SoilLabel);
            this.LocationGroupControl.Controls.Add(this.XLabel);
            this.LocationGroupControl.Controls.Add(this.ZEdit);
            this.LocationGroupControl.Controls.Add(this.XEdit);
            this.LocationGroupControl.Controls.Add(this.ZLabel);
            this.LocationGroupControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.LocationGroupControl.Location = new System.Drawing.Point(0, 110);
            this.LocationGroupControl.Margin = new System.Windows.Forms.Padding(4);
            this.LocationGroupControl.Name = "LocationGroupControl";
            this.LocationGroupControl.Size = new System.Drawing.Size(404, 116);
            this.LocationGroupControl.TabIndex = 10;
            this.LocationGroupControl.Text = "Location";
            this.LocationGroupControl.Visible = true;
            // 
            // SoilLabel
            // 
            this.SoilLabel.Location = new System.Drawing.Point(-151, 9);
            this.SoilLabel.Margin = new System.Windows.Forms.Padding(4);
            this.SoilLabel.Name = "SoilLabel";
            this.SoilLabel.Size = new System.Drawing.Size(21, 16);
            this.SoilLabel.TabIndex = 57;
            this.SoilLabel.Text = "Soil";
            // 
            // XLabel
            // 
            this.XLabel.Location = new System.Drawing.Point(21, 47);
            this.XLabel.Margin = new System.Windows.Forms.Padding(4);
            this.XLabel.Name = "XLabel";
            this.XLabel.Size = new System.Drawing.Size(8, 16);
            this.XLabel.TabIndex = 6;
            this.XLabel.Text = "X";
            // 
            // ZEdit
            // 
            this.ZEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ZEdit.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.ZEdit.EnterMoveNextControl = true;
            this.ZEdit.Location = new System.Drawing.Point(240, 75);
            this.ZEdit.Margin = new System.Windows.Forms.Padding(4);
            this.ZEdit.Name = "ZEdit";
            this.ZEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.ZEdit.Properties.EditFormat.FormatString = "F3";
            this.ZEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.ZEdit.Properties.HideSelection = false;
            this.ZEdit.Size = new System.Drawing.Size(143, 22);
            this.ZEdit.TabIndex = 9;
            // 
            // XEdit
            // 
            this.XEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.XEdit.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.XEdit.EnterMoveNextControl = true;
            this.XEdit.Location = new System.Drawing.Point(240, 43);
            this.XEdit.Margin = new System.Windows.Forms.Padding(4);
            this.XEdit.Name = "XEdit";
            this.XEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.XEdit.Properties.EditFormat.FormatString = "F3";
            this.XEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.XEdit.Properties.HideSelection = false;
            this.XEdit.Size = new System.Drawing.Size(143, 22);
            this.XEdit.TabIndex = 7;
            // 
            // ZLabel
            // 
            this.ZLabel.Location = new System.Drawing.Point(21, 79);
            this.ZLabel.Margin = new System.Windows.Forms.Padding(4);
            this.ZLabel.Name = "ZLabel";
            this.ZLabel.Size = new System.Drawing.Size(8, 16);
            this.ZLabel.TabIndex = 8;
            this.ZLabel.Text = "Y";
            // 
            // ProfileGroupControl
            // 
            this.ProfileGroupControl.Controls.Add(this.HeightEdit);
            this.ProfileGroupControl.Controls.Add(this.HeightLabel);
            this.ProfileGroupControl.Controls.Add(this.TopLabel);
            this.ProfileGroupControl.Controls.Add(this.BottomEdit);
            this.ProfileGroupControl.Controls.Add(this.TopEdit);
            this.ProfileGroupControl.Controls.Add(this.BottomLabel);
            this.ProfileGroupControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.ProfileGroupControl.Location = new System.Drawing.Point(0, 226);
            this.ProfileGroupControl.Margin = new System.Windows.Forms.Padding(4);
            this.ProfileGroupControl.Name = "ProfileGroupControl";
            this.ProfileGroupControl.Size = new System.Drawing.Size(404, 140);
            this.ProfileGroupControl.TabIndex = 11;
            this.ProfileGroupControl.Text = "Profile";
            // 
            // HeightEdit
            // 
            this.HeightEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.HeightEdit.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.HeightEdit.EnterMoveNextControl = true;
            this.HeightEdit.Location = new System.Drawing.Point(240, 101);
            this.HeightEdit.Margin = new System.Windows.Forms.Padding(4);
            this.HeightEdit.Name = "HeightEdit";
            this.HeightEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.HeightEdit.Properties.EditFormat.FormatString = "F3";
            this.HeightEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.HeightEdit.Properties.HideSelection = false;
            this.HeightEdit.Size = new System.Drawing.Size(143, 22);
            this.HeightEdit.TabIndex = 11;
            // 
            // HeightLabel
            // 
            this.HeightLabel.Location = new System.Drawing.Point(21, 105);
            this.HeightLabel.Margin = new System.Windows.Forms.Padding(4);
            this.HeightLabel.Name = "HeightLabel";
            this.HeightLabel.Size = new System.Drawing.Size(36, 16);
            this.HeightLabel.TabIndex = 10;
            this.HeightLabel.Text = "Height";
            // 
            // TopLabel
            // 
            this.TopLabel.Location = new System.Drawing.Point(21, 41);
            this.TopLabel.Margin = new System.Windows.Forms.Padding(4);
            this.TopLabel.Name = "TopLabel";
            this.TopLabel.Size = new System.Drawing.Size(22, 16);
            this.TopLabel.TabIndex = 6;
            this.TopLabel.Text = "Top";
            // 
            // BottomEdit
            // 
            this.BottomEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BottomEdit.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.BottomEdit.EnterMoveNextControl = true;
            this.BottomEdit.Location = new System.Drawing.Point(240, 69);
            this.BottomEdit.Margin = new System.Windows.Forms.Padding(4);
            this.BottomEdit.Name = "BottomEdit";
            this.BottomEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.BottomEdit.Properties.EditFormat.FormatString = "F3";
            this.BottomEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.BottomEdit.Properties.HideSelection = false;
            this.BottomEdit.Size = new System.Drawing.Size(143, 22);
            this.BottomEdit.TabIndex = 9;
            // 
            // TopEdit
            // 
            this.TopEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TopEdit.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.TopEdit.EnterMoveNextControl = true;
            this.TopEdit.Location = new System.Drawing.Point(240, 37);
            this.TopEdit.Margin = new System.Windows.Forms.Padding(4);
            this.TopEdit.Name = "TopEdit";
            this.TopEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.TopEdit.Properties.EditFormat.FormatString = "F3";
            this.TopEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.TopEdit.Properties.HideSelection = false;
            this.TopEdit.Size = new System.Drawing.Size(143, 22);
            this.TopEdit.TabIndex = 7;
            // 
            // BottomLabel
            // 
            this.BottomLabel.Location = new System.Drawing.Point(21, 73);
            this.BottomLabel.Margin = new System.Windows.Forms.Padding(4);
            this.BottomLabel.Name = "BottomLabel";
            this.BottomLabel.Size = new System.Drawing.Size(40, 16);
            this.BottomLabel.TabIndex = 8;
            this.BottomLabel.Text = "Bottom";
            // 
            // LayersGroupControl
            // 
            this.LayersGroupControl.Controls.Add(this.LayersGridControl);
            this.LayersGroupControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LayersGroupControl.Location = new System.Drawing.Point(0, 366);
            this.LayersGroupControl.Margin = new System.Windows.Forms.Padding(4);
            this.LayersGroupControl.Name = "LayersGroupControl";
            this.LayersGroupControl.Size = new System.Drawing.Size(404, 346);
            this.LayersGroupControl.TabIndex = 12;
            this.LayersGroupControl.Text = "Layers";
            // 
            // LayersGridControl
            // 
            this.LayersGridControl.AdjustHeightToFit = false;
            this.LayersGridControl.AllowAddDeleteOnly = false;
            this.LayersGridControl.AllowedUserColumnFilters = null;
            this.LayersGridControl.AllowInserts = true;
            this.LayersGridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LayersGridControl.HideUnusedColumns = true;
            this.LayersGridControl.Location = new System.Drawing.Point(2, 24);
            this.LayersGridControl.Margin = new System.Windows.Forms.Padding(4);
            this.LayersGridControl.Name = "LayersGridControl";
            this.LayersGridControl.SendSelectionChanged = true;
            this.LayersGridControl.ShowToolbar = true;
            this.LayersGridControl.Size = new System.Drawing.Size(400, 320);
            this.LayersGridControl.TabIndex = 0;
            // 
            // SosSoilProfile1DControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.LayersGroupControl);
            this.Controls.Add(this.ProfileGroupControl);
            this.Controls.Add(this.LocationGroupControl);
            this.Controls.Add(this.IdentificationGroupControl);
            this.Name = "SosSoilProfile1DControl";
            this.Size = new System.Drawing.Size(404, 712);
            ((System.ComponentModel.ISupportInitialize)(this.IdentificationGroupControl)).EndInit();
            this.IdentificationGroupControl.ResumeLayout(false);
            this.IdentificationGroupControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ProbabilityEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NameEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LocationGroupControl)).EndInit();
            this.LocationGroupControl.ResumeLayout(false);
            this.LocationGroupControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ZEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.XEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProfileGroupControl)).EndInit();
            this.ProfileGroupControl.ResumeLayout(false);
            this.ProfileGroupControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HeightEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BottomEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LayersGroupControl)).EndInit();
            this.LayersGroupControl.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
