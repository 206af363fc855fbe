/*
 * A WinForms property panel for a CenterCrestLocation that shows its Location in a spin editor and
 * its SoilProfile2D in a disabled text box. The constructor pairs labels with editors by property
 * name, registers the single group for translation, then repairs right anchoring and fits the
 * group to its contents. SelectedObject keeps the last CenterCrestLocation it was given and
 * assigns it to both the panel and the group.
 */
using System.ComponentModel;
using Quarovan.DSoilModel.Data;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Forms.DExpress;

namespace Quarovan.DSoilModel.Forms
{
    public class CenterCrestLocationPropertyControl : System.Windows.Forms.UserControl, IPropertyControl
    {
        // ReSharper disable once InconsistentNaming
        private CenterCrestLocation centerCrestLocation;

        private IContainer components;
        private DevExpress.XtraEditors.GroupControl IdentificationCclGroupControl;
        private DevExpress.XtraEditors.TextEdit SoilProfileEdit;
        private DevExpress.XtraEditors.LabelControl SoilProfileLabel;
        private DevExpress.XtraEditors.SpinEdit XcoordinateEdit;
        private DevExpress.XtraEditors.LabelControl XcoordinateLabel;

        public CenterCrestLocationPropertyControl()
        {
            // Must precede the binding calls, which need the label and editor fields created here.
            InitializeComponent();

            ((IPropertyControl)this).Name = "CenterCrestLocation";

            // Property names are plain strings, so renaming Location or SoilProfile2D on the data
            // type needs these strings changed too.
            this.BindTextValueAndUnit(XcoordinateLabel, XcoordinateEdit, typeof(CenterCrestLocation), "Location");
            this.BindTextAndValue(SoilProfileLabel, SoilProfileEdit, typeof(CenterCrestLocation), "SoilProfile2D");

            // Only the one group is passed; its caption is hidden in the designer through
            // ShowCaption = false.
            LocalizationSupport.RegisterAndTranslate(typeof(CenterCrestLocation),
                IdentificationCclGroupControl);

            FormsSupport.RepairRightAnchoredControls(this);
            // Runs after the anchor repair, so it sees the repaired editor positions.
            FormsSupport.AdjustSizeToContents(IdentificationCclGroupControl);
        }

        public object SelectedObject
        {
            get
            {
                return centerCrestLocation;
            }
            set
            {
                // As in other property panels, a null or mismatched value leaves the previous
                // object in place.
                var newSelectedObject = value as CenterCrestLocation;
                if (newSelectedObject != null)
                {
                    centerCrestLocation = newSelectedObject;
                }

                this.Assign(centerCrestLocation);
                // The group gets the same object as the whole panel.
                IdentificationCclGroupControl.Assign(centerCrestLocation);
            }
        }

