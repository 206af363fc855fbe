/*
 * Property panel for a SpatialEditor: a grid of its used shape infos, check boxes for grid
 * display, grid snapping and angle snapping, and a spin edit for snap distance. The constructor
 * declares every binding by property name against the SpatialEditor type before any object exists.
 * Setting SelectedObject later assigns a concrete editor to those bindings. The remaining members
 * are no-ops or return constants.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace Quarovan.Standard.Forms.DExpress
{
    public class SpatialEditorProperties : UserControl, IPropertyControl
    {
        private SpatialEditor spatialEditor;
        private IContainer components;
        private GroupControl SpatialEditorGroupBox;
        private LabelControl SnapDistanceLabel;
        private SpinEdit SnapDistanceEdit;
        private CheckEdit SnapAngleCheckBox;
        private CheckEdit SnapGridCheckBox;
        private CheckEdit ViewGridCheckBox;
        private GridViewControl ShapeInfoGrid;

        public SpatialEditorProperties()
        {
            InitializeComponent();

            Name = "Editor options";

            // Bindings are declared against the type, not an instance, so they are in place before
            // SelectedObject is first set.
            BindSupport.Bind(this, ShapeInfoGrid, typeof(SpatialEditor), nameof(SpatialEditor.UsedShapeInfos));
            BindSupport.Bind(this, ViewGridCheckBox, typeof(SpatialEditor), nameof(SpatialEditor.ViewGrid), BindingType.LabelAndValue);
            BindSupport.Bind(this, SnapGridCheckBox, typeof(SpatialEditor), nameof(SpatialEditor.SnapGrid), BindingType.LabelAndValue);
            BindSupport.Bind(this, SnapAngleCheckBox, typeof(SpatialEditor), nameof(SpatialEditor.SnapAngle), BindingType.LabelAndValue);
            // Binds the label and the spin edit as one pair; the property is named by a plain
            // string, so renaming SnapDistance is not caught at compile time.
            BindSupport.BindTextAndValue(this, SnapDistanceLabel, SnapDistanceEdit, typeof(SpatialEditor), "SnapDistance");
            LocalizationSupport.RegisterAndTranslate(typeof(SpatialEditor), SpatialEditorGroupBox);

            FormsSupport.RepairRightAnchoredControls(this);
        }

        #region IPropertyControl Members

        /// <summary>
        /// The setter ignores its value, so the panel always reports a single selection.
        /// </summary>
        public bool IsMultiselectObject
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        public bool IsSelectionChanging
        {
            get { return false; }
        }

        public object SelectedObject
        {
            get
            {
                return spatialEditor;
            }
            set
            {
                // Uses as, so a value that is not a SpatialEditor leaves the field null, and
                // Assign is skipped, so the controls are not reassigned.
                spatialEditor = value as SpatialEditor;

                if (spatialEditor != null)
                {
                    BindSupport.Assign(this, spatialEditor);
                }
            }
        }

        public bool IsVisible => true;

        public void RefreshControl()
        {
        }

        string IPropertyControl.Name { get => Name; set => Name = value; }

        #endregion

        public void RefreshObject(object changedObject, bool isSelected)
        {
        }

        public void FocusData(object data)
        {
        }

        public bool IsValidObject(object identifierObject, object changedObject)
        {
            return true;
        }

        public void OnLoadPropertyControl()
        {
        }

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var serializableAppearanceObject1 = new SerializableAppearanceObject();
            SpatialEditorGroupBox = new GroupControl();
            SnapDistanceLabel = new LabelControl();
            SnapDistanceEdit = new SpinEdit();
            SnapAngleCheckBox = new CheckEdit();
            SnapGridCheckBox = new CheckEdit();
            ViewGridCheckBox = new CheckEdit();
            ShapeInfoGrid = new GridViewControl();
            ((ISupportInitialize)SpatialEditorGroupBox).BeginInit();
            SpatialEditorGroupBox.SuspendLayout();
            ((ISupportInitialize)SnapDistanceEdit.Properties).BeginInit();
            ((ISupportInitialize)SnapAngleCheckBox.Properties).BeginInit();
            ((ISupportInitialize)SnapGridCheckBox.Properties).BeginInit();
            ((ISupportInitialize)ViewGridCheckBox.Properties).BeginInit();
            SuspendLayout();
            // 
            // SpatialEditorGroupBox
            // 
            SpatialEditorGroupBox.Controls.Add(SnapDistanceLabel);
            SpatialEditorGroupBox.Controls.Add(SnapDistanceEdit);
            SpatialEditorGroupBox.Controls.Add(SnapAngleCheckBox);
            SpatialEditorGroupBox.Controls.Add(SnapGridCheckBox);
            SpatialEditorGroupBox.Controls.Add(ViewGridCheckBox);
            SpatialEditorGroupBox.Dock = DockStyle.Bottom;
            SpatialEditorGroupBox.Location = new Point(0, 266);
            SpatialEditorGroupBox.Name = "SpatialEditorGroupBox";
            SpatialEditorGroupBox.Size = new Size(330, 140);
            SpatialEditorGroupBox.TabIndex = 5;
            SpatialEditorGroupBox.Text = "Editor options";
            // 
            // SnapDistanceLabel
            // 
            SnapDistanceLabel.Location = new Point(35, 107);
            SnapDistanceLabel.Name = "SnapDistanceLabel";
            SnapDistanceLabel.Size = new Size(67, 13);
            SnapDistanceLabel.TabIndex = 53;
            SnapDistanceLabel.Text = "Snap distance";
            // 
            // SnapDistanceEdit
            // 
            SnapDistanceEdit.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            SnapDistanceEdit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            SnapDistanceEdit.Location = new Point(159, 104);
            SnapDistanceEdit.Name = "SnapDistanceEdit";
            SnapDistanceEdit.Properties.Buttons.AddRange(new EditorButton[]
            {
                new EditorButton(ButtonPredefines.Close, "", -1, true, false, false, ImageLocation.MiddleCenter, (Image)null, new KeyShortcut(Keys.None), serializableAppearanceObject1, "", null, (SuperToolTip)null, false)
            });
            SnapDistanceEdit.Size = new Size(149, 20);
            SnapDistanceEdit.TabIndex = 52;
            // 
            // SnapAngleCheckBox
            // 
            SnapAngleCheckBox.Location = new Point(15, 82);
            SnapAngleCheckBox.Name = "SnapAngleCheckBox";
            SnapAngleCheckBox.Properties.Caption = "Snap to angle";
            SnapAngleCheckBox.Size = new Size(146, 19);
            SnapAngleCheckBox.TabIndex = 51;
            // 
            // SnapGridCheckBox
            // 
            SnapGridCheckBox.Location = new Point(15, 57);
            SnapGridCheckBox.Name = "SnapGridCheckBox";
            SnapGridCheckBox.Properties.Caption = "Snap to grid";
            SnapGridCheckBox.Size = new Size(146, 19);
            SnapGridCheckBox.TabIndex = 50;
            // 
            // ViewGridCheckBox
            // 
            ViewGridCheckBox.Location = new Point(15, 32);
            ViewGridCheckBox.Name = "ViewGridCheckBox";
            ViewGridCheckBox.Properties.Caption = "Show grid";
            ViewGridCheckBox.Size = new Size(146, 19);
            ViewGridCheckBox.TabIndex = 49;
            // 
            // ShapeInfoGrid
            // 
            ShapeInfoGrid.Dock = DockStyle.Fill;
            ShapeInfoGrid.HideUnusedColumns = false;
            ShapeInfoGrid.Location = new Point(0, 0);
            ShapeInfoGrid.Name = "ShapeInfoGrid";
            ShapeInfoGrid.SendSelectionChanged = false;
            ShapeInfoGrid.ShowToolbar = false;
            ShapeInfoGrid.Size = new Size(330, 266);
            ShapeInfoGrid.TabIndex = 6;
            // 
            // SpatialEditorProperties
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(ShapeInfoGrid);
            Controls.Add(SpatialEditorGroupBox);
            Name = "SpatialEditorProperties";
            Size = new Size(330, 406);
            ((ISupportInitialize)SpatialEditorGroupBox).EndInit();
            SpatialEditorGroupBox.ResumeLayout(false);
            SpatialEditorGroupBox.PerformLayout();
            ((ISupportInitialize)SnapDistanceEdit.Properties).EndInit();
            ((ISupportInitialize)SnapAngleCheckBox.Properties).EndInit();
            ((ISupportInitialize)SnapGridCheckBox.Properties).EndInit();
            ((ISupportInitialize)ViewGridCheckBox.Properties).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
