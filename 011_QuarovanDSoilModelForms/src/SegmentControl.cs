/*
 * Presents one SoilSegment for editing in DevExpress controls: its name, surface line, fill
 * material, zone flag, its model's profiles, and its CPTs and borings. The constructor binds every
 * control to a segment member through BindSupport, translates group captions and gives each grid
 * the current context. Assigning SelectedObject pushes the segment into those bindings and then
 * checks SelectedSoilProfile against the segment's model. SelectedSoilProfile must be set before
 * SelectedObject for that check to select its row in the geometries grid.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Quarovan.DSoilModel;
using Quarovan.DSoilModel.Forms;
using Quarovan.Geotechnics;
using Quarovan.Geotechnics.Soils;
using Quarovan.Standard;
using Quarovan.Standard.EventPublisher.Enum;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Forms.DExpress;
using System.Collections.Generic;
using System.Windows.Forms;
using IContext = Quarovan.Standard.IContext;

namespace Quarovan.DSoilModel.Forms
{
    /// <summary>
    /// Also serves as an IPropertyControl, reached through the explicit Name member and
    /// SelectedObject.
    /// </summary>
    public class SegmentControl : UserControl, IPropertyControl
    {
        /// <summary>
        /// Keeps the last SoilSegment assigned; a null or non-segment assignment leaves it
        /// unchanged.
        /// </summary>
        private SoilSegment selectedSoilSegment;
        /// <summary>
        /// Read only when SelectedObject is assigned, and set to null there if the segment's
        /// profile list exists but does not contain it.
        /// </summary>
        public Geotechnics.Soils.StochasticSoilProfile SelectedSoilProfile { get; set; }

        public SegmentControl()
        {
            InitializeComponent();

            ((IPropertyControl) this).Name = "SoilSegment";

            BindSupport.BindTextAndValue<SoilSegment>(this, NameLabel, NameEdit, a => a.Name);
            BindSupport.BindTextAndValue<SoilSegment>(this, SurfaceLineLabel, SurfaceLineComboBox, a => a.SurfaceLine);
            BindSupport.BindTextAndValue<SoilSegment>(this, FillMaterialLabel, FillMaterialComboBox, a => a.DefaultFillMaterialName);
            BindSupport.Bind<SoilSegment>(this, ZonesCheckEdit, a => a.CreateSettlementZones, BindingType.Value);

            // Bound by a string path into the nested model, so renaming those members is not
            // caught at compile time.
            BindSupport.Bind(this, GeometriesGridControl, typeof(SoilSegment), "StochasticSoilModel.StochasticSoilProfiles");

            BindSupport.Bind<SoilSegment>(this, CptsGridViewControl, a => a.Cpts);
            BindSupport.Bind<SoilSegment>(this, BoringsGridViewControl, a => a.Borings);

            // Visibility bindings tie whether each group is shown, not its grid content, to the
            // Cpts or Borings member.
            BindSupport.Bind<SoilSegment>(this, CPTsGroupControl, a => a.Cpts, BindingType.Visibility);
            BindSupport.Bind<SoilSegment>(this, BoringsGroupControl, a => a.Borings, BindingType.Visibility);

            // The button is bound to a method call on the segment instead of a property.
            BindSupport.Bind<SoilSegment>(this, StartConversionButton, a => a.Replace1DProfilesByCreating2DProfiles());

            // Designer captions are replaced with these key strings just before the controls are
            // registered for translation.
            IdentificationGroupControl.Text = "IdentificationGroupControl";
            ProfilesGroupControl.Text = "ProfilesGroupControl";
            CPTsGroupControl.Text = "SegmentCptsGroupControl";
            BoringsGroupControl.Text = "SegmentBoringsGroupControl";
            StartConversionButton.Text = "StartConversionButton";
            LocalizationSupport.RegisterAndTranslate(typeof(SegmentControl), new object[] { IdentificationGroupControl, ProfilesGroupControl, CPTsGroupControl, BoringsGroupControl, StartConversionButton });

            // The three grids get NoReaction and the shared current context, while only the
            // geometries grid has SendSelectionChanged enabled in the designer code.
            GeometriesGridControl.PropertyEditorReactionType = PropertyEditorReactionType.NoReaction;
            GeometriesGridControl.CurrentContext = Context.CurrentContext;

            CptsGridViewControl.PropertyEditorReactionType = PropertyEditorReactionType.NoReaction;
            CptsGridViewControl.CurrentContext = Context.CurrentContext;

            BoringsGridViewControl.PropertyEditorReactionType = PropertyEditorReactionType.NoReaction;
            BoringsGridViewControl.CurrentContext = Context.CurrentContext;

            // Runs last, after bindings and captions are in place.
            FormsSupport.RepairRightAnchoredControls(this);
            FormsSupport.AdjustSizeToContents(this);
        }

        public object SelectedObject
        {
            get
            {
                return selectedSoilSegment;
            }
            set
            {
                // Any value that is not a SoilSegment becomes null here.
                SoilSegment newsoilSegment = value as SoilSegment;
                if (newsoilSegment != null)
                {
                    selectedSoilSegment = newsoilSegment;
                }
                // Assign receives the possibly null value, so bound controls can be cleared while
                // selectedSoilSegment still holds the previous segment used below.
                BindSupport.Assign(this, newsoilSegment);
                HandleSelectedSoilProfile();
            }
        }

        public bool IsVisible
        {
            // The panel never hides itself.
            get { return true; }
        }

        /// <summary>
        /// Walks the model's profiles comparing each with SelectedSoilProfile using ==; the first
        /// match selects its grid row and returns. If the list exists but has no match, the
        /// selection is cleared: with profiles A and B and a selected C, SelectedSoilProfile
        /// becomes null. A null model or null list leaves the selection untouched.
        /// </summary>
        private void HandleSelectedSoilProfile()
        {
            if (selectedSoilSegment != null && SelectedSoilProfile != null)
            {
                var stochasticSoilModel = selectedSoilSegment.StochasticSoilModel;
                if (SelectedSoilProfile != null)
                {
                    if (stochasticSoilModel != null)
                    {
                        if (stochasticSoilModel.StochasticSoilProfiles != null)
                        {
                            foreach (var stochasticSoilProfile in stochasticSoilModel.StochasticSoilProfiles)
                            {
                                if (stochasticSoilProfile == SelectedSoilProfile)
                                {
                                    HighlightCurrentlySelectedSoilProfileInGrid();
                                    return;
                                }
                            }
                            SelectedSoilProfile = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Searches the grid's second column, starting at row 0, for the selected profile's Profile
        /// value. This needs at least two columns in gridView1.
        /// </summary>
        private void HighlightCurrentlySelectedSoilProfileInGrid()
        {
            if (SelectedSoilProfile != null)
            {
                if (GeometriesGridControl != null)
                {
                    if (GeometriesGridControl.gridView1 != null)
                    {
                        var gridColumn = GeometriesGridControl.gridView1.Columns[1];
                        var rowhandle = GeometriesGridControl.gridView1.LocateByValue(0, gridColumn, SelectedSoilProfile.Profile);

                        // int.MinValue is DevExpress's invalid row handle, returned when no row
                        // matches, so no row is selected.
                        if (rowhandle != int.MinValue)
                        {
                            GeometriesGridControl.gridView1.SelectRow(rowhandle);
                        }
                    }
                }
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only managed resources held by the designer container are released when disposing is
            // true.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.IdentificationGroupControl = new DevExpress.XtraEditors.GroupControl();
            this.ZonesCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.StartConversionButton = new DevExpress.XtraEditors.SimpleButton();
            this.FillMaterialLabel = new DevExpress.XtraEditors.LabelControl();
            this.FillMaterialComboBox = new DevExpress.XtraEditors.ComboBoxEdit();
            this.SurfaceLineLabel = new DevExpress.XtraEditors.LabelControl();
            this.SurfaceLineComboBox = new DevExpress.XtraEditors.ComboBoxEdit();
            this.NameEdit = new DevExpress.XtraEditors.TextEdit();
            this.NameLabel = new DevExpress.XtraEditors.LabelControl();
            this.ProfilesGroupControl = new DevExpress.XtraEditors.GroupControl();
            this.GeometriesGridControl = new Quarovan.Standard.Forms.DExpress.GridViewControl();
            this.CPTsGroupControl = new DevExpress.XtraEditors.GroupControl();
            this.CptsGridViewControl = new Quarovan.Standard.Forms.DExpress.GridViewControl();
            this.BoringsGroupControl = new DevExpress.XtraEditors.GroupControl();
            this.BoringsGridViewControl = new Quarovan.Standard.Forms.DExpress.GridViewControl();
            ((System.ComponentModel.ISupportInitialize)(this.IdentificationGroupControl)).BeginInit();
            this.IdentificationGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ZonesCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FillMaterialComboBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SurfaceLineComboBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NameEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProfilesGroupControl)).BeginInit();
            this.ProfilesGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CPTsGroupControl)).BeginInit();
            this.CPTsGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.BoringsGroupControl)).BeginInit();
            this.BoringsGroupControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // IdentificationGroupControl
            // 
            this.IdentificationGroupControl.Controls.Add(this.ZonesCheckEdit);
            this.IdentificationGroupControl.Controls.Add(this.StartConversionButton);
            this.IdentificationGroupControl.Controls.Add(this.FillMaterialLabel);
            this.IdentificationGroupControl.Controls.Add(this.FillMaterialComboBox);
            this.IdentificationGroupControl.Controls.Add(this.SurfaceLineLabel);
            this.IdentificationGroupControl.Controls.Add(this.SurfaceLineComboBox);
            this.IdentificationGroupControl.Controls.Add(this.NameEdit);
            this.IdentificationGroupControl.Controls.Add(this.NameLabel);
            this.IdentificationGroupControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.IdentificationGroupControl.Location = new System.Drawing.Point(0, 0);
            this.IdentificationGroupControl.Name = "IdentificationGroupControl";
            this.IdentificationGroupControl.Size = new System.Drawing.Size(284, 136);
            this.IdentificationGroupControl.TabIndex = 8;
            this.IdentificationGroupControl.Text = "Identification";
            // 
            // ZonesCheckEdit
            // 
            this.ZonesCheckEdit.Location = new System.Drawing.Point(14, 106);
            this.ZonesCheckEdit.Margin = new System.Windows.Forms.Padding(2);
            this.ZonesCheckEdit.Name = "ZonesCheckEdit";
            this.ZonesCheckEdit.Properties.Caption = "Use zones";
            this.ZonesCheckEdit.Size = new System.Drawing.Size(97, 19);
            this.ZonesCheckEdit.TabIndex = 67;
            // 
            // StartConversionButton
            // 
            this.StartConversionButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.StartConversionButton.Location = new System.Drawing.Point(157, 103);
            this.StartConversionButton.Margin = new System.Windows.Forms.Padding(2);
            this.StartConversionButton.Name = "StartConversionButton";
            this.StartConversionButton.Size = new System.Drawing.Size(112, 19);
            this.StartConversionButton.TabIndex = 66;
            this.StartConversionButton.Text = "Start Conversion of 1D to 2D";
            // 
            // FillMaterialLabel
            // 
            this.FillMaterialLabel.Location = new System.Drawing.Point(16, 81);
            this.FillMaterialLabel.Name = "FillMaterialLabel";
            this.FillMaterialLabel.Size = new System.Drawing.Size(53, 13);
            this.FillMaterialLabel.TabIndex = 65;
            this.FillMaterialLabel.Text = "Fill material";
            // 
            // FillMaterialComboBox
            // 
            this.FillMaterialComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.FillMaterialComboBox.Location = new System.Drawing.Point(157, 79);
            this.FillMaterialComboBox.Name = "FillMaterialComboBox";
            this.FillMaterialComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.FillMaterialComboBox.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.FillMaterialComboBox.Size = new System.Drawing.Size(112, 20);
            this.FillMaterialComboBox.TabIndex = 64;
            // 
            // SurfaceLineLabel
            // 
            this.SurfaceLineLabel.Location = new System.Drawing.Point(16, 57);
            this.SurfaceLineLabel.Name = "SurfaceLineLabel";
            this.SurfaceLineLabel.Size = new System.Drawing.Size(56, 13);
            this.SurfaceLineLabel.TabIndex = 63;
            this.SurfaceLineLabel.Text = "Surface line";
            // 
            // SurfaceLineComboBox
            // 
            this.SurfaceLineComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.SurfaceLineComboBox.Location = new System.Drawing.Point(157, 54);
            this.SurfaceLineComboBox.Name = "SurfaceLineComboBox";
            this.SurfaceLineComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.SurfaceLineComboBox.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.SurfaceLineComboBox.Size = new System.Drawing.Size(112, 20);
            this.SurfaceLineComboBox.TabIndex = 62;
            // 
            // NameEdit
            // 
            this.NameEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.NameEdit.Location = new System.Drawing.Point(157, 30);
            this.NameEdit.Name = "NameEdit";
            this.NameEdit.Size = new System.Drawing.Size(112, 20);
            this.NameEdit.TabIndex = 13;
            // 
            // NameLabel
            // 
            this.NameLabel.Location = new System.Drawing.Point(16, 33);
            this.NameLabel.Name = "NameLabel";
            this.NameLabel.Size = new System.Drawing.Size(27, 13);
            this.NameLabel.TabIndex = 6;
            this.NameLabel.Text = "Name";
            // 
            // ProfilesGroupControl
            // 
            this.ProfilesGroupControl.Controls.Add(this.GeometriesGridControl);
            this.ProfilesGroupControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.ProfilesGroupControl.Location = new System.Drawing.Point(0, 136);
            this.ProfilesGroupControl.Name = "ProfilesGroupControl";
            this.ProfilesGroupControl.Size = new System.Drawing.Size(284, 203);
            this.ProfilesGroupControl.TabIndex = 10;
            this.ProfilesGroupControl.Text = "Geometries";
            // 
            // GeometriesGridControl
            // 
            this.GeometriesGridControl.AdjustHeightToFit = false;
            this.GeometriesGridControl.AllowAddDeleteOnly = false;
            this.GeometriesGridControl.AllowedUserColumnFilters = null;
            this.GeometriesGridControl.AllowInserts = true;
            this.GeometriesGridControl.AllowUserColumnFilterEdit = true;
            this.GeometriesGridControl.CurrentContext = null;
            this.GeometriesGridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.GeometriesGridControl.EnableMasterViewMode = true;
            this.GeometriesGridControl.HideUnusedColumns = false;
            this.GeometriesGridControl.Location = new System.Drawing.Point(2, 21);
            this.GeometriesGridControl.Name = "GeometriesGridControl";
            this.GeometriesGridControl.SendSelectionChanged = true;
            this.GeometriesGridControl.ShowToolbar = true;
            this.GeometriesGridControl.Size = new System.Drawing.Size(280, 180);
            this.GeometriesGridControl.TabIndex = 0;
            // 
            // CPTsGroupControl
            // 
            this.CPTsGroupControl.Controls.Add(this.CptsGridViewControl);
            this.CPTsGroupControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.CPTsGroupControl.Location = new System.Drawing.Point(0, 339);
            this.CPTsGroupControl.Name = "CPTsGroupControl";
            this.CPTsGroupControl.Size = new System.Drawing.Size(284, 147);
            this.CPTsGroupControl.TabIndex = 12;
            this.CPTsGroupControl.Text = "CPTs";
            // 
            // CptsGridViewControl
            // 
            this.CptsGridViewControl.AdjustHeightToFit = false;
            this.CptsGridViewControl.AllowAddDeleteOnly = false;
            this.CptsGridViewControl.AllowedUserColumnFilters = null;
            this.CptsGridViewControl.AllowInserts = true;
            this.CptsGridViewControl.AllowUserColumnFilterEdit = true;
            this.CptsGridViewControl.CurrentContext = null;
            this.CptsGridViewControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CptsGridViewControl.EnableMasterViewMode = true;
            this.CptsGridViewControl.HideUnusedColumns = false;
            this.CptsGridViewControl.Location = new System.Drawing.Point(2, 21);
            this.CptsGridViewControl.Name = "CptsGridViewControl";
            this.CptsGridViewControl.SendSelectionChanged = false;
            this.CptsGridViewControl.ShowToolbar = true;
            this.CptsGridViewControl.Size = new System.Drawing.Size(280, 124);
            this.CptsGridViewControl.TabIndex = 0;
            // 
            // BoringsGroupControl
            // 
            this.BoringsGroupControl.Controls.Add(this.BoringsGridViewControl);
            this.BoringsGroupControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.BoringsGroupControl.Location = new System.Drawing.Point(0, 486);
            this.BoringsGroupControl.Name = "BoringsGroupControl";
            this.BoringsGroupControl.Size = new System.Drawing.Size(284, 153);
            this.BoringsGroupControl.TabIndex = 13;
            this.BoringsGroupControl.Text = "Borings";
            // 
            // BoringsGridViewControl
            // 
            this.BoringsGridViewControl.AdjustHeightToFit = false;
            this.BoringsGridViewControl.AllowAddDeleteOnly = false;
            this.BoringsGridViewControl.AllowedUserColumnFilters = null;
            this.BoringsGridViewControl.AllowInserts = true;
            this.BoringsGridViewControl.AllowUserColumnFilterEdit = true;
            this.BoringsGridViewControl.CurrentContext = null;
            this.BoringsGridViewControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.BoringsGridViewControl.EnableMasterViewMode = true;
            this.BoringsGridViewControl.HideUnusedColumns = false;
            this.BoringsGridViewControl.Location = new System.Drawing.Point(2, 21);
            this.BoringsGridViewControl.Name = "BoringsGridViewControl";
            this.BoringsGridViewControl.SendSelectionChanged = false;
            this.BoringsGridViewControl.ShowToolbar = true;
            this.BoringsGridViewControl.Size = new System.Drawing.Size(280, 130);
            this.BoringsGridViewControl.TabIndex = 0;
            // 
            // SegmentControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.BoringsGroupControl);
            this.Controls.Add(this.CPTsGroupControl);
            this.Controls.Add(this.ProfilesGroupControl);
            this.Controls.Add(this.IdentificationGroupControl);
            this.Name = "SegmentControl";
            this.Size = new System.Drawing.Size(284, 854);
            ((System.ComponentModel.ISupportInitialize)(this.IdentificationGroupControl)).EndInit();
            this.IdentificationGroupControl.ResumeLayout(false);
            this.IdentificationGroupControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ZonesCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FillMaterialComboBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SurfaceLineComboBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NameEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProfilesGroupControl)).EndInit();
            this.ProfilesGroupControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.CPTsGroupControl)).EndInit();
            this.CPTsGroupControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.BoringsGroupControl)).EndInit();
            this.BoringsGroupControl.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.GroupControl IdentificationGroupControl;
        private DevExpress.XtraEditors.LabelControl NameLabel;
        private DevExpress.XtraEditors.TextEdit NameEdit;
        private DevExpress.XtraEditors.GroupControl ProfilesGroupControl;
        private Quarovan.Standard.Forms.DExpress.GridViewControl GeometriesGridControl;
        private DevExpress.XtraEditors.GroupControl CPTsGroupControl;
        private Quarovan.Standard.Forms.DExpress.GridViewControl CptsGridViewControl;
        private DevExpress.XtraEditors.GroupControl BoringsGroupControl;
        private Quarovan.Standard.Forms.DExpress.GridViewControl BoringsGridViewControl;
        private DevExpress.XtraEditors.SimpleButton StartConversionButton;
        private DevExpress.XtraEditors.LabelControl FillMaterialLabel;
        private DevExpress.XtraEditors.ComboBoxEdit FillMaterialComboBox;
        private DevExpress.XtraEditors.LabelControl SurfaceLineLabel;
        private DevExpress.XtraEditors.ComboBoxEdit SurfaceLineComboBox;
        private DevExpress.XtraEditors.CheckEdit ZonesCheckEdit;

        #endregion

        #region IPropertyControl Members

        /// <summary>
        /// Forwards the interface's Name to the control's own Name, which the constructor sets to
        /// "SoilSegment".
        /// </summary>
        string IPropertyControl.Name
        {
            get { return this.Name; }
            set { this.Name = value; }
        }

        #endregion
    }
}