        public bool IsVisible
        {
            // Constant, so the panel is never hidden.
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Forwards to Control.Name, so the constructor's "CenterCrestLocation" replaces the
        /// designer name.
        /// </summary>
        string IPropertyControl.Name
        {
            get
            {
                return Name;
            }
            set
            {
                Name = value;
            }
        }

        /// <summary>
        /// Disposes the container only on explicit disposal and when it exists, then always calls
        /// the base.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// All controls are configured between BeginInit/SuspendLayout and EndInit/ResumeLayout, so
        /// their property changes take effect as one batch.
        /// </summary>
        private void InitializeComponent()
        {
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            this.IdentificationCclGroupControl = new DevExpress.XtraEditors.GroupControl();
            this.SoilProfileEdit = new DevExpress.XtraEditors.TextEdit();
            this.SoilProfileLabel = new DevExpress.XtraEditors.LabelControl();
            this.XcoordinateEdit = new DevExpress.XtraEditors.SpinEdit();
            this.XcoordinateLabel = new DevExpress.XtraEditors.LabelControl();
            ((ISupportInitialize)(this.IdentificationCclGroupControl)).BeginInit();
            this.IdentificationCclGroupControl.SuspendLayout();
            ((ISupportInitialize)(this.SoilProfileEdit.Properties)).BeginInit();
            ((ISupportInitialize)(this.XcoordinateEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // IdentificationCclGroupControl
            // 
            this.IdentificationCclGroupControl.Controls.Add(this.SoilProfileEdit);
            this.IdentificationCclGroupControl.Controls.Add(this.SoilProfileLabel);
            this.IdentificationCclGroupControl.Controls.Add(this.XcoordinateEdit);
            this.IdentificationCclGroupControl.Controls.Add(this.XcoordinateLabel);
            this.IdentificationCclGroupControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.IdentificationCclGroupControl.Location = new System.Drawing.Point(0, 0);
            this.IdentificationCclGroupControl.Margin = new System.Windows.Forms.Padding(4);
            this.IdentificationCclGroupControl.Name = "IdentificationCclGroupControl";
            this.IdentificationCclGroupControl.ShowCaption = false;
            this.IdentificationCclGroupControl.Size = new System.Drawing.Size(306, 79);
            this.IdentificationCclGroupControl.TabIndex = 135;
            this.IdentificationCclGroupControl.Text = "CenterCrestLocation";
            // 
            // SoilProfileEdit
            // 
            this.SoilProfileEdit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.SoilProfileEdit.Enabled = false;
            this.SoilProfileEdit.Location = new System.Drawing.Point(136, 42);
            this.SoilProfileEdit.Margin = new System.Windows.Forms.Padding(4);
            this.SoilProfileEdit.Name = "SoilProfileEdit";
            this.SoilProfileEdit.Size = new System.Drawing.Size(153, 22);
            this.SoilProfileEdit.TabIndex = 139;
            // 
            // SoilProfileLabel
            // 
            this.SoilProfileLabel.Location = new System.Drawing.Point(15, 45);
            this.SoilProfileLabel.Margin = new System.Windows.Forms.Padding(4);
            this.SoilProfileLabel.Name = "SoilProfileLabel";
            this.SoilProfileLabel.Size = new System.Drawing.Size(87, 16);
            this.SoilProfileLabel.TabIndex = 138;
            this.SoilProfileLabel.Text = "Soil profoile 2D";
            // 
            // XcoordinateEdit
            // 
            this.XcoordinateEdit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.XcoordinateEdit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.XcoordinateEdit.Location = new System.Drawing.Point(136, 12);
            this.XcoordinateEdit.Margin = new System.Windows.Forms.Padding(4);
            this.XcoordinateEdit.Name = "XcoordinateEdit";
            this.XcoordinateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
            {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, true, false, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, "", null, null, false)
            });
            this.XcoordinateEdit.Size = new System.Drawing.Size(153, 22);
            this.XcoordinateEdit.TabIndex = 136;
            // 
            // XcoordinateLabel
            // 
            this.XcoordinateLabel.Location = new System.Drawing.Point(15, 15);
            this.XcoordinateLabel.Margin = new System.Windows.Forms.Padding(4);
            this.XcoordinateLabel.Name = "XcoordinateLabel";
            this.XcoordinateLabel.Size = new System.Drawing.Size(74, 16);
            this.XcoordinateLabel.TabIndex = 137;
            this.XcoordinateLabel.Text = "X Coordinate";
            // 
            // CenterCrestLocationPropertyControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.IdentificationCclGroupControl);
            this.Name = "CenterCrestLocationPropertyControl";
            this.Size = new System.Drawing.Size(306, 105);
            ((ISupportInitialize)(this.IdentificationCclGroupControl)).EndInit();
            this.IdentificationCclGroupControl.ResumeLayout(false);
            this.IdentificationCclGroupControl.PerformLayout();
            ((ISupportInitialize)(this.SoilProfileEdit.Properties)).EndInit();
            ((ISupportInitialize)(this.XcoordinateEdit.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
