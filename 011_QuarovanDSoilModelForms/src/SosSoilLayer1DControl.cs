/*
 * Panel that edits one soil layer with DevExpress editors. The constructor builds the editors and
 * binds each label and editor pair to a property of SosSoilLayer1D through BindSupport. Setting
 * SelectedObject then hands the layer to those bindings, so the editors show and change that
 * layer's values.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Quarovan.Geotechnics;
using Quarovan.Geotechnics.Forms;
using Quarovan.DSoilModel.Data;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Forms.DExpress;
using Quarovan.Geotechnics.Soils;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace Quarovan.DSoilModel.Forms
{
    public class SosSoilLayer1DControl : UserControl, IPropertyControl
    {
        /// <summary>
        /// Layer currently shown; null until SelectedObject is first set with a usable value.
        /// </summary>
        private SosSoilLayer1D soilLayer;
        private IContainer components;
        private GroupControl LayerGroupControl;
        private CheckEdit AquiferCheckEdit;
        private LabelControl SoilLabel;
        private ComboBoxEdit SoilEdit;
        private SpinEdit HeightEdit;
        private LabelControl HeightLabel;
        private LabelControl TopLabel;
        private SpinEdit BottomEdit;
        private SpinEdit TopEdit;
        private LabelControl BottomLabel;
        private SpinEdit MaxDepthTopLevelEdit;
        private LabelControl MaxDepthTopLevelLabel;
        private LabelControl RemarkTopLevelLabel;
        private SpinEdit MinDepthTopLevelEdit;
        private LabelControl MinDepthTopLevelLabel;
        private TextEdit RemarkTopLevelEdit;
        private LabelControl InterPolationMethodLabel;
        private ComboBoxEdit InterpolationMethodEdit;

        public SosSoilLayer1DControl()
        {
            InitializeComponent();

            // Soil is bound by type and property name, while the other bindings use lambda
            // expressions.
            BindSupport.BindTextAndValue(this, SoilLabel, SoilEdit, typeof(SosSoilLayer1D), nameof(SosSoilLayer1D.Soil));

            BindSupport.BindTextValueAndUnit<SosSoilLayer1D>(this, TopLabel, TopEdit, l => l.TopLevel);
            BindSupport.BindTextValueAndUnit<SosSoilLayer1D>(this, BottomLabel, BottomEdit, l => l.BottomLevel);
            BindSupport.BindTextValueAndUnit<SosSoilLayer1D>(this, HeightLabel, HeightEdit, l => l.Height);
            BindSupport.BindTextValueAndUnit<SosSoilLayer1D>(this, MaxDepthTopLevelLabel, MaxDepthTopLevelEdit, l => l.MaximumTopLevel);
            BindSupport.BindTextValueAndUnit<SosSoilLayer1D>(this, MinDepthTopLevelLabel, MinDepthTopLevelEdit, l => l.MinimumTopLevel);
            BindSupport.BindTextAndValue<SosSoilLayer1D>(this, RemarkTopLevelLabel, RemarkTopLevelEdit, l => l.RemarkTopLevel);
            BindSupport.Bind<SosSoilLayer1D>(this, AquiferCheckEdit, l => l.IsAquifer, BindingType.Value);
            BindSupport.BindTextAndValue<SosSoilLayer1D>(this, InterPolationMethodLabel, InterpolationMethodEdit, l => l.WaterpressureInterpolationModel);

            LocalizationSupport.Register(typeof(SoilLayerControl), new object[] { LayerGroupControl });
            FormsSupport.RepairRightAnchoredControls(this);
        }

        public object SelectedObject
        {
            get
            {
                return soilLayer;
            }
            set
            {
                // Any value that is neither a layer nor a surface, including null, leaves the
                // previous layer in place, and it is assigned again below.
                if (value is SosSoilLayer1D)
                {
                    soilLayer = (SosSoilLayer1D)value;
                }
                else if (value is SoilLayerSurface)
                {
                    // The cast throws InvalidCastException if the surface holds a layer of another
                    // type.
                    soilLayer = (SosSoilLayer1D)((SoilLayerSurface)value).SoilLayer;
                }

                BindSupport.Assign(this, soilLayer);
            }
        }
        /// <summary>
        /// The panel always reports itself as visible, whatever object is selected.
        /// </summary>
        public bool IsVisible => true;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each initializable editor is wrapped in BeginInit and EndInit, and layout is suspended
        /// until the end, so properties are applied before layout runs. The numeric spin editors
        /// use the "F3" edit format, which shows three decimals while editing, and are anchored to
        /// the right edge.
        /// </summary>
        private void InitializeComponent()
        {
            LayerGroupControl = new GroupControl();
            InterPolationMethodLabel = new LabelControl();
            InterpolationMethodEdit = new ComboBoxEdit();
            RemarkTopLevelEdit = new TextEdit();
            RemarkTopLevelLabel = new LabelControl();
            MinDepthTopLevelEdit = new SpinEdit();
            MinDepthTopLevelLabel = new LabelControl();
            MaxDepthTopLevelEdit = new SpinEdit();
            MaxDepthTopLevelLabel = new LabelControl();
            AquiferCheckEdit = new CheckEdit();
            SoilLabel = new LabelControl();
            SoilEdit = new ComboBoxEdit();
            HeightEdit = new SpinEdit();
            HeightLabel = new LabelControl();
            TopLabel = new LabelControl();
            BottomEdit = new SpinEdit();
            TopEdit = new SpinEdit();
            BottomLabel = new LabelControl();
            ((ISupportInitialize)LayerGroupControl).BeginInit();
            LayerGroupControl.SuspendLayout();
            ((ISupportInitialize)InterpolationMethodEdit.Properties).BeginInit();
            ((ISupportInitialize)RemarkTopLevelEdit.Properties).BeginInit();
            ((ISupportInitialize)MinDepthTopLevelEdit.Properties).BeginInit();
            ((ISupportInitialize)MaxDepthTopLevelEdit.Properties).BeginInit();
            ((ISupportInitialize)AquiferCheckEdit.Properties).BeginInit();
            ((ISupportInitialize)SoilEdit.Properties).BeginInit();
            ((ISupportInitialize)HeightEdit.Properties).BeginInit();
            ((ISupportInitialize)BottomEdit.Properties).BeginInit();
            ((ISupportInitialize)TopEdit.Properties).BeginInit();
            SuspendLayout();
            // 
            // LayerGroupControl
            // 
            LayerGroupControl.Controls.Add(InterPolationMethodLabel);
            LayerGroupControl.Controls.Add(InterpolationMethodEdit);
            LayerGroupControl.Controls.Add(RemarkTopLevelEdit);
            LayerGroupControl.Controls.Add(RemarkTopLevelLabel);
            LayerGroupControl.Controls.Add(MinDepthTopLevelEdit);
            LayerGroupControl.Controls.Add(MinDepthTopLevelLabel);
            LayerGroupControl.Controls.Add(MaxDepthTopLevelEdit);
            LayerGroupControl.Controls.Add(MaxDepthTopLevelLabel);
            LayerGroupControl.Controls.Add(AquiferCheckEdit);
            LayerGroupControl.Controls.Add(SoilLabel);
            LayerGroupControl.Controls.Add(SoilEdit);
            LayerGroupControl.Controls.Add(HeightEdit);
            LayerGroupControl.Controls.Add(HeightLabel);
            LayerGroupControl.Controls.Add(TopLabel);
            LayerGroupControl.Controls.Add(BottomEdit);
            LayerGroupControl.Controls.Add(TopEdit);
            LayerGroupControl.Controls.Add(BottomLabel);
            LayerGroupControl.Dock = DockStyle.Top;
            LayerGroupControl.Location = new Point(0, 0);
            LayerGroupControl.Margin = new Padding(4);
            LayerGroupControl.Name = "LayerGroupControl";
            LayerGroupControl.ShowCaption = false;
            LayerGroupControl.Size = new Size(301, 314);
            LayerGroupControl.TabIndex = 10;
            LayerGroupControl.Text = "Layer";
            // 
            // InterPolationMethodLabel
            // 
            InterPolationMethodLabel.Location = new Point(20, 263);
            InterPolationMethodLabel.Margin = new Padding(4);
            InterPolationMethodLabel.Name = "InterPolationMethodLabel";
            InterPolationMethodLabel.Size = new Size(111, 16);
            InterPolationMethodLabel.TabIndex = 71;
            InterPolationMethodLabel.Text = "Interpolation model";
            // 
            // InterpolationMethodEdit
            // 
            InterpolationMethodEdit.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            InterpolationMethodEdit.Location = new Point(180, 259);
            InterpolationMethodEdit.Margin = new Padding(4);
            InterpolationMethodEdit.Name = "InterpolationMethodEdit";
            InterpolationMethodEdit.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            InterpolationMethodEdit.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            InterpolationMethodEdit.Size = new Size(100, 22);
            InterpolationMethodEdit.TabIndex = 70;
            // 
            // RemarkTopLevelEdit
            // 
            RemarkTopLevelEdit.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            RemarkTopLevelEdit.Location = new Point(181, 175);
            RemarkTopLevelEdit.Margin = new Padding(4);
            RemarkTopLevelEdit.Name = "RemarkTopLevelEdit";
            RemarkTopLevelEdit.Size = new Size(99, 22);
            RemarkTopLevelEdit.TabIndex = 69;
            // 
            // RemarkTopLevelLabel
            // 
            RemarkTopLevelLabel.Location = new Point(21, 179);
            RemarkTopLevelLabel.Margin = new Padding(4);
            RemarkTopLevelLabel.Name = "RemarkTopLevelLabel";
            RemarkTopLevelLabel.Size = new Size(95, 16);
            RemarkTopLevelLabel.TabIndex = 68;
            RemarkTopLevelLabel.Text = "RemarkTopLevel";
            // 
            // MinDepthTopLevelEdit
            // 
            MinDepthTopLevelEdit.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            MinDepthTopLevelEdit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            MinDepthTopLevelEdit.EnterMoveNextControl = true;
            MinDepthTopLevelEdit.Location = new Point(181, 143);
            MinDepthTopLevelEdit.Margin = new Padding(4);
            MinDepthTopLevelEdit.Name = "MinDepthTopLevelEdit";
            MinDepthTopLevelEdit.Properties.DisplayFormat.FormatType = FormatType.Numeric;
            MinDepthTopLevelEdit.Properties.EditFormat.FormatString = "F3";
            MinDepthTopLevelEdit.Properties.EditFormat.FormatType = FormatType.Numeric;
            MinDepthTopLevelEdit.Properties.HideSelection = false;
            MinDepthTopLevelEdit.Size = new Size(99, 22);
            MinDepthTopLevelEdit.TabIndex = 67;
            // 
            // MinDepthTopLevelLabel
            // 
            MinDepthTopLevelLabel.Location = new Point(20, 147);
            MinDepthTopLevelLabel.Margin = new Padding(4);
            MinDepthTopLevelLabel.Name = "MinDepthTopLevelLabel";
            MinDepthTopLevelLabel.Size = new Size(104, 16);
            MinDepthTopLevelLabel.TabIndex = 66;
            MinDepthTopLevelLabel.Text = "MinDepthTopLevel";
            // 
            // MaxDepthTopLevelEdit
            // 
            MaxDepthTopLevelEdit.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            MaxDepthTopLevelEdit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            MaxDepthTopLevelEdit.EnterMoveNextControl = true;
            MaxDepthTopLevelEdit.Location = new Point(181, 111);
            MaxDepthTopLevelEdit.Margin = new Padding(4);
            MaxDepthTopLevelEdit.Name = "MaxDepthTopLevelEdit";
            MaxDepthTopLevelEdit.Properties.DisplayFormat.FormatType = FormatType.Numeric;
            MaxDepthTopLevelEdit.Properties.EditFormat.FormatString = "F3";
            MaxDepthTopLevelEdit.Properties.EditFormat.FormatType = FormatType.Numeric;
            MaxDepthTopLevelEdit.Properties.HideSelection = false;
            MaxDepthTopLevelEdit.Size = new Size(100, 22);
            MaxDepthTopLevelEdit.TabIndex = 65;
            // 
            // MaxDepthTopLevelLabel
            // 
            MaxDepthTopLevelLabel.Location = new Point(21, 115);
            MaxDepthTopLevelLabel.Margin = new Padding(4);
            MaxDepthTopLevelLabel.Name = "MaxDepthTopLevelLabel";
            MaxDepthTopLevelLabel.Size = new Size(107, 16);
            MaxDepthTopLevelLabel.TabIndex = 64;
            MaxDepthTopLevelLabel.Text = "MaxDepthTopLevel";
            // 
            // AquiferCheckEdit
            // 
            AquiferCheckEdit.AutoSizeInLayoutControl = true;
            AquiferCheckEdit.Location = new Point(19, 235);
            AquiferCheckEdit.Margin = new Padding(4);
            AquiferCheckEdit.Name = "AquiferCheckEdit";
            AquiferCheckEdit.Properties.Caption = "Is aquifer";
            AquiferCheckEdit.RightToLeft = RightToLeft.No;
            AquiferCheckEdit.Size = new Size(109, 20);
            AquiferCheckEdit.TabIndex = 63;
            // 
            // SoilLabel
            // 
            SoilLabel.Location = new Point(21, 211);
            SoilLabel.Margin = new Padding(4);
            SoilLabel.Name = "SoilLabel";
            SoilLabel.Size = new Size(21, 16);
            SoilLabel.TabIndex = 61;
            SoilLabel.Text = "Soil";
            // 
            // SoilEdit
            // 
            SoilEdit.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            SoilEdit.Location = new Point(181, 207);
            SoilEdit.Margin = new Padding(4);
            SoilEdit.Name = "SoilEdit";
            SoilEdit.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            SoilEdit.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            SoilEdit.Size = new Size(100, 22);
            SoilEdit.TabIndex = 60;
            // 
            // HeightEdit
            // 
            HeightEdit.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            HeightEdit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            HeightEdit.EnterMoveNextControl = true;
            HeightEdit.Location = new Point(181, 79);
            HeightEdit.Margin = new Padding(4);
            HeightEdit.Name = "HeightEdit";
            HeightEdit.Properties.DisplayFormat.FormatType = FormatType.Numeric;
            HeightEdit.Properties.EditFormat.FormatString = "F3";
            HeightEdit.Properties.EditFormat.FormatType = FormatType.Numeric;
            HeightEdit.Properties.HideSelection = false;
            HeightEdit.Size = new Size(100, 22);
            HeightEdit.TabIndex = 11;
            // 
            // HeightLabel
            // 
            HeightLabel.Location = new Point(21, 83);
            HeightLabel.Margin = new Padding(4);
            HeightLabel.Name = "HeightLabel";
            HeightLabel.Size = new Size(36, 16);
            HeightLabel.TabIndex = 10;
            HeightLabel.Text = "Height";
            // 
            // TopLabel
            // 
            TopLabel.Location = new Point(21, 19);
            TopLabel.Margin = new Padding(4);
            TopLabel.Name = "TopLabel";
            TopLabel.Size = new Size(22, 16);
            TopLabel.TabIndex = 6;
            TopLabel.Text = "Top";
            // 
            // BottomEdit
            // 
            BottomEdit.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            BottomEdit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            BottomEdit.EnterMoveNextControl = true;
            BottomEdit.Location = new Point(181, 47);
            BottomEdit.Margin = new Padding(4);
            BottomEdit.Name = "BottomEdit";
            BottomEdit.Properties.DisplayFormat.FormatType = FormatType.Numeric;
            BottomEdit.Properties.EditFormat.FormatString = "F3";
            BottomEdit.Properties.EditFormat.FormatType = FormatType.Numeric;
            BottomEdit.Properties.HideSelection = false;
            BottomEdit.Size = new Size(100, 22);
            BottomEdit.TabIndex = 9;
            // 
            // TopEdit
            // 
            TopEdit.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            TopEdit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            TopEdit.EnterMoveNextControl = true;
            TopEdit.Location = new Point(181, 15);
            TopEdit.Margin = new Padding(4);
            TopEdit.Name = "TopEdit";
            TopEdit.Properties.DisplayFormat.FormatType = FormatType.Numeric;
            TopEdit.Properties.EditFormat.FormatString = "F3";
            TopEdit.Properties.EditFormat.FormatType = FormatType.Numeric;
            TopEdit.Properties.HideSelection = false;
            TopEdit.Size = new Size(100, 22);
            TopEdit.TabIndex = 7;
            // 
            // BottomLabel
            // 
            BottomLabel.Location = new Point(21, 51);
            BottomLabel.Margin = new Padding(4);
            BottomLabel.Name = "BottomLabel";
            BottomLabel.Size = new Size(40, 16);
            BottomLabel.TabIndex = 8;
            BottomLabel.Text = "Bottom";
            // 
            // SosSoilLayer1DControl
            // 
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(LayerGroupControl);
            Name = "SosSoilLayer1DControl";
            Size = new Size(301, 340);
            ((ISupportInitialize)LayerGroupControl).EndInit();
            LayerGroupControl.ResumeLayout(false);
            LayerGroupControl.PerformLayout();
            ((ISupportInitialize)InterpolationMethodEdit.Properties).EndInit();
            ((ISupportInitialize)RemarkTopLevelEdit.Properties).EndInit();
            ((ISupportInitialize)MinDepthTopLevelEdit.Properties).EndInit();
            ((ISupportInitialize)MaxDepthTopLevelEdit.Properties).EndInit();
            ((ISupportInitialize)AquiferCheckEdit.Properties).EndInit();
            ((ISupportInitialize)SoilEdit.Properties).EndInit();
            ((ISupportInitialize)HeightEdit.Properties).EndInit();
            ((ISupportInitialize)BottomEdit.Properties).EndInit();
            ((ISupportInitialize)TopEdit.Properties).EndInit();
            ResumeLayout(false);
        }
    }
}
