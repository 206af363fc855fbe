using DevExpress.Utils;

namespace Quarovan.Geotechnics.Forms
{
    partial class MaterialEditorDialog
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MaterialEditorDialog));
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
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject15 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject16 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject17 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject18 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject19 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject20 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject21 = new DevExpress.Utils.SerializableAppearanceObject();
            this.MaterialEditorPanel = new DevExpress.XtraEditors.PanelControl();
            this.MaterialsEditorBarDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.MaterialsEditorBarDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.MaterialsEditorBarDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.MaterialsEditorBarDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.StressTableGroup = new DevExpress.XtraEditors.GroupControl();
            this.MeanStressTableValue = new DevExpress.XtraEditors.ComboBoxEdit();
            this.MeanStressTableLabel = new DevExpress.XtraEditors.LabelControl();
            this.DistStressTableLabel = new DevExpress.XtraEditors.LabelControl();
            this.DistStressTableValue = new DevExpress.XtraEditors.ComboBoxEdit();
            this.StochastGroup = new DevExpress.XtraEditors.GroupControl();
            this.CuPassiveTopStochastEdit = new DevExpress.XtraEditors.PopupContainerEdit();
            this.MaterialEditorBarManager = new DevExpress.XtraBars.BarManager(this.components);
            this.MaterialsEditorImageCollection = new ImageCollection(this.components);
            this.CutMaterialButton = new DevExpress.XtraBars.BarButtonItem();
            this.CopyButton = new DevExpress.XtraBars.BarButtonItem();
            this.PasteButton = new DevExpress.XtraBars.BarButtonItem();
            this.AddRowButton = new DevExpress.XtraBars.BarButtonItem();
            this.InsertRowButton = new DevExpress.XtraBars.BarButtonItem();
            this.DeleteRowButton = new DevExpress.XtraBars.BarButtonItem();
            this.SetAsDefaultButton = new DevExpress.XtraBars.BarButtonItem();
            this.CuPassiveTopStochastLabel = new DevExpress.XtraEditors.LabelControl();
            this.CuPassiveBottomStochastEdit = new DevExpress.XtraEditors.PopupContainerEdit();
            this.CuPassiveBottomStochastLabel = new DevExpress.XtraEditors.LabelControl();
            this.CuActiveTopStochastEdit = new DevExpress.XtraEditors.PopupContainerEdit();
            this.CuActiveTopStochastLabel = new DevExpress.XtraEditors.LabelControl();
            this.CuActiveBottomStochastEdit = new DevExpress.XtraEditors.PopupContainerEdit();
            this.CuActiveBottomStochastLabel = new DevExpress.XtraEditors.LabelControl();
            this.WhitesStochastEdit = new DevExpress.XtraEditors.PopupContainerEdit();
            this.WhitesStochastLabel = new DevExpress.XtraEditors.LabelControl();
            this.D70StochastEdit = new DevExpress.XtraEditors.PopupContainerEdit();
            this.D70StochastLabel = new DevExpress.XtraEditors.LabelControl();
            this.PermeabilityStochastEdit = new DevExpress.XtraEditors.PopupContainerEdit();
            this.PermeabilityStochastLabel = new DevExpress.XtraEditors.LabelControl();
            this.BeddingAngleStochastEdit = new DevExpress.XtraEditors.PopupContainerEdit();
            this.BeddingAngleStochastLabel = new DevExpress.XtraEditors.LabelControl();
            this.RatioCuPcStochastEdit = new DevExpress.XtraEditors.PopupContainerEdit();
            this.RatioCuPcStochastLabel = new DevExpress.XtraEditors.LabelControl();
            this.CuGradientStochastEdit = new DevExpress.XtraEditors.PopupContainerEdit();
            this.CuGradientStochastLabel = new DevExpress.XtraEditors.LabelControl();
            this.CuTopStochastEdit = new DevExpress.XtraEditors.PopupContainerEdit();
            this.CuTopStochastLabel = new DevExpress.XtraEditors.LabelControl();
            this.CuBottomStochastEdit = new DevExpress.XtraEditors.PopupContainerEdit();
            this.CuBottomStochastLabel = new DevExpress.XtraEditors.LabelControl();
            this.POPStochastEdit = new DevExpress.XtraEditors.PopupContainerEdit();
            this.FrictionAngleStochastEdit = new DevExpress.XtraEditors.PopupContainerEdit();
            this.CohesionStochastEdit = new DevExpress.XtraEditors.PopupContainerEdit();
            this.POPStochastLabel = new DevExpress.XtraEditors.LabelControl();
            this.CohesionStochastLabel = new DevExpress.XtraEditors.LabelControl();
            this.FrictionStochastLabel = new DevExpress.XtraEditors.LabelControl();
            this.SoilPropertiesGroup = new DevExpress.XtraEditors.GroupControl();
            this.UsePopCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.StrengthIncreaseExponentLabel = new DevExpress.XtraEditors.LabelControl();
            this.StrengthIncreaseExponentEdit = new DevExpress.XtraEditors.SpinEdit();
            this.CuPassiveBottomValue = new DevExpress.XtraEditors.SpinEdit();
            this.CuPassiveTopValue = new DevExpress.XtraEditors.SpinEdit();
            this.CuPassiveBottomLabel = new DevExpress.XtraEditors.LabelControl();
            this.CuPassiveTopLabel = new DevExpress.XtraEditors.LabelControl();
            this.CuActiveBottomValue = new DevExpress.XtraEditors.SpinEdit();
            this.CuActiveTopValue = new DevExpress.XtraEditors.SpinEdit();
            this.CuActiveBottomLabel = new DevExpress.XtraEditors.LabelControl();
            this.CuActiveTopLabel = new DevExpress.XtraEditors.LabelControl();
            this.GroundEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.GroundLabel = new DevExpress.XtraEditors.LabelControl();
            this.EModSpinner = new DevExpress.XtraEditors.SpinEdit();
            this.WhitesLabel = new DevExpress.XtraEditors.LabelControl();
            this.WhitesEdit = new DevExpress.XtraEditors.SpinEdit();
            this.D70Label = new DevExpress.XtraEditors.LabelControl();
            this.D70Edit = new DevExpress.XtraEditors.SpinEdit();
            this.PermeabilityLabel = new DevExpress.XtraEditors.LabelControl();
            this.PermeabilityEdit = new DevExpress.XtraEditors.SpinEdit();
            this.BeddingAngleLabel = new DevExpress.XtraEditors.LabelControl();
            this.BeddingAngleEdit = new DevExpress.XtraEditors.SpinEdit();
            this.EModLabel = new DevExpress.XtraEditors.LabelControl();
            this.BondStressTableValue = new DevExpress.XtraEditors.ComboBoxEdit();
            this.BondStressTableLabel = new DevExpress.XtraEditors.LabelControl();
            this.RatioCuPcValue = new DevExpress.XtraEditors.SpinEdit();
            this.RatioCuPcLabel = new DevExpress.XtraEditors.LabelControl();
            this.POPValue = new DevExpress.XtraEditors.SpinEdit();
            this.POPLabel = new DevExpress.XtraEditors.LabelControl();
            this.CuTopValue = new DevExpress.XtraEditors.SpinEdit();
            this.CuGradientValue = new DevExpress.XtraEditors.SpinEdit();
            this.StressTableValue = new DevExpress.XtraEditors.ComboBoxEdit();
            this.CuTopLabel = new DevExpress.XtraEditors.LabelControl();
            this.CuGradientLabel = new DevExpress.XtraEditors.LabelControl();
            this.CuBottomLabel = new DevExpress.XtraEditors.LabelControl();
            this.StressTableLabel = new DevExpress.XtraEditors.LabelControl();
            this.CohesionValue = new DevExpress.XtraEditors.SpinEdit();
            this.CohesionLabel = new DevExpress.XtraEditors.LabelControl();
            this.FrictionAngleValue = new DevExpress.XtraEditors.SpinEdit();
            this.FrictionAngleLabel = new DevExpress.XtraEditors.LabelControl();
            this.CuBottomValue = new DevExpress.XtraEditors.SpinEdit();
            this.SoilModelsGroup = new DevExpress.XtraEditors.GroupControl();
            this.DilatancyValue = new DevExpress.XtraEditors.ComboBoxEdit();
            this.DilatancyLabel = new DevExpress.XtraEditors.LabelControl();
            this.SoilGroupLabel = new DevExpress.XtraEditors.LabelControl();
            this.SoilGroupEdit = new DevExpress.XtraEditors.SpinEdit();
            this.UseDefaultProbabilisticValuesCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.UseDefaultShearStrengthInputCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.UseDefaultShearStrengthModelCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.ShearStrengthInputLabel = new DevExpress.XtraEditors.LabelControl();
            this.ShearStrengthInputValue = new DevExpress.XtraEditors.ComboBoxEdit();
            this.ShearStrengthModelValue = new DevExpress.XtraEditors.ComboBoxEdit();
            this.UnitWeightDryValue = new DevExpress.XtraEditors.SpinEdit();
            this.UnitWeightDryLabel = new DevExpress.XtraEditors.LabelControl();
            this.UnitWeightWetValue = new DevExpress.XtraEditors.SpinEdit();
            this.UnitWeightWetLabel = new DevExpress.XtraEditors.LabelControl();
            this.ShearStrengthModelLabel = new DevExpress.XtraEditors.LabelControl();
            this.SoilGroup = new DevExpress.XtraEditors.GroupControl();
            this.NameLabel = new DevExpress.XtraEditors.LabelControl();
            this.NameValue = new DevExpress.XtraEditors.TextEdit();
            this.ColorValue = new DevExpress.XtraEditors.ColorEdit();
            this.DescriptionValue = new DevExpress.XtraEditors.TextEdit();
            this.DescriptionLabel = new DevExpress.XtraEditors.LabelControl();
            this.MaterialEditorGridContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.PasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addRowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.insertRowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteRowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SetAsDefaultItems = new System.Windows.Forms.ToolStripMenuItem();
            this.CuStochastEdit = new DevExpress.XtraEditors.PopupContainerEdit();
            this.CuStochastLabel = new DevExpress.XtraEditors.LabelControl();
            this.CuLabel = new DevExpress.XtraEditors.LabelControl();
            this.CuEdit = new DevExpress.XtraEditors.SpinEdit();
            this.StrengthIncreaseExponentStochastEdit = new DevExpress.XtraEditors.PopupContainerEdit();
            this.StrengthIncreaseExponentStochastLabel = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.MaterialEditorPanel)).BeginInit();
            this.MaterialEditorPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.StressTableGroup)).BeginInit();
            this.StressTableGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MeanStressTableValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DistStressTableValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StochastGroup)).BeginInit();
            this.StochastGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CuPassiveTopStochastEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MaterialEditorBarManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MaterialsEditorImageCollection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CuPassiveBottomStochastEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CuActiveTopStochastEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CuActiveBottomStochastEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.WhitesStochastEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.D70StochastEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PermeabilityStochastEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BeddingAngleStochastEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RatioCuPcStochastEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CuGradientStochastEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CuTopStochastEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CuBottomStochastEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.POPStochastEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FrictionAngleStochastEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CohesionStochastEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SoilPropertiesGroup)).BeginInit();
            this.SoilPropertiesGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.UsePopCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StrengthIncreaseExponentEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CuPassiveBottomValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CuPassiveTopValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CuActiveBottomValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CuActiveTopValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GroundEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.EModSpinner.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.WhitesEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.D70Edit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PermeabilityEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BeddingAngleEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BondStressTableValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RatioCuPcValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.POPValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CuTopValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CuGradientValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StressTableValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CohesionValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FrictionAngleValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CuBottomValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SoilModelsGroup)).BeginInit();
            this.SoilModelsGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DilatancyValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SoilGroupEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UseDefaultProbabilisticValuesCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UseDefaultShearStrengthInputCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UseDefaultShearStrengthModelCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ShearStrengthInputValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ShearStrengthModelValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UnitWeightDryValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UnitWeightWetValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SoilGroup)).BeginInit();
            this.SoilGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NameValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ColorValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DescriptionValue.Properties)).BeginInit();
            this.MaterialEditorGridContextMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CuStochastEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CuEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StrengthIncreaseExponentStochastEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // MaterialEditorPanel
            // 
            this.MaterialEditorPanel.Controls.Add(this.MaterialsEditorBarDockControlLeft);
            this.MaterialEditorPanel.Controls.Add(this.MaterialsEditorBarDockControlRight);
            this.MaterialEditorPanel.Controls.Add(this.MaterialsEditorBarDockControlBottom);
            this.MaterialEditorPanel.Controls.Add(this.MaterialsEditorBarDockControlTop);
            resources.ApplyResources(this.MaterialEditorPanel, "MaterialEditorPanel");
            this.MaterialEditorPanel.Name = "MaterialEditorPanel";
            // 
            // MaterialsEditorBarDockControlLeft
            // 
            this.MaterialsEditorBarDockControlLeft.CausesValidation = false;
            resources.ApplyResources(this.MaterialsEditorBarDockControlLeft, "MaterialsEditorBarDockControlLeft");
            // 
            // MaterialsEditorBarDockControlRight
            // 
            this.MaterialsEditorBarDockControlRight.CausesValidation = false;
            resources.ApplyResources(this.MaterialsEditorBarDockControlRight, "MaterialsEditorBarDockControlRight");
            // 
            // MaterialsEditorBarDockControlBottom
            // 
            this.MaterialsEditorBarDockControlBottom.CausesValidation = false;
            resources.ApplyResources(this.MaterialsEditorBarDockControlBottom, "MaterialsEditorBarDockControlBottom");
            // 
            // MaterialsEditorBarDockControlTop
            // 
            this.MaterialsEditorBarDockControlTop.CausesValidation = false;
            resources.ApplyResources(this.MaterialsEditorBarDockControlTop, "MaterialsEditorBarDockControlTop");

            // 
            // StressTableGroup
            // 
            this.StressTableGroup.Controls.Add(this.MeanStressTableValue);
            this.StressTableGroup.Controls.Add(this.MeanStressTableLabel);
            this.StressTableGroup.Controls.Add(this.DistStressTableLabel);
            this.StressTableGroup.Controls.Add(this.DistStressTableValue);
            resources.ApplyResources(this.StressTableGroup, "StressTableGroup");
            this.StressTableGroup.Name = "StressTableGroup";
            // 
            // MeanStressTableValue
            // 
            resources.ApplyResources(this.MeanStressTableValue, "MeanStressTableValue");
            this.MeanStressTableValue.Name = "MeanStressTableValue";
            this.MeanStressTableValue.Properties.Appearance.Options.UseTextOptions = true;
            this.MeanStressTableValue.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.MeanStressTableValue.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("MeanStressTableValue.Properties.Buttons")))),});
            this.MeanStressTableValue.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // MeanStressTableLabel
            // 
            resources.ApplyResources(this.MeanStressTableLabel, "MeanStressTableLabel");
            this.MeanStressTableLabel.Name = "MeanStressTableLabel";
            // 
            // DistStressTableLabel
            // 
            resources.ApplyResources(this.DistStressTableLabel, "DistStressTableLabel");
            this.DistStressTableLabel.Name = "DistStressTableLabel";
            // 
            // DistStressTableValue
            // 
            resources.ApplyResources(this.DistStressTableValue, "DistStressTableValue");
            this.DistStressTableValue.Name = "DistStressTableValue";
            this.DistStressTableValue.Properties.Appearance.Options.UseTextOptions = true;
            this.DistStressTableValue.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.DistStressTableValue.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("DistStressTableValue.Properties.Buttons")))),});
            this.DistStressTableValue.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // StochastGroup
            // 
            this.StochastGroup.Controls.Add(this.StrengthIncreaseExponentStochastEdit);
            this.StochastGroup.Controls.Add(this.StrengthIncreaseExponentStochastLabel);
            this.StochastGroup.Controls.Add(this.CuStochastEdit);
            this.StochastGroup.Controls.Add(this.CuStochastLabel);
            this.StochastGroup.Controls.Add(this.CuPassiveTopStochastEdit);
            this.StochastGroup.Controls.Add(this.CuPassiveTopStochastLabel);
            this.StochastGroup.Controls.Add(this.CuPassiveBottomStochastEdit);
            this.StochastGroup.Controls.Add(this.CuPassiveBottomStochastLabel);
            this.StochastGroup.Controls.Add(this.CuActiveTopStochastEdit);
            this.StochastGroup.Controls.Add(this.CuActiveTopStochastLabel);
            this.StochastGroup.Controls.Add(this.CuActiveBottomStochastEdit);
            this.StochastGroup.Controls.Add(this.CuActiveBottomStochastLabel);
            this.StochastGroup.Controls.Add(this.WhitesStochastEdit);
            this.StochastGroup.Controls.Add(this.WhitesStochastLabel);
            this.StochastGroup.Controls.Add(this.D70StochastEdit);
            this.StochastGroup.Controls.Add(this.D70StochastLabel);
            this.StochastGroup.Controls.Add(this.PermeabilityStochastEdit);
            this.StochastGroup.Controls.Add(this.PermeabilityStochastLabel);
            this.StochastGroup.Controls.Add(this.BeddingAngleStochastEdit);
            this.StochastGroup.Controls.Add(this.BeddingAngleStochastLabel);
            this.StochastGroup.Controls.Add(this.RatioCuPcStochastEdit);
            this.StochastGroup.Controls.Add(this.RatioCuPcStochastLabel);
            this.StochastGroup.Controls.Add(this.CuGradientStochastEdit);
            this.StochastGroup.Controls.Add(this.CuGradientStochastLabel);
            this.StochastGroup.Controls.Add(this.CuTopStochastEdit);
            this.StochastGroup.Controls.Add(this.CuTopStochastLabel);
            this.StochastGroup.Controls.Add(this.CuBottomStochastEdit);
            this.StochastGroup.Controls.Add(this.CuBottomStochastLabel);
            this.StochastGroup.Controls.Add(this.POPStochastEdit);
            this.StochastGroup.Controls.Add(this.FrictionAngleStochastEdit);
            this.StochastGroup.Controls.Add(this.CohesionStochastEdit);
            this.StochastGroup.Controls.Add(this.POPStochastLabel);
            this.StochastGroup.Controls.Add(this.CohesionStochastLabel);
            this.StochastGroup.Controls.Add(this.FrictionStochastLabel);
            resources.ApplyResources(this.StochastGroup, "StochastGroup");
            this.StochastGroup.Name = "StochastGroup";
            // 
            // CuPassiveTopStochastEdit
            // 
            resources.ApplyResources(this.CuPassiveTopStochastEdit, "CuPassiveTopStochastEdit");
            this.CuPassiveTopStochastEdit.MenuManager = this.MaterialEditorBarManager;
            this.CuPassiveTopStochastEdit.Name = "CuPassiveTopStochastEdit";
            this.CuPassiveTopStochastEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.CuPassiveTopStochastEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.CuPassiveTopStochastEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("CuPassiveTopStochastEdit.Properties.Buttons"))))});
            // 
            // MaterialEditorBarManager
            // 
            this.MaterialEditorBarManager.DockControls.Add(this.MaterialsEditorBarDockControlTop);
            this.MaterialEditorBarManager.DockControls.Add(this.MaterialsEditorBarDockControlBottom);
            this.MaterialEditorBarManager.DockControls.Add(this.MaterialsEditorBarDockControlLeft);
            this.MaterialEditorBarManager.DockControls.Add(this.MaterialsEditorBarDockControlRight);
            this.MaterialEditorBarManager.Form = this.MaterialEditorPanel;
            this.MaterialEditorBarManager.Images = this.MaterialsEditorImageCollection;
            this.MaterialEditorBarManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.CutMaterialButton,
            this.CopyButton,
            this.PasteButton,
            this.AddRowButton,
            this.InsertRowButton,
            this.DeleteRowButton,
            this.SetAsDefaultButton});
            this.MaterialEditorBarManager.MaxItemId = 8;
            // 
            // MaterialsEditorImageCollection
            // 
            this.MaterialsEditorImageCollection.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("MaterialsEditorImageCollection.ImageStream")));
            resources.ApplyResources(this.MaterialsEditorImageCollection, "MaterialsEditorImageCollection");
            // 
            // CutMaterialButton
            // 
            this.CutMaterialButton.Id = 0;
            this.CutMaterialButton.ImageIndex = 2;
            this.CutMaterialButton.Name = "CutMaterialButton";
            // 
            // CopyButton
            // 
            this.CopyButton.Id = 1;
            this.CopyButton.ImageIndex = 1;
            this.CopyButton.Name = "CopyButton";
            // 
            // PasteButton
            // 
            this.PasteButton.Id = 2;
            this.PasteButton.ImageIndex = 8;
            this.PasteButton.Name = "PasteButton";
            // 
            // AddRowButton
            // 
            this.AddRowButton.Glyph = ((System.Drawing.Image)(resources.GetObject("AddRowButton.Glyph")));
            this.AddRowButton.Id = 3;
            this.AddRowButton.Name = "AddRowButton";
            // 
            // InsertRowButton
            // 
            this.InsertRowButton.Glyph = ((System.Drawing.Image)(resources.GetObject("InsertRowButton.Glyph")));
            this.InsertRowButton.Id = 4;
            this.InsertRowButton.Name = "InsertRowButton";
            // 
            // DeleteRowButton
            // 
            this.DeleteRowButton.Glyph = ((System.Drawing.Image)(resources.GetObject("DeleteRowButton.Glyph")));
            this.DeleteRowButton.Id = 5;
            this.DeleteRowButton.Name = "DeleteRowButton";
            // 
            // SetAsDefaultButton
            // 
            this.SetAsDefaultButton.Glyph = ((System.Drawing.Image)(resources.GetObject("SetAsDefaultButton.Glyph")));
            this.SetAsDefaultButton.Id = 7;
            this.SetAsDefaultButton.Name = "SetAsDefaultButton";
            // 
            // CuPassiveTopStochastLabel
            // 
            resources.ApplyResources(this.CuPassiveTopStochastLabel, "CuPassiveTopStochastLabel");
            this.CuPassiveTopStochastLabel.Name = "CuPassiveTopStochastLabel";
            // 
            // CuPassiveBottomStochastEdit
            // 
            resources.ApplyResources(this.CuPassiveBottomStochastEdit, "CuPassiveBottomStochastEdit");
            this.CuPassiveBottomStochastEdit.MenuManager = this.MaterialEditorBarManager;
            this.CuPassiveBottomStochastEdit.Name = "CuPassiveBottomStochastEdit";
            this.CuPassiveBottomStochastEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.CuPassiveBottomStochastEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.CuPassiveBottomStochastEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("CuPassiveBottomStochastEdit.Properties.Buttons"))))});
            // 
            // CuPassiveBottomStochastLabel
            // 
            resources.ApplyResources(this.CuPassiveBottomStochastLabel, "CuPassiveBottomStochastLabel");
            this.CuPassiveBottomStochastLabel.Name = "CuPassiveBottomStochastLabel";
            // 
            // CuActiveTopStochastEdit
            // 
            resources.ApplyResources(this.CuActiveTopStochastEdit, "CuActiveTopStochastEdit");
            this.CuActiveTopStochastEdit.MenuManager = this.MaterialEditorBarManager;
            this.CuActiveTopStochastEdit.Name = "CuActiveTopStochastEdit";
            this.CuActiveTopStochastEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.CuActiveTopStochastEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.CuActiveTopStochastEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("CuActiveTopStochastEdit.Properties.Buttons"))))});
            // 
            // CuActiveTopStochastLabel
            // 
            resources.ApplyResources(this.CuActiveTopStochastLabel, "CuActiveTopStochastLabel");
            this.CuActiveTopStochastLabel.Name = "CuActiveTopStochastLabel";
            // 
            // CuActiveBottomStochastEdit
            // 
            resources.ApplyResources(this.CuActiveBottomStochastEdit, "CuActiveBottomStochastEdit");
            this.CuActiveBottomStochastEdit.MenuManager = this.MaterialEditorBarManager;
            this.CuActiveBottomStochastEdit.Name = "CuActiveBottomStochastEdit";
            this.CuActiveBottomStochastEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.CuActiveBottomStochastEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.CuActiveBottomStochastEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("CuActiveBottomStochastEdit.Properties.Buttons"))))});
            // 
            // CuActiveBottomStochastLabel
            // 
            resources.ApplyResources(this.CuActiveBottomStochastLabel, "CuActiveBottomStochastLabel");
            this.CuActiveBottomStochastLabel.Name = "CuActiveBottomStochastLabel";
            // 
            // WhitesStochastEdit
            // 
            resources.ApplyResources(this.WhitesStochastEdit, "WhitesStochastEdit");
            this.WhitesStochastEdit.MenuManager = this.MaterialEditorBarManager;
            this.WhitesStochastEdit.Name = "WhitesStochastEdit";
            this.WhitesStochastEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.WhitesStochastEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.WhitesStochastEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("WhitesStochastEdit.Properties.Buttons"))))});
            // 
            // WhitesStochastLabel
            // 
            resources.ApplyResources(this.WhitesStochastLabel, "WhitesStochastLabel");
            this.WhitesStochastLabel.Name = "WhitesStochastLabel";
            // 
            // D70StochastEdit
            // 
            resources.ApplyResources(this.D70StochastEdit, "D70StochastEdit");
            this.D70StochastEdit.MenuManager = this.MaterialEditorBarManager;
            this.D70StochastEdit.Name = "D70StochastEdit";
            this.D70StochastEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.D70StochastEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.D70StochastEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("D70StochastEdit.Properties.Buttons"))))});
            // 
            // D70StochastLabel
            // 
            resources.ApplyResources(this.D70StochastLabel, "D70StochastLabel");
            this.D70StochastLabel.Name = "D70StochastLabel";
            // 
            // PermeabilityStochastEdit
            // 
            resources.ApplyResources(this.PermeabilityStochastEdit, "PermeabilityStochastEdit");
            this.PermeabilityStochastEdit.MenuManager = this.MaterialEditorBarManager;
            this.PermeabilityStochastEdit.Name = "PermeabilityStochastEdit";
            this.PermeabilityStochastEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.PermeabilityStochastEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.PermeabilityStochastEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("PermeabilityStochastEdit.Properties.Buttons"))))});
            // 
            // PermeabilityStochastLabel
            // 
            resources.ApplyResources(this.PermeabilityStochastLabel, "PermeabilityStochastLabel");
            this.PermeabilityStochastLabel.Name = "PermeabilityStochastLabel";
            // 
            // BeddingAngleStochastEdit
            // 
            resources.ApplyResources(this.BeddingAngleStochastEdit, "BeddingAngleStochastEdit");
            this.BeddingAngleStochastEdit.MenuManager = this.MaterialEditorBarManager;
            this.BeddingAngleStochastEdit.Name = "BeddingAngleStochastEdit";
            this.BeddingAngleStochastEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.BeddingAngleStochastEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.BeddingAngleStochastEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("BeddingAngleStochastEdit.Properties.Buttons"))))});
            // 
            // BeddingAngleStochastLabel
            // 
            resources.ApplyResources(this.BeddingAngleStochastLabel, "BeddingAngleStochastLabel");
            this.BeddingAngleStochastLabel.Name = "BeddingAngleStochastLabel";
            // 
            // RatioCuPcStochastEdit
            // 
            resources.ApplyResources(this.RatioCuPcStochastEdit, "RatioCuPcStochastEdit");
            this.RatioCuPcStochastEdit.MenuManager = this.MaterialEditorBarManager;
            this.RatioCuPcStochastEdit.Name = "RatioCuPcStochastEdit";
            this.RatioCuPcStochastEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.RatioCuPcStochastEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.RatioCuPcStochastEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("RatioCuPcStochastEdit.Properties.Buttons"))))});
            // 
            // RatioCuPcStochastLabel
            // 
            resources.ApplyResources(this.RatioCuPcStochastLabel, "RatioCuPcStochastLabel");
            this.RatioCuPcStochastLabel.Name = "RatioCuPcStochastLabel";
            // 
            // CuGradientStochastEdit
            // 
            resources.ApplyResources(this.CuGradientStochastEdit, "CuGradientStochastEdit");
            this.CuGradientStochastEdit.MenuManager = this.MaterialEditorBarManager;
            this.CuGradientStochastEdit.Name = "CuGradientStochastEdit";
            this.CuGradientStochastEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.CuGradientStochastEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.CuGradientStochastEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("CuGradientStochastEdit.Properties.Buttons"))))});
            // 
            // CuGradientStochastLabel
            // 
            resources.ApplyResources(this.CuGradientStochastLabel, "CuGradientStochastLabel");
            this.CuGradientStochastLabel.Name = "CuGradientStochastLabel";
            // 
            // CuTopStochastEdit
            // 
            resources.ApplyResources(this.CuTopStochastEdit, "CuTopStochastEdit");
            this.CuTopStochastEdit.MenuManager = this.MaterialEditorBarManager;
            this.CuTopStochastEdit.Name = "CuTopStochastEdit";
            this.CuTopStochastEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.CuTopStochastEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.CuTopStochastEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("CuTopStochastEdit.Properties.Buttons"))))});
            // 
            // CuTopStochastLabel
            // 
            resources.ApplyResources(this.CuTopStochastLabel, "CuTopStochastLabel");
            this.CuTopStochastLabel.Name = "CuTopStochastLabel";
            // 
            // CuBottomStochastEdit
            // 
            resources.ApplyResources(this.CuBottomStochastEdit, "CuBottomStochastEdit");
            this.CuBottomStochastEdit.MenuManager = this.MaterialEditorBarManager;
            this.CuBottomStochastEdit.Name = "CuBottomStochastEdit";
            this.CuBottomStochastEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.CuBottomStochastEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.CuBottomStochastEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("CuBottomStochastEdit.Properties.Buttons"))))});
            // 
            // CuBottomStochastLabel
            // 
            resources.ApplyResources(this.CuBottomStochastLabel, "CuBottomStochastLabel");
            this.CuBottomStochastLabel.Name = "CuBottomStochastLabel";
            // 
            // POPStochastEdit
            // 
            resources.ApplyResources(this.POPStochastEdit, "POPStochastEdit");
            this.POPStochastEdit.MenuManager = this.MaterialEditorBarManager;
            this.POPStochastEdit.Name = "POPStochastEdit";
            this.POPStochastEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.POPStochastEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.POPStochastEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("POPStochastEdit.Properties.Buttons"))))});
            // 
            // FrictionAngleStochastEdit
            // 
            resources.ApplyResources(this.FrictionAngleStochastEdit, "FrictionAngleStochastEdit");
            this.FrictionAngleStochastEdit.MenuManager = this.MaterialEditorBarManager;
            this.FrictionAngleStochastEdit.Name = "FrictionAngleStochastEdit";
            this.FrictionAngleStochastEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.FrictionAngleStochastEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.FrictionAngleStochastEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("FrictionAngleStochastEdit.Properties.Buttons"))))});
            // 
            // CohesionStochastEdit
            // 
            resources.ApplyResources(this.CohesionStochastEdit, "CohesionStochastEdit");
            this.CohesionStochastEdit.MenuManager = this.MaterialEditorBarManager;
            this.CohesionStochastEdit.Name = "CohesionStochastEdit";
            this.CohesionStochastEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.CohesionStochastEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.CohesionStochastEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("CohesionStochastEdit.Properties.Buttons"))))});
            // 
            // POPStochastLabel
            // 
            resources.ApplyResources(this.POPStochastLabel, "POPStochastLabel");
            this.POPStochastLabel.Name = "POPStochastLabel";
            // 
            // CohesionStochastLabel
            // 
            resources.ApplyResources(this.CohesionStochastLabel, "CohesionStochastLabel");
            this.CohesionStochastLabel.Name = "CohesionStochastLabel";
            // 
            // FrictionStochastLabel
            // 
            resources.ApplyResources(this.FrictionStochastLabel, "FrictionStochastLabel");
            this.FrictionStochastLabel.Name = "FrictionStochastLabel";
            // 
            // SoilPropertiesGroup
            // 
            this.SoilPropertiesGroup.Controls.Add(this.CuLabel);
            this.SoilPropertiesGroup.Controls.Add(this.CuEdit);
            this.SoilPropertiesGroup.Controls.Add(this.UsePopCheckEdit);
            this.SoilPropertiesGroup.Controls.Add(this.StrengthIncreaseExponentLabel);
            this.SoilPropertiesGroup.Controls.Add(this.StrengthIncreaseExponentEdit);
            this.SoilPropertiesGroup.Controls.Add(this.CuPassiveBottomValue);
            this.SoilPropertiesGroup.Controls.Add(this.CuPassiveTopValue);
            this.SoilPropertiesGroup.Controls.Add(this.CuPassiveBottomLabel);
            this.SoilPropertiesGroup.Controls.Add(this.CuPassiveTopLabel);
            this.SoilPropertiesGroup.Controls.Add(this.CuActiveBottomValue);
            this.SoilPropertiesGroup.Controls.Add(this.CuActiveTopValue);
            this.SoilPropertiesGroup.Controls.Add(this.CuActiveBottomLabel);
            this.SoilPropertiesGroup.Controls.Add(this.CuActiveTopLabel);
            this.SoilPropertiesGroup.Controls.Add(this.GroundEdit);
            this.SoilPropertiesGroup.Controls.Add(this.GroundLabel);
            this.SoilPropertiesGroup.Controls.Add(this.EModSpinner);
            this.SoilPropertiesGroup.Controls.Add(this.WhitesLabel);
            this.SoilPropertiesGroup.Controls.Add(this.WhitesEdit);
            this.SoilPropertiesGroup.Controls.Add(this.D70Label);
            this.SoilPropertiesGroup.Controls.Add(this.D70Edit);
            this.SoilPropertiesGroup.Controls.Add(this.PermeabilityLabel);
            this.SoilPropertiesGroup.Controls.Add(this.PermeabilityEdit);
            this.SoilPropertiesGroup.Controls.Add(this.BeddingAngleLabel);
            this.SoilPropertiesGroup.Controls.Add(this.BeddingAngleEdit);
            this.SoilPropertiesGroup.Controls.Add(this.EModLabel);
            this.SoilPropertiesGroup.Controls.Add(this.BondStressTableValue);
            this.SoilPropertiesGroup.Controls.Add(this.BondStressTableLabel);
            this.SoilPropertiesGroup.Controls.Add(this.RatioCuPcValue);
            this.SoilPropertiesGroup.Controls.Add(this.RatioCuPcLabel);
            this.SoilPropertiesGroup.Controls.Add(this.POPValue);
            this.SoilPropertiesGroup.Controls.Add(this.POPLabel);
            this.SoilPropertiesGroup.Controls.Add(this.CuTopValue);
            this.SoilPropertiesGroup.Controls.Add(this.CuGradientValue);
            this.SoilPropertiesGroup.Controls.Add(this.StressTableValue);
            this.SoilPropertiesGroup.Controls.Add(this.CuTopLabel);
            this.SoilPropertiesGroup.Controls.Add(this.CuGradientLabel);
            this.SoilPropertiesGroup.Controls.Add(this.CuBottomLabel);
            this.SoilPropertiesGroup.Controls.Add(this.StressTableLabel);
            this.SoilPropertiesGroup.Controls.Add(this.CohesionValue);
            this.SoilPropertiesGroup.Controls.Add(this.CohesionLabel);
            this.SoilPropertiesGroup.Controls.Add(this.FrictionAngleValue);
            this.SoilPropertiesGroup.Controls.Add(this.FrictionAngleLabel);
            this.SoilPropertiesGroup.Controls.Add(this.CuBottomValue);
            resources.ApplyResources(this.SoilPropertiesGroup, "SoilPropertiesGroup");
            this.SoilPropertiesGroup.Name = "SoilPropertiesGroup";
            // 
            // UsePopCheckEdit
            // 
            resources.ApplyResources(this.UsePopCheckEdit, "UsePopCheckEdit");
            this.UsePopCheckEdit.Name = "UsePopCheckEdit";
            this.UsePopCheckEdit.Properties.Caption = resources.GetString("UsePopCheckEdit.Properties.Caption");
            // 
            // StrengthIncreaseExponentLabel
            // 
            resources.ApplyResources(this.StrengthIncreaseExponentLabel, "StrengthIncreaseExponentLabel");
            this.StrengthIncreaseExponentLabel.Name = "StrengthIncreaseExponentLabel";
            // 
            // StrengthIncreaseExponentEdit
            // 
            resources.ApplyResources(this.StrengthIncreaseExponentEdit, "StrengthIncreaseExponentEdit");
            this.StrengthIncreaseExponentEdit.Name = "StrengthIncreaseExponentEdit";
            this.StrengthIncreaseExponentEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("StrengthIncreaseExponentEdit.Properties.Buttons"))), resources.GetString("StrengthIncreaseExponentEdit.Properties.Buttons1"), ((int)(resources.GetObject("StrengthIncreaseExponentEdit.Properties.Buttons2"))), ((bool)(resources.GetObject("StrengthIncreaseExponentEdit.Properties.Buttons3"))), ((bool)(resources.GetObject("StrengthIncreaseExponentEdit.Properties.Buttons4"))), ((bool)(resources.GetObject("StrengthIncreaseExponentEdit.Properties.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("StrengthIncreaseExponentEdit.Properties.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("StrengthIncreaseExponentEdit.Properties.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, resources.GetString("StrengthIncreaseExponentEdit.Properties.Buttons8"), resources.GetObject("StrengthIncreaseExponentEdit.Properties.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("StrengthIncreaseExponentEdit.Properties.Buttons10"))), ((bool)(resources.GetObject("StrengthIncreaseExponentEdit.Properties.Buttons11"))))});
            // 
            // CuPassiveBottomValue
            // 
            resources.ApplyResources(this.CuPassiveBottomValue, "CuPassiveBottomValue");
            this.CuPassiveBottomValue.Name = "CuPassiveBottomValue";
            this.CuPassiveBottomValue.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("CuPassiveBottomValue.Properties.Buttons"))), resources.GetString("CuPassiveBottomValue.Properties.Buttons1"), ((int)(resources.GetObject("CuPassiveBottomValue.Properties.Buttons2"))), ((bool)(resources.GetObject("CuPassiveBottomValue.Properties.Buttons3"))), ((bool)(resources.GetObject("CuPassiveBottomValue.Properties.Buttons4"))), ((bool)(resources.GetObject("CuPassiveBottomValue.Properties.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("CuPassiveBottomValue.Properties.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("CuPassiveBottomValue.Properties.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject2, resources.GetString("CuPassiveBottomValue.Properties.Buttons8"), resources.GetObject("CuPassiveBottomValue.Properties.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("CuPassiveBottomValue.Properties.Buttons10"))), ((bool)(resources.GetObject("CuPassiveBottomValue.Properties.Buttons11"))))});
            // 
            // CuPassiveTopValue
            // 
            resources.ApplyResources(this.CuPassiveTopValue, "CuPassiveTopValue");
            this.CuPassiveTopValue.Name = "CuPassiveTopValue";
            this.CuPassiveTopValue.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("CuPassiveTopValue.Properties.Buttons"))), resources.GetString("CuPassiveTopValue.Properties.Buttons1"), ((int)(resources.GetObject("CuPassiveTopValue.Properties.Buttons2"))), ((bool)(resources.GetObject("CuPassiveTopValue.Properties.Buttons3"))), ((bool)(resources.GetObject("CuPassiveTopValue.Properties.Buttons4"))), ((bool)(resources.GetObject("CuPassiveTopValue.Properties.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("CuPassiveTopValue.Properties.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("CuPassiveTopValue.Properties.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject3, resources.GetString("CuPassiveTopValue.Properties.Buttons8"), resources.GetObject("CuPassiveTopValue.Properties.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("CuPassiveTopValue.Properties.Buttons10"))), ((bool)(resources.GetObject("CuPassiveTopValue.Properties.Buttons11"))))});
            // 
            // CuPassiveBottomLabel
            // 
            resources.ApplyResources(this.CuPassiveBottomLabel, "CuPassiveBottomLabel");
            this.CuPassiveBottomLabel.Name = "CuPassiveBottomLabel";
            // 
            // CuPassiveTopLabel
            // 
            resources.ApplyResources(this.CuPassiveTopLabel, "CuPassiveTopLabel");
            this.CuPassiveTopLabel.Name = "CuPassiveTopLabel";
            // 
            // CuActiveBottomValue
            // 
            resources.ApplyResources(this.CuActiveBottomValue, "CuActiveBottomValue");
            this.CuActiveBottomValue.Name = "CuActiveBottomValue";
            this.CuActiveBottomValue.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("CuActiveBottomValue.Properties.Buttons"))), resources.GetString("CuActiveBottomValue.Properties.Buttons1"), ((int)(resources.GetObject("CuActiveBottomValue.Properties.Buttons2"))), ((bool)(resources.GetObject("CuActiveBottomValue.Properties.Buttons3"))), ((bool)(resources.GetObject("CuActiveBottomValue.Properties.Buttons4"))), ((bool)(resources.GetObject("CuActiveBottomValue.Properties.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("CuActiveBottomValue.Properties.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("CuActiveBottomValue.Properties.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject4, resources.GetString("CuActiveBottomValue.Properties.Buttons8"), resources.GetObject("CuActiveBottomValue.Properties.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("CuActiveBottomValue.Properties.Buttons10"))), ((bool)(resources.GetObject("CuActiveBottomValue.Properties.Buttons11"))))});
            // 
            // CuActiveTopValue
            // 
            resources.ApplyResources(this.CuActiveTopValue, "CuActiveTopValue");
            this.CuActiveTopValue.Name = "CuActiveTopValue";
            this.CuActiveTopValue.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("CuActiveTopValue.Properties.Buttons"))), resources.GetString("CuActiveTopValue.Properties.Buttons1"), ((int)(resources.GetObject("CuActiveTopValue.Properties.Buttons2"))), ((bool)(resources.GetObject("CuActiveTopValue.Properties.Buttons3"))), ((bool)(resources.GetObject("CuActiveTopValue.Properties.Buttons4"))), ((bool)(resources.GetObject("CuActiveTopValue.Properties.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("CuActiveTopValue.Properties.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("CuActiveTopValue.Properties.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject5, resources.GetString("CuActiveTopValue.Properties.Buttons8"), resources.GetObject("CuActiveTopValue.Properties.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("CuActiveTopValue.Properties.Buttons10"))), ((bool)(resources.GetObject("CuActiveTopValue.Properties.Buttons11"))))});
            // 
            // CuActiveBottomLabel
            // 
            resources.ApplyResources(this.CuActiveBottomLabel, "CuActiveBottomLabel");
            this.CuActiveBottomLabel.Name = "CuActiveBottomLabel";
            // 
            // CuActiveTopLabel
            // 
            resources.ApplyResources(this.CuActiveTopLabel, "CuActiveTopLabel");
            this.CuActiveTopLabel.Name = "CuActiveTopLabel";
            // 
            // GroundEdit
            // 
            resources.ApplyResources(this.GroundEdit, "GroundEdit");
            this.GroundEdit.Name = "GroundEdit";
            this.GroundEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.GroundEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.GroundEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("GroundEdit.Properties.Buttons"))))});
            this.GroundEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // GroundLabel
            // 
            resources.ApplyResources(this.GroundLabel, "GroundLabel");
            this.GroundLabel.Name = "GroundLabel";

            // 
            // EModSpinner
            // 
            resources.ApplyResources(this.EModSpinner, "EModSpinner");
            this.EModSpinner.Name = "EModSpinner";
            this.EModSpinner.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("EModSpinner.Properties.Buttons"))), resources.GetString("EModSpinner.Properties.Buttons1"), ((int)(resources.GetObject("EModSpinner.Properties.Buttons2"))), ((bool)(resources.GetObject("EModSpinner.Properties.Buttons3"))), ((bool)(resources.GetObject("EModSpinner.Properties.Buttons4"))), ((bool)(resources.GetObject("EModSpinner.Properties.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("EModSpinner.Properties.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("EModSpinner.Properties.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject6, resources.GetString("EModSpinner.Properties.Buttons8"), resources.GetObject("EModSpinner.Properties.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("EModSpinner.Properties.Buttons10"))), ((bool)(resources.GetObject("EModSpinner.Properties.Buttons11"))))});
            // 
            // WhitesLabel
            // 
            resources.ApplyResources(this.WhitesLabel, "WhitesLabel");
            this.WhitesLabel.Name = "WhitesLabel";
            // 
            // WhitesEdit
            // 
            resources.ApplyResources(this.WhitesEdit, "WhitesEdit");
            this.WhitesEdit.Name = "WhitesEdit";
            this.WhitesEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("WhitesEdit.Properties.Buttons"))), resources.GetString("WhitesEdit.Properties.Buttons1"), ((int)(resources.GetObject("WhitesEdit.Properties.Buttons2"))), ((bool)(resources.GetObject("WhitesEdit.Properties.Buttons3"))), ((bool)(resources.GetObject("WhitesEdit.Properties.Buttons4"))), ((bool)(resources.GetObject("WhitesEdit.Properties.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("WhitesEdit.Properties.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("WhitesEdit.Properties.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject7, resources.GetString("WhitesEdit.Properties.Buttons8"), resources.GetObject("WhitesEdit.Properties.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("WhitesEdit.Properties.Buttons10"))), ((bool)(resources.GetObject("WhitesEdit.Properties.Buttons11"))))});
            // 
            // D70Label
            // 
            resources.ApplyResources(this.D70Label, "D70Label");
            this.D70Label.Name = "D70Label";
            // 
            // D70Edit
            // 
            resources.ApplyResources(this.D70Edit, "D70Edit");
            this.D70Edit.Name = "D70Edit";
            this.D70Edit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("D70Edit.Properties.Buttons"))), resources.GetString("D70Edit.Properties.Buttons1"), ((int)(resources.GetObject("D70Edit.Properties.Buttons2"))), ((bool)(resources.GetObject("D70Edit.Properties.Buttons3"))), ((bool)(resources.GetObject("D70Edit.Properties.Buttons4"))), ((bool)(resources.GetObject("D70Edit.Properties.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("D70Edit.Properties.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("D70Edit.Properties.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject8, resources.GetString("D70Edit.Properties.Buttons8"), resources.GetObject("D70Edit.Properties.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("D70Edit.Properties.Buttons10"))), ((bool)(resources.GetObject("D70Edit.Properties.Buttons11"))))});
            // 
            // PermeabilityLabel
            // 
            resources.ApplyResources(this.PermeabilityLabel, "PermeabilityLabel");
            this.PermeabilityLabel.Name = "PermeabilityLabel";
            // 
            // PermeabilityEdit
            // 
            resources.ApplyResources(this.PermeabilityEdit, "PermeabilityEdit");
            this.PermeabilityEdit.Name = "PermeabilityEdit";
            this.PermeabilityEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("PermeabilityEdit.Properties.Buttons"))), resources.GetString("PermeabilityEdit.Properties.Buttons1"), ((int)(resources.GetObject("PermeabilityEdit.Properties.Buttons2"))), ((bool)(resources.GetObject("PermeabilityEdit.Properties.Buttons3"))), ((bool)(resources.GetObject("PermeabilityEdit.Properties.Buttons4"))), ((bool)(resources.GetObject("PermeabilityEdit.Properties.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("PermeabilityEdit.Properties.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("PermeabilityEdit.Properties.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject9, resources.GetString("PermeabilityEdit.Properties.Buttons8"), resources.GetObject("PermeabilityEdit.Properties.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("PermeabilityEdit.Properties.Buttons10"))), ((bool)(resources.GetObject("PermeabilityEdit.Properties.Buttons11"))))});
            // 
            // BeddingAngleLabel
            // 
            resources.ApplyResources(this.BeddingAngleLabel, "BeddingAngleLabel");
            this.BeddingAngleLabel.Name = "BeddingAngleLabel";
            // 
            // BeddingAngleEdit
            // 
            resources.ApplyResources(this.BeddingAngleEdit, "BeddingAngleEdit");
            this.BeddingAngleEdit.Name = "BeddingAngleEdit";
            this.BeddingAngleEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("BeddingAngleEdit.Properties.Buttons"))), resources.GetString("BeddingAngleEdit.Properties.Buttons1"), ((int)(resources.GetObject("BeddingAngleEdit.Properties.Buttons2"))), ((bool)(resources.GetObject("BeddingAngleEdit.Properties.Buttons3"))), ((bool)(resources.GetObject("BeddingAngleEdit.Properties.Buttons4"))), ((bool)(resources.GetObject("BeddingAngleEdit.Properties.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("BeddingAngleEdit.Properties.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("BeddingAngleEdit.Properties.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject10, resources.GetString("BeddingAngleEdit.Properties.Buttons8"), resources.GetObject("BeddingAngleEdit.Properties.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("BeddingAngleEdit.Properties.Buttons10"))), ((bool)(resources.GetObject("BeddingAngleEdit.Properties.Buttons11"))))});
            // 
            // EModLabel
            // 
            resources.ApplyResources(this.EModLabel, "EModLabel");
            this.EModLabel.Name = "EModLabel";
            // 
            // BondStressTableValue
            // 
            resources.ApplyResources(this.BondStressTableValue, "BondStressTableValue");
            this.BondStressTableValue.Name = "BondStressTableValue";
            this.BondStressTableValue.Properties.Appearance.Options.UseTextOptions = true;
            this.BondStressTableValue.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.BondStressTableValue.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("BondStressTableValue.Properties.Buttons")))),
            });
            this.BondStressTableValue.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // BondStressTableLabel
            // 
            resources.ApplyResources(this.BondStressTableLabel, "BondStressTableLabel");
            this.BondStressTableLabel.Name = "BondStressTableLabel";
            // 
            // RatioCuPcValue
            // 
            resources.ApplyResources(this.RatioCuPcValue, "RatioCuPcValue");
            this.RatioCuPcValue.Name = "RatioCuPcValue";
            this.RatioCuPcValue.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("RatioCuPcValue.Properties.Buttons"))), resources.GetString("RatioCuPcValue.Properties.Buttons1"), ((int)(resources.GetObject("RatioCuPcValue.Properties.Buttons2"))), ((bool)(resources.GetObject("RatioCuPcValue.Properties.Buttons3"))), ((bool)(resources.GetObject("RatioCuPcValue.Properties.Buttons4"))), ((bool)(resources.GetObject("RatioCuPcValue.Properties.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("RatioCuPcValue.Properties.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("RatioCuPcValue.Properties.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject11, resources.GetString("RatioCuPcValue.Properties.Buttons8"), resources.GetObject("RatioCuPcValue.Properties.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("RatioCuPcValue.Properties.Buttons10"))), ((bool)(resources.GetObject("RatioCuPcValue.Properties.Buttons11"))))});
            // 
            // RatioCuPcLabel
            // 
            resources.ApplyResources(this.RatioCuPcLabel, "RatioCuPcLabel");
            this.RatioCuPcLabel.Name = "RatioCuPcLabel";
            // 
            // POPValue
            // 
            resources.ApplyResources(this.POPValue, "POPValue");
            this.POPValue.Name = "POPValue";
            this.POPValue.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("POPValue.Properties.Buttons"))), resources.GetString("POPValue.Properties.Buttons1"), ((int)(resources.GetObject("POPValue.Properties.Buttons2"))), ((bool)(resources.GetObject("POPValue.Properties.Buttons3"))), ((bool)(resources.GetObject("POPValue.Properties.Buttons4"))), ((bool)(resources.GetObject("POPValue.Properties.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("POPValue.Properties.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("POPValue.Properties.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject12, resources.GetString("POPValue.Properties.Buttons8"), resources.GetObject("POPValue.Properties.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("POPValue.Properties.Buttons10"))), ((bool)(resources.GetObject("POPValue.Properties.Buttons11"))))});
            // 
            // POPLabel
            // 
            resources.ApplyResources(this.POPLabel, "POPLabel");
            this.POPLabel.Name = "POPLabel";
            // 
            // CuTopValue
            // 
            resources.ApplyResources(this.CuTopValue, "CuTopValue");
            this.CuTopValue.Name = "CuTopValue";
            this.CuTopValue.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("CuTopValue.Properties.Buttons"))), resources.GetString("CuTopValue.Properties.Buttons1"), ((int)(resources.GetObject("CuTopValue.Properties.Buttons2"))), ((bool)(resources.GetObject("CuTopValue.Properties.Buttons3"))), ((bool)(resources.GetObject("CuTopValue.Properties.Buttons4"))), ((bool)(resources.GetObject("CuTopValue.Properties.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("CuTopValue.Properties.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("CuTopValue.Properties.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject13, resources.GetString("CuTopValue.Properties.Buttons8"), resources.GetObject("CuTopValue.Properties.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("CuTopValue.Properties.Buttons10"))), ((bool)(resources.GetObject("CuTopValue.Properties.Buttons11"))))});

            // 
            // CuGradientValue
            // 
            resources.ApplyResources(this.CuGradientValue, "CuGradientValue");
            this.CuGradientValue.Name = "CuGradientValue";
            this.CuGradientValue.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("CuGradientValue.Properties.Buttons"))), resources.GetString("CuGradientValue.Properties.Buttons1"), ((int)(resources.GetObject("CuGradientValue.Properties.Buttons2"))), ((bool)(resources.GetObject("CuGradientValue.Properties.Buttons3"))), ((bool)(resources.GetObject("CuGradientValue.Properties.Buttons4"))), ((bool)(resources.GetObject("CuGradientValue.Properties.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("CuGradientValue.Properties.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("CuGradientValue.Properties.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject14, resources.GetString("CuGradientValue.Properties.Buttons8"), resources.GetObject("CuGradientValue.Properties.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("CuGradientValue.Properties.Buttons10"))), ((bool)(resources.GetObject("CuGradientValue.Properties.Buttons11"))))});
            // 
            // StressTableValue
            // 
            resources.ApplyResources(this.StressTableValue, "StressTableValue");
            this.StressTableValue.Name = "StressTableValue";
            this.StressTableValue.Properties.Appearance.Options.UseTextOptions = true;
            this.StressTableValue.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.StressTableValue.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("StressTableValue.Properties.Buttons"))))});
            this.StressTableValue.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // CuTopLabel
            // 
            resources.ApplyResources(this.CuTopLabel, "CuTopLabel");
            this.CuTopLabel.Name = "CuTopLabel";
            // 
            // CuGradientLabel
            // 
            resources.ApplyResources(this.CuGradientLabel, "CuGradientLabel");
            this.CuGradientLabel.Name = "CuGradientLabel";
            // 
            // CuBottomLabel
            // 
            resources.ApplyResources(this.CuBottomLabel, "CuBottomLabel");
            this.CuBottomLabel.Name = "CuBottomLabel";
            // 
            // StressTableLabel
            // 
            resources.ApplyResources(this.StressTableLabel, "StressTableLabel");
            this.StressTableLabel.Name = "StressTableLabel";
            // 
            // CohesionValue
            // 
            resources.ApplyResources(this.CohesionValue, "CohesionValue");
            this.CohesionValue.Name = "CohesionValue";
            this.CohesionValue.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("CohesionValue.Properties.Buttons"))), resources.GetString("CohesionValue.Properties.Buttons1"), ((int)(resources.GetObject("CohesionValue.Properties.Buttons2"))), ((bool)(resources.GetObject("CohesionValue.Properties.Buttons3"))), ((bool)(resources.GetObject("CohesionValue.Properties.Buttons4"))), ((bool)(resources.GetObject("CohesionValue.Properties.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("CohesionValue.Properties.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("CohesionValue.Properties.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject15, resources.GetString("CohesionValue.Properties.Buttons8"), resources.GetObject("CohesionValue.Properties.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("CohesionValue.Properties.Buttons10"))), ((bool)(resources.GetObject("CohesionValue.Properties.Buttons11"))))});
            // 
            // CohesionLabel
            // 
            resources.ApplyResources(this.CohesionLabel, "CohesionLabel");
            this.CohesionLabel.Name = "CohesionLabel";
            // 
            // FrictionAngleValue
            // 
            resources.ApplyResources(this.FrictionAngleValue, "FrictionAngleValue");
            this.FrictionAngleValue.Name = "FrictionAngleValue";
            this.FrictionAngleValue.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("FrictionAngleValue.Properties.Buttons"))), resources.GetString("FrictionAngleValue.Properties.Buttons1"), ((int)(resources.GetObject("FrictionAngleValue.Properties.Buttons2"))), ((bool)(resources.GetObject("FrictionAngleValue.Properties.Buttons3"))), ((bool)(resources.GetObject("FrictionAngleValue.Properties.Buttons4"))), ((bool)(resources.GetObject("FrictionAngleValue.Properties.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("FrictionAngleValue.Properties.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("FrictionAngleValue.Properties.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject16, resources.GetString("FrictionAngleValue.Properties.Buttons8"), resources.GetObject("FrictionAngleValue.Properties.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("FrictionAngleValue.Properties.Buttons10"))), ((bool)(resources.GetObject("FrictionAngleValue.Properties.Buttons11"))))});

            // 
            // FrictionAngleLabel
            // 
            resources.ApplyResources(this.FrictionAngleLabel, "FrictionAngleLabel");
            this.FrictionAngleLabel.Name = "FrictionAngleLabel";
            // 
            // CuBottomValue
            // 
            resources.ApplyResources(this.CuBottomValue, "CuBottomValue");
            this.CuBottomValue.Name = "CuBottomValue";
            this.CuBottomValue.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("CuBottomValue.Properties.Buttons"))), resources.GetString("CuBottomValue.Properties.Buttons1"), ((int)(resources.GetObject("CuBottomValue.Properties.Buttons2"))), ((bool)(resources.GetObject("CuBottomValue.Properties.Buttons3"))), ((bool)(resources.GetObject("CuBottomValue.Properties.Buttons4"))), ((bool)(resources.GetObject("CuBottomValue.Properties.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("CuBottomValue.Properties.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("CuBottomValue.Properties.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject17, resources.GetString("CuBottomValue.Properties.Buttons8"), resources.GetObject("CuBottomValue.Properties.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("CuBottomValue.Properties.Buttons10"))), ((bool)(resources.GetObject("CuBottomValue.Properties.Buttons11"))))});
            // 
            // SoilModelsGroup
            // 
            resources.ApplyResources(this.SoilModelsGroup, "SoilModelsGroup");
            this.SoilModelsGroup.Controls.Add(this.DilatancyValue);
            this.SoilModelsGroup.Controls.Add(this.DilatancyLabel);
            this.SoilModelsGroup.Controls.Add(this.SoilGroupLabel);
            this.SoilModelsGroup.Controls.Add(this.SoilGroupEdit);
            this.SoilModelsGroup.Controls.Add(this.UseDefaultProbabilisticValuesCheckEdit);
            this.SoilModelsGroup.Controls.Add(this.UseDefaultShearStrengthInputCheckEdit);
            this.SoilModelsGroup.Controls.Add(this.UseDefaultShearStrengthModelCheckEdit);
            this.SoilModelsGroup.Controls.Add(this.ShearStrengthInputLabel);
            this.SoilModelsGroup.Controls.Add(this.ShearStrengthInputValue);
            this.SoilModelsGroup.Controls.Add(this.ShearStrengthModelValue);
            this.SoilModelsGroup.Controls.Add(this.UnitWeightDryValue);
            this.SoilModelsGroup.Controls.Add(this.UnitWeightDryLabel);
            this.SoilModelsGroup.Controls.Add(this.UnitWeightWetValue);
            this.SoilModelsGroup.Controls.Add(this.UnitWeightWetLabel);
            this.SoilModelsGroup.Controls.Add(this.ShearStrengthModelLabel);
            this.SoilModelsGroup.Name = "SoilModelsGroup";
            // 
            // DilatancyValue
            // 
            resources.ApplyResources(this.DilatancyValue, "DilatancyValue");
            this.DilatancyValue.Name = "DilatancyValue";
            this.DilatancyValue.Properties.Appearance.Options.UseTextOptions = true;
            this.DilatancyValue.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.DilatancyValue.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("DilatancyValue.Properties.Buttons")))),
            });
            this.DilatancyValue.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // DilatancyLabel
            // 
            resources.ApplyResources(this.DilatancyLabel, "DilatancyLabel");
            this.DilatancyLabel.Name = "DilatancyLabel";
            // 
            // SoilGroupLabel
            // 
            resources.ApplyResources(this.SoilGroupLabel, "SoilGroupLabel");
            this.SoilGroupLabel.Name = "SoilGroupLabel";
            // 
            // SoilGroupEdit
            // 
            resources.ApplyResources(this.SoilGroupEdit, "SoilGroupEdit");
            this.SoilGroupEdit.Name = "SoilGroupEdit";
            this.SoilGroupEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("SoilGroupEdit.Properties.Buttons"))), resources.GetString("SoilGroupEdit.Properties.Buttons1"), ((int)(resources.GetObject("SoilGroupEdit.Properties.Buttons2"))), ((bool)(resources.GetObject("SoilGroupEdit.Properties.Buttons3"))), ((bool)(resources.GetObject("SoilGroupEdit.Properties.Buttons4"))), ((bool)(resources.GetObject("SoilGroupEdit.Properties.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("SoilGroupEdit.Properties.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("SoilGroupEdit.Properties.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject18, resources.GetString("SoilGroupEdit.Properties.Buttons8"), resources.GetObject("SoilGroupEdit.Properties.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("SoilGroupEdit.Properties.Buttons10"))), ((bool)(resources.GetObject("SoilGroupEdit.Properties.Buttons11"))))});
            // 
            // UseDefaultProbabilisticValuesCheckEdit
            // 
            resources.ApplyResources(this.UseDefaultProbabilisticValuesCheckEdit, "UseDefaultProbabilisticValuesCheckEdit");
            this.UseDefaultProbabilisticValuesCheckEdit.Name = "UseDefaultProbabilisticValuesCheckEdit";
            this.UseDefaultProbabilisticValuesCheckEdit.Properties.Caption = resources.GetString("UseDefaultProbabilisticValuesCheckEdit.Properties.Caption");
            // 
            // UseDefaultShearStrengthInputCheckEdit
            // 
            resources.ApplyResources(this.UseDefaultShearStrengthInputCheckEdit, "UseDefaultShearStrengthInputCheckEdit");
            this.UseDefaultShearStrengthInputCheckEdit.Name = "UseDefaultShearStrengthInputCheckEdit";
            this.UseDefaultShearStrengthInputCheckEdit.Properties.Caption = resources.GetString("UseDefaultShearStrengthInputCheckEdit.Properties.Caption");
            // 
            // UseDefaultShearStrengthModelCheckEdit
            // 
            resources.ApplyResources(this.UseDefaultShearStrengthModelCheckEdit, "UseDefaultShearStrengthModelCheckEdit");
            this.UseDefaultShearStrengthModelCheckEdit.Name = "UseDefaultShearStrengthModelCheckEdit";
            this.UseDefaultShearStrengthModelCheckEdit.Properties.Caption = resources.GetString("UseDefaultShearStrengthModelCheckEdit.Properties.Caption");
            // 
            // ShearStrengthInputLabel
            // 
            resources.ApplyResources(this.ShearStrengthInputLabel, "ShearStrengthInputLabel");
            this.ShearStrengthInputLabel.Name = "ShearStrengthInputLabel";
            // 
            // ShearStrengthInputValue
            // 
            resources.ApplyResources(this.ShearStrengthInputValue, "ShearStrengthInputValue");
            this.ShearStrengthInputValue.Name = "ShearStrengthInputValue";
            this.ShearStrengthInputValue.Properties.Appearance.Options.UseTextOptions = true;
            this.ShearStrengthInputValue.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.ShearStrengthInputValue.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("ShearStrengthInputValue.Properties.Buttons")))),
            });
            this.ShearStrengthInputValue.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // ShearStrengthModelValue
            // 
            resources.ApplyResources(this.ShearStrengthModelValue, "ShearStrengthModelValue");
            this.ShearStrengthModelValue.Name = "ShearStrengthModelValue";
            this.ShearStrengthModelValue.Properties.Appearance.Options.UseTextOptions = true;
            this.ShearStrengthModelValue.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.ShearStrengthModelValue.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("ShearStrengthModelValue.Properties.Buttons")))),
            });
            this.ShearStrengthModelValue.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // UnitWeightDryValue
            // 
            resources.ApplyResources(this.UnitWeightDryValue, "UnitWeightDryValue");
            this.UnitWeightDryValue.Name = "UnitWeightDryValue";
            this.UnitWeightDryValue.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("UnitWeightDryValue.Properties.Buttons"))), resources.GetString("UnitWeightDryValue.Properties.Buttons1"), ((int)(resources.GetObject("UnitWeightDryValue.Properties.Buttons2"))), ((bool)(resources.GetObject("UnitWeightDryValue.Properties.Buttons3"))), ((bool)(resources.GetObject("UnitWeightDryValue.Properties.Buttons4"))), ((bool)(resources.GetObject("UnitWeightDryValue.Properties.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("UnitWeightDryValue.Properties.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("UnitWeightDryValue.Properties.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject19, resources.GetString("UnitWeightDryValue.Properties.Buttons8"), resources.GetObject("UnitWeightDryValue.Properties.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("UnitWeightDryValue.Properties.Buttons10"))), ((bool)(resources.GetObject("UnitWeightDryValue.Properties.Buttons11"))))});
            // 
            // UnitWeightDryLabel
            // 
            resources.ApplyResources(this.UnitWeightDryLabel, "UnitWeightDryLabel");
            this.UnitWeightDryLabel.Name = "UnitWeightDryLabel";
            // 
            // UnitWeightWetValue
            // 
            resources.ApplyResources(this.UnitWeightWetValue, "UnitWeightWetValue");
            this.UnitWeightWetValue.Name = "UnitWeightWetValue";
            this.UnitWeightWetValue.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("UnitWeightWetValue.Properties.Buttons"))), resources.GetString("UnitWeightWetValue.Properties.Buttons1"), ((int)(resources.GetObject("UnitWeightWetValue.Properties.Buttons2"))), ((bool)(resources.GetObject("UnitWeightWetValue.Properties.Buttons3"))), ((bool)(resources.GetObject("UnitWeightWetValue.Properties.Buttons4"))), ((bool)(resources.GetObject("UnitWeightWetValue.Properties.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("UnitWeightWetValue.Properties.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("UnitWeightWetValue.Properties.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject20, resources.GetString("UnitWeightWetValue.Properties.Buttons8"), resources.GetObject("UnitWeightWetValue.Properties.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("UnitWeightWetValue.Properties.Buttons10"))), ((bool)(resources.GetObject("UnitWeightWetValue.Properties.Buttons11"))))});
            // 
            // UnitWeightWetLabel
            // 
            resources.ApplyResources(this.UnitWeightWetLabel, "UnitWeightWetLabel");
            this.UnitWeightWetLabel.Name = "UnitWeightWetLabel";
            // 
            // ShearStrengthModelLabel
            // 
            resources.ApplyResources(this.ShearStrengthModelLabel, "ShearStrengthModelLabel");
            this.ShearStrengthModelLabel.Name = "ShearStrengthModelLabel";
            // 
            // SoilGroup
            // 
            this.SoilGroup.Controls.Add(this.NameLabel);
            this.SoilGroup.Controls.Add(this.NameValue);
            this.SoilGroup.Controls.Add(this.ColorValue);
            this.SoilGroup.Controls.Add(this.DescriptionValue);
            this.SoilGroup.Controls.Add(this.DescriptionLabel);
            resources.ApplyResources(this.SoilGroup, "SoilGroup");
            this.SoilGroup.Name = "SoilGroup";
            // 
            // NameLabel
            // 
            resources.ApplyResources(this.NameLabel, "NameLabel");
            this.NameLabel.Name = "NameLabel";
            // 
            // NameValue
            // 
            resources.ApplyResources(this.NameValue, "NameValue");
            this.NameValue.Name = "NameValue";
            // 
            // ColorValue
            // 
            resources.ApplyResources(this.ColorValue, "ColorValue");
            this.ColorValue.Name = "ColorValue";
            this.ColorValue.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("ColorValue.Properties.Buttons")))),
            });
            this.ColorValue.Properties.ColorAlignment = DevExpress.Utils.HorzAlignment.Center;
            // 
            // DescriptionValue
            // 
            resources.ApplyResources(this.DescriptionValue, "DescriptionValue");
            this.DescriptionValue.Name = "DescriptionValue";
            // 
            // DescriptionLabel
            // 
            resources.ApplyResources(this.DescriptionLabel, "DescriptionLabel");
            this.DescriptionLabel.Name = "DescriptionLabel";
            // 
            // MaterialEditorGridContextMenu
            // 
            this.MaterialEditorGridContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cutToolStripMenuItem,
            this.copyToolStripMenuItem,
            this.PasteToolStripMenuItem,
            this.addRowToolStripMenuItem,
            this.insertRowToolStripMenuItem,
            this.deleteRowToolStripMenuItem,
            this.SetAsDefaultItems});
            this.MaterialEditorGridContextMenu.Name = "contextMenuStrip1";
            resources.ApplyResources(this.MaterialEditorGridContextMenu, "MaterialEditorGridContextMenu");
            // 
            // cutToolStripMenuItem
            // 
            resources.ApplyResources(this.cutToolStripMenuItem, "cutToolStripMenuItem");
            this.cutToolStripMenuItem.Name = "cutToolStripMenuItem";
            // 
            // copyToolStripMenuItem
            // 
            resources.ApplyResources(this.copyToolStripMenuItem, "copyToolStripMenuItem");
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            // 
            // PasteToolStripMenuItem
            // 
            resources.ApplyResources(this.PasteToolStripMenuItem, "PasteToolStripMenuItem");
            this.PasteToolStripMenuItem.Name = "PasteToolStripMenuItem";
            // 
            // addRowToolStripMenuItem
            // 
            resources.ApplyResources(this.addRowToolStripMenuItem, "addRowToolStripMenuItem");
            this.addRowToolStripMenuItem.Name = "addRowToolStripMenuItem";
            // 
            // insertRowToolStripMenuItem
            // 
            resources.ApplyResources(this.insertRowToolStripMenuItem, "insertRowToolStripMenuItem");
            this.insertRowToolStripMenuItem.Name = "insertRowToolStripMenuItem";
            // 
            // deleteRowToolStripMenuItem
            // 
            resources.ApplyResources(this.deleteRowToolStripMenuItem, "deleteRowToolStripMenuItem");
            this.deleteRowToolStripMenuItem.Name = "deleteRowToolStripMenuItem";
            // 
            // SetAsDefaultItems
            // 
            resources.ApplyResources(this.SetAsDefaultItems, "SetAsDefaultItems");
            this.SetAsDefaultItems.Name = "SetAsDefaultItems";
            // 
            // CuStochastEdit
            // 
            resources.ApplyResources(this.CuStochastEdit, "CuStochastEdit");
            this.CuStochastEdit.MenuManager = this.MaterialEditorBarManager;
            this.CuStochastEdit.Name = "CuStochastEdit";
            this.CuStochastEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.CuStochastEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.CuStochastEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("popupContainerEdit1.Properties.Buttons1"))))});
            // 
            // CuStochastLabel
            // 
            resources.ApplyResources(this.CuStochastLabel, "CuStochastLabel");
            this.CuStochastLabel.Name = "CuStochastLabel";
            // 
            // CuLabel
            // 
            resources.ApplyResources(this.CuLabel, "CuLabel");
            this.CuLabel.Name = "CuLabel";
            // 
            // CuEdit
            // 
            resources.ApplyResources(this.CuEdit, "CuEdit");
            this.CuEdit.Name = "CuEdit";
            this.CuEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEdit1.Properties.Buttons"))), resources.GetString("spinEdit1.Properties.Buttons1"), ((int)(resources.GetObject("spinEdit1.Properties.Buttons2"))), ((bool)(resources.GetObject("spinEdit1.Properties.Buttons3"))), ((bool)(resources.GetObject("spinEdit1.Properties.Buttons4"))), ((bool)(resources.GetObject("spinEdit1.Properties.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("spinEdit1.Properties.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("spinEdit1.Properties.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject21, resources.GetString("spinEdit1.Properties.Buttons8"), resources.GetObject("spinEdit1.Properties.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("spinEdit1.Properties.Buttons10"))), ((bool)(resources.GetObject("spinEdit1.Properties.Buttons11"))))});
            // 
            // StrengthIncreaseExponentStochastEdit
            // 
            resources.ApplyResources(this.StrengthIncreaseExponentStochastEdit, "StrengthIncreaseExponentStochastEdit");
            this.StrengthIncreaseExponentStochastEdit.MenuManager = this.MaterialEditorBarManager;
            this.StrengthIncreaseExponentStochastEdit.Name = "StrengthIncreaseExponentStochastEdit";
            this.StrengthIncreaseExponentStochastEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.StrengthIncreaseExponentStochastEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.StrengthIncreaseExponentStochastEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("popupContainerEdit1.Properties.Buttons"))))});
            // 
            // StrengthIncreaseExponentStochastLabel
            // 
            resources.ApplyResources(this.StrengthIncreaseExponentStochastLabel, "StrengthIncreaseExponentStochastLabel");
            this.StrengthIncreaseExponentStochastLabel.Name = "StrengthIncreaseExponentStochastLabel";
            // 
            // MaterialEditorDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.StressTableGroup);
            this.Controls.Add(this.StochastGroup);
            this.Controls.Add(this.SoilPropertiesGroup);
            this.Controls.Add(this.SoilModelsGroup);
            this.Controls.Add(this.SoilGroup);
            this.Controls.Add(this.MaterialEditorPanel);
            this.Name = "MaterialEditorDialog";
            ((System.ComponentModel.ISupportInitialize)(this.MaterialEditorPanel)).EndInit();
            this.MaterialEditorPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.StressTableGroup)).EndInit();
            this.StressTableGroup.ResumeLayout(false);
            this.StressTableGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MeanStressTableValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DistStressTableValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StochastGroup)).EndInit();
            this.StochastGroup.ResumeLayout(false);
            this.StochastGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CuPassiveTopStochastEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MaterialEditorBarManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MaterialsEditorImageCollection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CuPassiveBottomStochastEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CuActiveTopStochastEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CuActiveBottomStochastEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.WhitesStochastEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.D70StochastEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PermeabilityStochastEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BeddingAngleStochastEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RatioCuPcStochastEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CuGradientStochastEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CuTopStochastEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CuBottomStochastEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.POPStochastEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FrictionAngleStochastEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CohesionStochastEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SoilPropertiesGroup)).EndInit();
            this.SoilPropertiesGroup.ResumeLayout(false);
            this.SoilPropertiesGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.UsePopCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StrengthIncreaseExponentEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CuPassiveBottomValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CuPassiveTopValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CuActiveBottomValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CuActiveTopValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GroundEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.EModSpinner.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.WhitesEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.D70Edit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PermeabilityEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BeddingAngleEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BondStressTableValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RatioCuPcValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.POPValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CuTopValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CuGradientValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StressTableValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CohesionValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FrictionAngleValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CuBottomValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SoilModelsGroup)).EndInit();
            this.SoilModelsGroup.ResumeLayout(false);
            this.SoilModelsGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DilatancyValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SoilGroupEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UseDefaultProbabilisticValuesCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UseDefaultShearStrengthInputCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UseDefaultShearStrengthModelCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ShearStrengthInputValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ShearStrengthModelValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UnitWeightDryValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UnitWeightWetValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SoilGroup)).EndInit();
            this.SoilGroup.ResumeLayout(false);
            this.SoilGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NameValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ColorValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DescriptionValue.Properties)).EndInit();
            this.MaterialEditorGridContextMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.CuStochastEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CuEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StrengthIncreaseExponentStochastEdit.Properties)).EndInit();
            this.ResumeLayout(false);

        }
		
		private DevExpress.XtraEditors.LabelControl DescriptionLabel;
        private DevExpress.XtraEditors.ColorEdit ColorValue;
        private DevExpress.XtraEditors.TextEdit DescriptionValue;
        private DevExpress.XtraEditors.SpinEdit RatioCuPcValue;
        private DevExpress.XtraEditors.LabelControl RatioCuPcLabel;
        private DevExpress.XtraEditors.SpinEdit POPValue;
        private DevExpress.XtraEditors.LabelControl POPLabel;
        private DevExpress.XtraEditors.SpinEdit CuTopValue;
        private DevExpress.XtraEditors.SpinEdit CuGradientValue;
        private DevExpress.XtraEditors.LabelControl CuTopLabel;
        private DevExpress.XtraEditors.LabelControl CuGradientLabel;
        private DevExpress.XtraEditors.LabelControl CuBottomLabel;
        private DevExpress.XtraEditors.SpinEdit CohesionValue;
        private DevExpress.XtraEditors.LabelControl CohesionLabel;
        private DevExpress.XtraEditors.SpinEdit FrictionAngleValue;
        private DevExpress.XtraEditors.LabelControl FrictionAngleLabel;
        private DevExpress.XtraEditors.SpinEdit CuBottomValue;
        private DevExpress.XtraEditors.CheckEdit UseDefaultProbabilisticValuesCheckEdit;
        private DevExpress.XtraEditors.CheckEdit UseDefaultShearStrengthInputCheckEdit;
        private DevExpress.XtraEditors.CheckEdit UseDefaultShearStrengthModelCheckEdit;
        private DevExpress.XtraEditors.LabelControl ShearStrengthInputLabel;
        private DevExpress.XtraEditors.ComboBoxEdit ShearStrengthInputValue;
        private DevExpress.XtraEditors.ComboBoxEdit ShearStrengthModelValue;
        private DevExpress.XtraEditors.ComboBoxEdit StressTableValue;
        private DevExpress.XtraEditors.SpinEdit UnitWeightDryValue;
        private DevExpress.XtraEditors.LabelControl UnitWeightDryLabel;
        private DevExpress.XtraEditors.SpinEdit UnitWeightWetValue;
        private DevExpress.XtraEditors.LabelControl StressTableLabel;
        private DevExpress.XtraEditors.LabelControl UnitWeightWetLabel;
        private DevExpress.XtraEditors.LabelControl ShearStrengthModelLabel;
        private DevExpress.XtraEditors.ComboBoxEdit MeanStressTableValue;
        private DevExpress.XtraEditors.LabelControl MeanStressTableLabel;
        private DevExpress.XtraEditors.LabelControl DistStressTableLabel;
        private DevExpress.XtraEditors.ComboBoxEdit DistStressTableValue;
        public DevExpress.XtraEditors.GroupControl SoilGroup;
        private DevExpress.XtraEditors.LabelControl SoilGroupLabel;
        private DevExpress.XtraEditors.SpinEdit SoilGroupEdit;
        private DevExpress.XtraEditors.LabelControl NameLabel;
        private DevExpress.XtraEditors.TextEdit NameValue;
        private DevExpress.XtraEditors.ComboBoxEdit BondStressTableValue;
        private DevExpress.XtraEditors.LabelControl BondStressTableLabel;
        private DevExpress.XtraEditors.PopupContainerEdit POPStochastEdit;
        private DevExpress.XtraEditors.PopupContainerEdit FrictionAngleStochastEdit;
        private DevExpress.XtraEditors.PopupContainerEdit CohesionStochastEdit;
        private DevExpress.XtraEditors.LabelControl POPStochastLabel;
        private DevExpress.XtraEditors.LabelControl CohesionStochastLabel;
        private DevExpress.XtraEditors.LabelControl FrictionStochastLabel;
        private DevExpress.XtraEditors.PopupContainerEdit CuBottomStochastEdit;
        private DevExpress.XtraEditors.LabelControl CuBottomStochastLabel;
        private DevExpress.XtraEditors.PopupContainerEdit CuGradientStochastEdit;
        private DevExpress.XtraEditors.LabelControl CuGradientStochastLabel;
        private DevExpress.XtraEditors.PopupContainerEdit CuTopStochastEdit;
        private DevExpress.XtraEditors.LabelControl CuTopStochastLabel;
        private DevExpress.XtraEditors.PopupContainerEdit RatioCuPcStochastEdit;
        private DevExpress.XtraEditors.LabelControl RatioCuPcStochastLabel;
        private DevExpress.XtraEditors.LabelControl EModLabel;
		
        #endregion

        private DevExpress.XtraEditors.PanelControl MaterialEditorPanel;
        private DevExpress.XtraBars.BarDockControl MaterialsEditorBarDockControlLeft;
        private DevExpress.XtraBars.BarDockControl MaterialsEditorBarDockControlRight;
        private DevExpress.XtraBars.BarDockControl MaterialsEditorBarDockControlBottom;
        private DevExpress.XtraBars.BarDockControl MaterialsEditorBarDockControlTop;
        private DevExpress.XtraEditors.CheckEdit UsePopCheckEdit;
        public DevExpress.XtraEditors.GroupControl SoilModelsGroup;
        public DevExpress.XtraEditors.GroupControl SoilPropertiesGroup;
        public DevExpress.XtraEditors.GroupControl StressTableGroup;
        public DevExpress.XtraEditors.GroupControl StochastGroup;
        private DevExpress.XtraEditors.PopupContainerEdit WhitesStochastEdit;
        private DevExpress.XtraEditors.LabelControl WhitesStochastLabel;
        private DevExpress.XtraEditors.PopupContainerEdit D70StochastEdit;
        private DevExpress.XtraEditors.LabelControl D70StochastLabel;
        private DevExpress.XtraEditors.PopupContainerEdit PermeabilityStochastEdit;
        private DevExpress.XtraEditors.LabelControl PermeabilityStochastLabel;
        private DevExpress.XtraEditors.PopupContainerEdit BeddingAngleStochastEdit;
        private DevExpress.XtraEditors.LabelControl BeddingAngleStochastLabel;
        private DevExpress.XtraEditors.ComboBoxEdit GroundEdit;
        private DevExpress.XtraEditors.LabelControl GroundLabel;
        private DevExpress.XtraEditors.SpinEdit EModSpinner;
        private DevExpress.XtraEditors.LabelControl WhitesLabel;
        private DevExpress.XtraEditors.SpinEdit WhitesEdit;
        private DevExpress.XtraEditors.LabelControl D70Label;
        private DevExpress.XtraEditors.SpinEdit D70Edit;
        private DevExpress.XtraEditors.LabelControl PermeabilityLabel;
        private DevExpress.XtraEditors.SpinEdit PermeabilityEdit;
        private DevExpress.XtraEditors.LabelControl BeddingAngleLabel;
        private DevExpress.XtraEditors.SpinEdit BeddingAngleEdit;
        private DevExpress.XtraEditors.SpinEdit CuActiveBottomValue;
        private DevExpress.XtraEditors.SpinEdit CuActiveTopValue;
        private DevExpress.XtraEditors.LabelControl CuActiveBottomLabel;
        private DevExpress.XtraEditors.LabelControl CuActiveTopLabel;
        private DevExpress.XtraEditors.SpinEdit CuPassiveBottomValue;
        private DevExpress.XtraEditors.SpinEdit CuPassiveTopValue;
        private DevExpress.XtraEditors.LabelControl CuPassiveBottomLabel;
        private DevExpress.XtraEditors.LabelControl CuPassiveTopLabel;
        private DevExpress.XtraEditors.PopupContainerEdit CuPassiveTopStochastEdit;
        private DevExpress.XtraEditors.LabelControl CuPassiveTopStochastLabel;
        private DevExpress.XtraEditors.PopupContainerEdit CuPassiveBottomStochastEdit;
        private DevExpress.XtraEditors.LabelControl CuPassiveBottomStochastLabel;
        private DevExpress.XtraEditors.PopupContainerEdit CuActiveTopStochastEdit;
        private DevExpress.XtraEditors.LabelControl CuActiveTopStochastLabel;
        private DevExpress.XtraEditors.PopupContainerEdit CuActiveBottomStochastEdit;
        private DevExpress.XtraEditors.LabelControl CuActiveBottomStochastLabel;
        private DevExpress.XtraEditors.LabelControl DilatancyLabel;
		private DevExpress.XtraEditors.ComboBoxEdit DilatancyValue;
        private System.Windows.Forms.ContextMenuStrip MaterialEditorGridContextMenu;
        private System.Windows.Forms.ToolStripMenuItem cutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem PasteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addRowToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem insertRowToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteRowToolStripMenuItem;
        private DevExpress.XtraBars.BarManager MaterialEditorBarManager;
        private DevExpress.XtraBars.BarButtonItem CutMaterialButton;
        private DevExpress.XtraBars.BarButtonItem CopyButton;
        private DevExpress.XtraBars.BarButtonItem PasteButton;
        private DevExpress.XtraBars.BarButtonItem AddRowButton;
        private DevExpress.XtraBars.BarButtonItem InsertRowButton;
        private DevExpress.XtraBars.BarButtonItem DeleteRowButton;
        private DevExpress.XtraBars.BarButtonItem SetAsDefaultButton;
        private DevExpress.Utils.ImageCollection MaterialsEditorImageCollection;
        private System.Windows.Forms.ToolStripMenuItem SetAsDefaultItems;
        private DevExpress.XtraEditors.PopupContainerEdit CuStochastEdit;
        private DevExpress.XtraEditors.LabelControl CuStochastLabel;
        private DevExpress.XtraEditors.LabelControl CuLabel;
        private DevExpress.XtraEditors.SpinEdit CuEdit;
		private DevExpress.XtraEditors.LabelControl StrengthIncreaseExponentLabel;
        private DevExpress.XtraEditors.SpinEdit StrengthIncreaseExponentEdit;
        private DevExpress.XtraEditors.PopupContainerEdit StrengthIncreaseExponentStochastEdit;
        private DevExpress.XtraEditors.LabelControl StrengthIncreaseExponentStochastLabel;
    }
}
