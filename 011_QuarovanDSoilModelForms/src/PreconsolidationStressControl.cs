/*
 * Property page that shows the preconsolidation stresses of one soil profile in an editable grid
 * inside a group box. The constructor registers translation for the group box, binds the grid to
 * the PreconsolidationStresses member of SoilProfile and gives the grid the current context.
 * Setting SelectedObject keeps the value only when it is a SoilProfile and passes what it kept to
 * BindSupport.Assign; the getter returns that stored profile. IsVisible is always true, and the
 * interface Name reads and writes the control's own Name.
 */
using Quarovan.Geotechnics.Soils;
using Quarovan.Standard;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Forms.DExpress;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTab;
using SoilProfile = Quarovan.Geotechnics.Soils.SoilProfile;


namespace Quarovan.DSoilModel.Forms
{
    public class PreconsolidationStressControl : System.Windows.Forms.UserControl, IPropertyControl
    {
        public PreconsolidationStressControl()
        {
            InitializeComponent();
            ((IPropertyControl)this).Name = "PreconsolidationStresses";

            LocalizationSupport.RegisterAndTranslate(typeof(PreConsolidationStress), StressesGroupControl);
            // Must come after InitializeComponent, because the grid and the group box are created
            // there.
            BindSupport.Bind(this, StressesGridControl, typeof(SoilProfile), "PreconsolidationStresses");

            StressesGridControl.CurrentContext = Context.CurrentContext;
            // This overrides the false that the designer code sets on the grid.
            StressesGridControl.HideUnusedColumns = true;
        }

        public object SelectedObject
        {
            get { return soilProfile; }
            set
            {
                // Any other type gives null through as, and that null is what Assign then
                // receives.
                soilProfile = value as SoilProfile;
                BindSupport.Assign(this, soilProfile);
            }
        }

        public bool IsVisible => true;

        string IPropertyControl.Name { get => this.Name; set => this.Name = value; }

        private Quarovan.Geotechnics.Soils.SoilProfile soilProfile = null;
        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.GroupControl StressesGroupControl;
        private Quarovan.Standard.Forms.DExpress.GridViewControl StressesGridControl;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for the designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.StressesGroupControl = new DevExpress.XtraEditors.GroupControl();
            this.StressesGridControl = new Quarovan.Standard.Forms.DExpress.GridViewControl();
            ((System.ComponentModel.ISupportInitialize)(this.StressesGroupControl)).BeginInit();
            this.StressesGroupControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // StressesGroupControl
            // 
            this.StressesGroupControl.Controls.Add(this.StressesGridControl);
            this.StressesGroupControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.StressesGroupControl.Location = new System.Drawing.Point(0, 0);
            this.StressesGroupControl.Name = "StressesGroupControl";
            this.StressesGroupControl.Size = new System.Drawing.Size(270, 256);
            this.StressesGroupControl.TabIndex = 11;
            this.StressesGroupControl.Text = "PreconsolidationStresses";
            // 
            // StressesGridControl
            // 
            this.StressesGridControl.AdjustHeightToFit = false;
            this.StressesGridControl.AllowAddDeleteOnly = false;
            this.StressesGridControl.AllowedUserColumnFilters = null;
            this.StressesGridControl.AllowInserts = true;
            this.StressesGridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.StressesGridControl.HideUnusedColumns = false;
            this.StressesGridControl.Location = new System.Drawing.Point(2, 21);
            this.StressesGridControl.Name = "StressesGridControl";
            this.StressesGridControl.SendSelectionChanged = false;
            this.StressesGridControl.ShowToolbar = true;
            this.StressesGridControl.Size = new System.Drawing.Size(266, 233);
            this.StressesGridControl.TabIndex = 0;
            // 
            // PreconsolidationStressControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.StressesGroupControl);
            this.Name = "PreconsolidationStressControl";
            this.Size = new System.Drawing.Size(270, 270);
            ((System.ComponentModel.ISupportInitialize)(this.StressesGroupControl)).EndInit();
            this.StressesGroupControl.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
