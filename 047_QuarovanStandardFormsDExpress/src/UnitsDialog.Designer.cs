namespace Quarovan.Standard.Forms.DExpress
{
    partial class UnitsDialog
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        string IPropertyControl.Name { get => base.Name; set => base.Name = value; }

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
            this.GeometryGroup = new DevExpress.XtraEditors.GroupControl();
            this.VolumePerLengthEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.VolumePerLengthLabel = new DevExpress.XtraEditors.LabelControl();
            this.AreaPerLengthEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.AreaPerLengthLabel = new DevExpress.XtraEditors.LabelControl();
            this.VolumeEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.VolumeLabel = new DevExpress.XtraEditors.LabelControl();
            this.AreaEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.AreaLabel = new DevExpress.XtraEditors.LabelControl();
            this.AngleEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.AngleLabel = new DevExpress.XtraEditors.LabelControl();
            this.TinyLengthEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.TinyLengthLabel = new DevExpress.XtraEditors.LabelControl();
            this.LengthEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.LengthLabel = new DevExpress.XtraEditors.LabelControl();
            this.TimeGroup = new DevExpress.XtraEditors.GroupControl();
            this.TimeEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.TimeLabel = new DevExpress.XtraEditors.LabelControl();
            this.ForceGroup = new DevExpress.XtraEditors.GroupControl();
            this.UniformLoadEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.UniformLoadLabel = new DevExpress.XtraEditors.LabelControl();
            this.LineLoadEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.LineLoadLabel = new DevExpress.XtraEditors.LabelControl();
            this.ForceEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.ForceLabel = new DevExpress.XtraEditors.LabelControl();
            this.WeightEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.WeightLabel = new DevExpress.XtraEditors.LabelControl();
            this.DischargeGroup = new DevExpress.XtraEditors.GroupControl();
            this.DischargePerLengthEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.DischargePerLengthLabel = new DevExpress.XtraEditors.LabelControl();
            this.PermeabilityEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.PermeabilityLabel = new DevExpress.XtraEditors.LabelControl();
            this.TransmissivityEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.TransmissivityLabel = new DevExpress.XtraEditors.LabelControl();
            this.DischargeEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.DischargeLabel = new DevExpress.XtraEditors.LabelControl();
            this.AmountGroup = new DevExpress.XtraEditors.GroupControl();
            this.AmountPerVolumeEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.AmountPerVolumeLabel = new DevExpress.XtraEditors.LabelControl();
            this.AmountPerAreaEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.AmountPerAreaLabel = new DevExpress.XtraEditors.LabelControl();
            this.AmountPerLengthEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.AmountPerLengthLabel = new DevExpress.XtraEditors.LabelControl();
            this.AmountEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.AmountLabel = new DevExpress.XtraEditors.LabelControl();
            this.NumbersGroup = new DevExpress.XtraEditors.GroupControl();
            this.FractionEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.FractionLabel = new DevExpress.XtraEditors.LabelControl();
            this.TemperatureGroup = new DevExpress.XtraEditors.GroupControl();
            this.TemperatureEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.TemperatureLabel = new DevExpress.XtraEditors.LabelControl();
            this.DepthGroup = new DevExpress.XtraEditors.GroupControl();
            this.DepthEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.DepthLabel = new DevExpress.XtraEditors.LabelControl();
            this.ProbabilityGroup = new DevExpress.XtraEditors.GroupControl();
            this.ProbabilityPerYearEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.ProbabilityPerYearLabel = new DevExpress.XtraEditors.LabelControl();
            this.ProbabilityEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.ProbabilityLabel = new DevExpress.XtraEditors.LabelControl();
            this.MaterialGroup = new DevExpress.XtraEditors.GroupControl();
            this.DensityEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.DensityLabel = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.GeometryGroup)).BeginInit();
            this.GeometryGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.VolumePerLengthEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AreaPerLengthEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.VolumeEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AreaEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AngleEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TinyLengthEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LengthEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TimeGroup)).BeginInit();
            this.TimeGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TimeEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ForceGroup)).BeginInit();
            this.ForceGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.UniformLoadEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LineLoadEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ForceEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.WeightEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DischargeGroup)).BeginInit();
            this.DischargeGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DischargePerLengthEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PermeabilityEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TransmissivityEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DischargeEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AmountGroup)).BeginInit();
            this.AmountGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AmountPerVolumeEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AmountPerAreaEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AmountPerLengthEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AmountEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NumbersGroup)).BeginInit();
            this.NumbersGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.FractionEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TemperatureGroup)).BeginInit();
            this.TemperatureGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TemperatureEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DepthGroup)).BeginInit();
            this.DepthGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DepthEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProbabilityGroup)).BeginInit();
            this.ProbabilityGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ProbabilityPerYearEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProbabilityEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MaterialGroup)).BeginInit();
            this.MaterialGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DensityEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // GeometryGroup
            // 
            this.GeometryGroup.Controls.Add(this.VolumePerLengthEdit);
            this.GeometryGroup.Controls.Add(this.VolumePerLengthLabel);
            this.GeometryGroup.Controls.Add(this.AreaPerLengthEdit);
            this.GeometryGroup.Controls.Add(this.AreaPerLengthLabel);
            this.GeometryGroup.Controls.Add(this.VolumeEdit);
            this.GeometryGroup.Controls.Add(this.VolumeLabel);
            this.GeometryGroup.Controls.Add(this.AreaEdit);
            this.GeometryGroup.Controls.Add(this.AreaLabel);
            this.GeometryGroup.Controls.Add(this.AngleEdit);
            this.GeometryGroup.Controls.Add(this.AngleLabel);
            this.GeometryGroup.Controls.Add(this.TinyLengthEdit);
            this.GeometryGroup.Controls.Add(this.TinyLengthLabel);
            this.GeometryGroup.Controls.Add(this.LengthEdit);
            this.GeometryGroup.Controls.Add(this.LengthLabel);
            this.GeometryGroup.Dock = System.Windows.Forms.DockStyle.Top;
            this.GeometryGroup.Location = new System.Drawing.Point(0, 67);
            this.GeometryGroup.Name = "GeometryGroup";
            this.GeometryGroup.Size = new System.Drawing.Size(281, 222);
            this.GeometryGroup.TabIndex = 9;
            this.GeometryGroup.Text = "Geometry";
            // 
            // VolumePerLengthEdit
            // 
            this.VolumePerLengthEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.VolumePerLengthEdit.Location = new System.Drawing.Point(123, 188);
            this.VolumePerLengthEdit.Name = "VolumePerLengthEdit";
            this.VolumePerLengthEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.VolumePerLengthEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.VolumePerLengthEdit.Size = new System.Drawing.Size(152, 20);
            this.VolumePerLengthEdit.TabIndex = 6;
            // 
            // VolumePerLengthLabel
            // 
            this.VolumePerLengthLabel.Location = new System.Drawing.Point(9, 191);
            this.VolumePerLengthLabel.Name = "VolumePerLengthLabel";
            this.VolumePerLengthLabel.Size = new System.Drawing.Size(34, 13);
            this.VolumePerLengthLabel.TabIndex = 69;
            this.VolumePerLengthLabel.Text = "Volume";
            // 
            // AreaPerLengthEdit
            // 
            this.AreaPerLengthEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.AreaPerLengthEdit.Location = new System.Drawing.Point(123, 162);
            this.AreaPerLengthEdit.Name = "AreaPerLengthEdit";
            this.AreaPerLengthEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.AreaPerLengthEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.AreaPerLengthEdit.Size = new System.Drawing.Size(152, 20);
            this.AreaPerLengthEdit.TabIndex = 5;
            // 
            // AreaPerLengthLabel
            // 
            this.AreaPerLengthLabel.Location = new System.Drawing.Point(9, 165);
            this.AreaPerLengthLabel.Name = "AreaPerLengthLabel";
            this.AreaPerLengthLabel.Size = new System.Drawing.Size(23, 13);
            this.AreaPerLengthLabel.TabIndex = 68;
            this.AreaPerLengthLabel.Text = "Area";
            // 
            // VolumeEdit
            // 
            this.VolumeEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.VolumeEdit.Location = new System.Drawing.Point(123, 136);
            this.VolumeEdit.Name = "VolumeEdit";
            this.VolumeEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.VolumeEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.VolumeEdit.Size = new System.Drawing.Size(152, 20);
            this.VolumeEdit.TabIndex = 4;
            // 
            // VolumeLabel
            // 
            this.VolumeLabel.Location = new System.Drawing.Point(9, 139);
            this.VolumeLabel.Name = "VolumeLabel";
            this.VolumeLabel.Size = new System.Drawing.Size(34, 13);
            this.VolumeLabel.TabIndex = 65;
            this.VolumeLabel.Text = "Volume";
            // 
            // AreaEdit
            // 
            this.AreaEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.AreaEdit.Location = new System.Drawing.Point(123, 110);
            this.AreaEdit.Name = "AreaEdit";
            this.AreaEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.AreaEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.AreaEdit.Size = new System.Drawing.Size(152, 20);
            this.AreaEdit.TabIndex = 3;
            // 
            // AreaLabel
            // 
            this.AreaLabel.Location = new System.Drawing.Point(9, 113);
            this.AreaLabel.Name = "AreaLabel";
            this.AreaLabel.Size = new System.Drawing.Size(23, 13);
            this.AreaLabel.TabIndex = 63;
            this.AreaLabel.Text = "Area";
            // 
            // AngleEdit
            // 
            this.AngleEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.AngleEdit.Location = new System.Drawing.Point(123, 84);
            this.AngleEdit.Name = "AngleEdit";
            this.AngleEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.AngleEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.AngleEdit.Size = new System.Drawing.Size(152, 20);
            this.AngleEdit.TabIndex = 2;
            // 
            // AngleLabel
            // 
            this.AngleLabel.Location = new System.Drawing.Point(9, 87);
            this.AngleLabel.Name = "AngleLabel";
            this.AngleLabel.Size = new System.Drawing.Size(27, 13);
            this.AngleLabel.TabIndex = 61;
            this.AngleLabel.Text = "Angle";
            // 
            // TinyLengthEdit
            // 
            this.TinyLengthEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.TinyLengthEdit.Location = new System.Drawing.Point(123, 58);
            this.TinyLengthEdit.Name = "TinyLengthEdit";
            this.TinyLengthEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.TinyLengthEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.TinyLengthEdit.Size = new System.Drawing.Size(152, 20);
            this.TinyLengthEdit.TabIndex = 1;
            // 
            // TinyLengthLabel
            // 
            this.TinyLengthLabel.Location = new System.Drawing.Point(9, 61);
            this.TinyLengthLabel.Name = "TinyLengthLabel";
            this.TinyLengthLabel.Size = new System.Drawing.Size(53, 13);
            this.TinyLengthLabel.TabIndex = 59;
            this.TinyLengthLabel.Text = "Tiny length";
            // 
            // LengthEdit
            // 
            this.LengthEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.LengthEdit.Location = new System.Drawing.Point(123, 32);
            this.LengthEdit.Name = "LengthEdit";
            this.LengthEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.LengthEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.LengthEdit.Size = new System.Drawing.Size(152, 20);
            this.LengthEdit.TabIndex = 0;
            // 
            // LengthLabel
            // 
            this.LengthLabel.Location = new System.Drawing.Point(9, 35);
            this.LengthLabel.Name = "LengthLabel";
            this.LengthLabel.Size = new System.Drawing.Size(33, 13);
            this.LengthLabel.TabIndex = 57;
            this.LengthLabel.Text = "Length";
            // 
            // TimeGroup
            // 
            this.TimeGroup.Controls.Add(this.TimeEdit);
            this.TimeGroup.Controls.Add(this.TimeLabel);
            this.TimeGroup.Dock = System.Windows.Forms.DockStyle.Top;
            this.TimeGroup.Location = new System.Drawing.Point(0, 289);
            this.TimeGroup.Name = "TimeGroup";
            this.TimeGroup.Size = new System.Drawing.Size(281, 67);
            this.TimeGroup.TabIndex = 10;
            this.TimeGroup.Text = "Time";
            // 
            // TimeEdit
            // 
            this.TimeEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.TimeEdit.Location = new System.Drawing.Point(123, 33);
            this.TimeEdit.Name = "TimeEdit";
            this.TimeEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.TimeEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.TimeEdit.Size = new System.Drawing.Size(152, 20);
            this.TimeEdit.TabIndex = 0;
            // 
            // TimeLabel
            // 
            this.TimeLabel.Location = new System.Drawing.Point(9, 36);
            this.TimeLabel.Name = "TimeLabel";
            this.TimeLabel.Size = new System.Drawing.Size(22, 13);
            this.TimeLabel.TabIndex = 57;
            this.TimeLabel.Text = "Time";
            // 
            // ForceGroup
            // 
            this.ForceGroup.Controls.Add(this.UniformLoadEdit);
            this.ForceGroup.Controls.Add(this.UniformLoadLabel);
            this.ForceGroup.Controls.Add(this.LineLoadEdit);
            this.ForceGroup.Controls.Add(this.LineLoadLabel);
            this.ForceGroup.Controls.Add(this.ForceEdit);
            this.ForceGroup.Controls.Add(this.ForceLabel);
            this.ForceGroup.Controls.Add(this.WeightEdit);
            this.ForceGroup.Controls.Add(this.WeightLabel);
            this.ForceGroup.Dock = System.Windows.Forms.DockStyle.Top;
            this.ForceGroup.Location = new System.Drawing.Point(0, 356);
            this.ForceGroup.Name = "ForceGroup";
            this.ForceGroup.Size = new System.Drawing.Size(281, 148);
            this.ForceGroup.TabIndex = 11;
            this.ForceGroup.Text = "WeightAndForces";
            // 
            // UniformLoadEdit
            // 
            this.UniformLoadEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.UniformLoadEdit.Location = new System.Drawing.Point(123, 114);
            this.UniformLoadEdit.Name = "UniformLoadEdit";
            this.UniformLoadEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.UniformLoadEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.UniformLoadEdit.Size = new System.Drawing.Size(152, 20);
            this.UniformLoadEdit.TabIndex = 3;
            // 
            // UniformLoadLabel
            // 
            this.UniformLoadLabel.Location = new System.Drawing.Point(9, 117);
            this.UniformLoadLabel.Name = "UniformLoadLabel";
            this.UniformLoadLabel.Size = new System.Drawing.Size(60, 13);
            this.UniformLoadLabel.TabIndex = 65;
            this.UniformLoadLabel.Text = "Uniform load";
            // 
            // LineLoadEdit
            // 
            this.LineLoadEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.LineLoadEdit.Location = new System.Drawing.Point(123, 88);
            this.LineLoadEdit.Name = "LineLoadEdit";
            this.LineLoadEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.LineLoadEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.LineLoadEdit.Size = new System.Drawing.Size(152, 20);
            this.LineLoadEdit.TabIndex = 2;
            // 
            // LineLoadLabel
            // 
            this.LineLoadLabel.Location = new System.Drawing.Point(9, 91);
            this.LineLoadLabel.Name = "LineLoadLabel";
            this.LineLoadLabel.Size = new System.Drawing.Size(42, 13);
            this.LineLoadLabel.TabIndex = 63;
            this.LineLoadLabel.Text = "Line load";
            // 
            // ForceEdit
            // 
            this.ForceEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ForceEdit.Location = new System.Drawing.Point(123, 60);
            this.ForceEdit.Name = "ForceEdit";
            this.ForceEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.ForceEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.ForceEdit.Size = new System.Drawing.Size(152, 20);
            this.ForceEdit.TabIndex = 1;
            // 
            // ForceLabel
            // 
            this.ForceLabel.Location = new System.Drawing.Point(9, 63);
            this.ForceLabel.Name = "ForceLabel";
            this.ForceLabel.Size = new System.Drawing.Size(27, 13);
            this.ForceLabel.TabIndex = 59;
            this.ForceLabel.Text = "Force";
            // 
            // WeightEdit
            // 
            this.WeightEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.WeightEdit.Location = new System.Drawing.Point(123, 34);
            this.WeightEdit.Name = "WeightEdit";
            this.WeightEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.WeightEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.WeightEdit.Size = new System.Drawing.Size(152, 20);
            this.WeightEdit.TabIndex = 0;
            // 
            // WeightLabel
            // 
            this.WeightLabel.Location = new System.Drawing.Point(9, 37);
            this.WeightLabel.Name = "WeightLabel";
            this.WeightLabel.Size = new System.Drawing.Size(34, 13);
            this.WeightLabel.TabIndex = 57;
            this.WeightLabel.Text = "Weight";
            // 
            // DischargeGroup
            // 
            this.DischargeGroup.Controls.Add(this.DischargePerLengthEdit);
            this.DischargeGroup.Controls.Add(this.DischargePerLengthLabel);
            this.DischargeGroup.Controls.Add(this.PermeabilityEdit);
            this.DischargeGroup.Controls.Add(this.PermeabilityLabel);
            this.DischargeGroup.Controls.Add(this.TransmissivityEdit);
            this.DischargeGroup.Controls.Add(this.TransmissivityLabel);
            this.DischargeGroup.Controls.Add(this.DischargeEdit);
            this.DischargeGroup.Controls.Add(this.DischargeLabel);
            this.DischargeGroup.Dock = System.Windows.Forms.DockStyle.Top;
            this.DischargeGroup.Location = new System.Drawing.Point(0, 504);
            this.DischargeGroup.Name = "DischargeGroup";
            this.DischargeGroup.Size = new System.Drawing.Size(281, 151);
            this.DischargeGroup.TabIndex = 12;
            this.DischargeGroup.Text = "Discharges";
            // 
            // DischargePerLengthEdit
            // 
            this.DischargePerLengthEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.DischargePerLengthEdit.Location = new System.Drawing.Point(123, 61);
            this.DischargePerLengthEdit.Name = "DischargePerLengthEdit";
            this.DischargePerLengthEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.DischargePerLengthEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.DischargePerLengthEdit.Size = new System.Drawing.Size(152, 20);
            this.DischargePerLengthEdit.TabIndex = 62;
            // 
            // DischargePerLengthLabel
            // 
            this.DischargePerLengthLabel.Location = new System.Drawing.Point(9, 64);
            this.DischargePerLengthLabel.Name = "DischargePerLengthLabel";
            this.DischargePerLengthLabel.Size = new System.Drawing.Size(96, 13);
            this.DischargePerLengthLabel.TabIndex = 63;
            this.DischargePerLengthLabel.Text = "DischargePerLength";
            // 
            // PermeabilityEdit
            // 
            this.PermeabilityEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.PermeabilityEdit.Location = new System.Drawing.Point(123, 116);
            this.PermeabilityEdit.Name = "PermeabilityEdit";
            this.PermeabilityEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.PermeabilityEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.PermeabilityEdit.Size = new System.Drawing.Size(152, 20);
            this.PermeabilityEdit.TabIndex = 2;
            // 
            // PermeabilityLabel
            // 
            this.PermeabilityLabel.Location = new System.Drawing.Point(9, 119);
            this.PermeabilityLabel.Name = "PermeabilityLabel";
            this.PermeabilityLabel.Size = new System.Drawing.Size(58, 13);
            this.PermeabilityLabel.TabIndex = 61;
            this.PermeabilityLabel.Text = "Permeability";
            // 
            // TransmissivityEdit
            // 
            this.TransmissivityEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.TransmissivityEdit.Location = new System.Drawing.Point(123, 87);
            this.TransmissivityEdit.Name = "TransmissivityEdit";
            this.TransmissivityEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.TransmissivityEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.TransmissivityEdit.Size = new System.Drawing.Size(152, 20);
            this.TransmissivityEdit.TabIndex = 1;
            // 
            // TransmissivityLabel
            // 
            this.TransmissivityLabel.Location = new System.Drawing.Point(9, 90);
            this.TransmissivityLabel.Name = "TransmissivityLabel";
            this.TransmissivityLabel.Size = new System.Drawing.Size(67, 13);
            this.TransmissivityLabel.TabIndex = 59;
            this.TransmissivityLabel.Text = "Transmissivity";
            // 
            // DischargeEdit
            // 
            this.DischargeEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.DischargeEdit.Location = new System.Drawing.Point(123, 32);
            this.DischargeEdit.Name = "DischargeEdit";
            this.DischargeEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.DischargeEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.DischargeEdit.Size = new System.Drawing.Size(152, 20);
            this.DischargeEdit.TabIndex = 0;
            // 
            // DischargeLabel
            // 
            this.DischargeLabel.Location = new System.Drawing.Point(9, 35);
            this.DischargeLabel.Name = "DischargeLabel";
            this.DischargeLabel.Size = new System.Drawing.Size(47, 13);
            this.DischargeLabel.TabIndex = 57;
            this.DischargeLabel.Text = "Discharge";
            // 
            // AmountGroup
            // 
            this.AmountGroup.Controls.Add(this.AmountPerVolumeEdit);
            this.AmountGroup.Controls.Add(this.AmountPerVolumeLabel);
            this.AmountGroup.Controls.Add(this.AmountPerAreaEdit);
            this.AmountGroup.Controls.Add(this.AmountPerAreaLabel);
            this.AmountGroup.Controls.Add(this.AmountPerLengthEdit);
            this.AmountGroup.Controls.Add(this.AmountPerLengthLabel);
            this.AmountGroup.Controls.Add(this.AmountEdit);
            this.AmountGroup.Controls.Add(this.AmountLabel);
            this.AmountGroup.Dock = System.Windows.Forms.DockStyle.Top;
            this.AmountGroup.Location = new System.Drawing.Point(0, 655);
            this.AmountGroup.Name = "AmountGroup";
            this.AmountGroup.Size = new System.Drawing.Size(281, 146);
            this.AmountGroup.TabIndex = 13;
            this.AmountGroup.Text = "Amounts";
            // 
            // AmountPerVolumeEdit
            // 
            this.AmountPerVolumeEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.AmountPerVolumeEdit.Location = new System.Drawing.Point(123, 112);
            this.AmountPerVolumeEdit.Name = "AmountPerVolumeEdit";
            this.AmountPerVolumeEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.AmountPerVolumeEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.AmountPerVolumeEdit.Size = new System.Drawing.Size(152, 20);
            this.AmountPerVolumeEdit.TabIndex = 3;
            // 
            // AmountPerVolumeLabel
            // 
            this.AmountPerVolumeLabel.Location = new System.Drawing.Point(9, 115);
            this.AmountPerVolumeLabel.Name = "AmountPerVolumeLabel";
            this.AmountPerVolumeLabel.Size = new System.Drawing.Size(93, 13);
            this.AmountPerVolumeLabel.TabIndex = 63;
            this.AmountPerVolumeLabel.Text = "Amount per volume";
            // 
            // AmountPerAreaEdit
            // 
            this.AmountPerAreaEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.AmountPerAreaEdit.Location = new System.Drawing.Point(123, 86);
            this.AmountPerAreaEdit.Name = "AmountPerAreaEdit";
            this.AmountPerAreaEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.AmountPerAreaEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.AmountPerAreaEdit.Size = new System.Drawing.Size(152, 20);
            this.AmountPerAreaEdit.TabIndex = 2;
            // 
            // AmountPerAreaLabel
            // 
            this.AmountPerAreaLabel.Location = new System.Drawing.Point(9, 89);
            this.AmountPerAreaLabel.Name = "AmountPerAreaLabel";
            this.AmountPerAreaLabel.Size = new System.Drawing.Size(81, 13);
            this.AmountPerAreaLabel.TabIndex = 61;
            this.AmountPerAreaLabel.Text = "Amount per area";
            // 
            // AmountPerLengthEdit
            // 
            this.AmountPerLengthEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.AmountPerLengthEdit.Location = new System.Drawing.Point(123, 60);
            this.AmountPerLengthEdit.Name = "AmountPerLengthEdit";
            this.AmountPerLengthEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.AmountPerLengthEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.AmountPerLengthEdit.Size = new System.Drawing.Size(152, 20);
            this.AmountPerLengthEdit.TabIndex = 1;
            // 
            // AmountPerLengthLabel
            // 
            this.AmountPerLengthLabel.Location = new System.Drawing.Point(9, 63);
            this.AmountPerLengthLabel.Name = "AmountPerLengthLabel";
            this.AmountPerLengthLabel.Size = new System.Drawing.Size(89, 13);
            this.AmountPerLengthLabel.TabIndex = 59;
            this.AmountPerLengthLabel.Text = "Amount per length";
            // 
            // AmountEdit
            // 
            this.AmountEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.AmountEdit.Location = new System.Drawing.Point(123, 34);
            this.AmountEdit.Name = "AmountEdit";
            this.AmountEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.AmountEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.AmountEdit.Size = new System.Drawing.Size(152, 20);
            this.AmountEdit.TabIndex = 0;
            // 
            // AmountLabel
            // 
            this.AmountLabel.Location = new System.Drawing.Point(9, 37);
            this.AmountLabel.Name = "AmountLabel";
            this.AmountLabel.Size = new System.Drawing.Size(37, 13);
            this.AmountLabel.TabIndex = 57;
            this.AmountLabel.Text = "Amount";
            // 
            // NumbersGroup
            // 
            this.NumbersGroup.Controls.Add(this.FractionEdit);
            this.NumbersGroup.Controls.Add(this.FractionLabel);
            this.NumbersGroup.Dock = System.Windows.Forms.DockStyle.Top;
            this.NumbersGroup.Location = new System.Drawing.Point(0, 0);
            this.NumbersGroup.Name = "NumbersGroup";
            this.NumbersGroup.Size = new System.Drawing.Size(281, 67);
            this.NumbersGroup.TabIndex = 14;
            this.NumbersGroup.Text = "Numbers";
            // 
            // FractionEdit
            // 
            this.FractionEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.FractionEdit.Location = new System.Drawing.Point(123, 32);
            this.FractionEdit.Name = "FractionEdit";
            this.FractionEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.FractionEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.FractionEdit.Size = new System.Drawing.Size(152, 20);
            this.FractionEdit.TabIndex = 0;
            // 
            // FractionLabel
            // 
            this.FractionLabel.Location = new System.Drawing.Point(9, 35);
            this.FractionLabel.Name = "FractionLabel";
            this.FractionLabel.Size = new System.Drawing.Size(44, 13);
            this.FractionLabel.TabIndex = 57;
            this.FractionLabel.Text = "Fractions";
            // 
            // TemperatureGroup
            // 
            this.TemperatureGroup.Controls.Add(this.TemperatureEdit);
            this.TemperatureGroup.Controls.Add(this.TemperatureLabel);
            this.TemperatureGroup.Dock = System.Windows.Forms.DockStyle.Top;
            this.TemperatureGroup.Location = new System.Drawing.Point(0, 801);
            this.TemperatureGroup.Name = "TemperatureGroup";
            this.TemperatureGroup.Size = new System.Drawing.Size(281, 67);
            this.TemperatureGroup.TabIndex = 15;
            this.TemperatureGroup.Text = "Temperature";
            // 
            // TemperatureEdit
            // 
            this.TemperatureEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.TemperatureEdit.Location = new System.Drawing.Point(123, 34);
            this.TemperatureEdit.Name = "TemperatureEdit";
            this.TemperatureEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.TemperatureEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.TemperatureEdit.Size = new System.Drawing.Size(152, 20);
            this.TemperatureEdit.TabIndex = 0;
            // 
            // TemperatureLabel
            // 
            this.TemperatureLabel.Location = new System.Drawing.Point(9, 37);
            this.TemperatureLabel.Name = "TemperatureLabel";
            this.TemperatureLabel.Size = new System.Drawing.Size(62, 13);
            this.TemperatureLabel.TabIndex = 57;
            this.TemperatureLabel.Text = "Temperature";
            // 
            // DepthGroup
            // 
            this.DepthGroup.Controls.Add(this.DepthEdit);
            this.DepthGroup.Controls.Add(this.DepthLabel);
            this.DepthGroup.Dock = System.Windows.Forms.DockStyle.Top;
            this.DepthGroup.Location = new System.Drawing.Point(0, 868);
            this.DepthGroup.Name = "DepthGroup";
            this.DepthGroup.Size = new System.Drawing.Size(281, 67);
            this.DepthGroup.TabIndex = 16;
            this.DepthGroup.Text = "Depth";
            // 
            // DepthEdit
            // 
            this.DepthEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.DepthEdit.Location = new System.Drawing.Point(123, 34);
            this.DepthEdit.Name = "DepthEdit";
            this.DepthEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.DepthEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.DepthEdit.Size = new System.Drawing.Size(152, 20);
            this.DepthEdit.TabIndex = 0;
            // 
            // DepthLabel
            // 
            this.DepthLabel.Location = new System.Drawing.Point(9, 37);
            this.DepthLabel.Name = "DepthLabel";
            this.DepthLabel.Size = new System.Drawing.Size(29, 13);
            this.DepthLabel.TabIndex = 57;
            this.DepthLabel.Text = "Depth";
            // 
            // ProbabilityGroup
            // 
            this.ProbabilityGroup.Controls.Add(this.ProbabilityPerYearEdit);
            this.ProbabilityGroup.Controls.Add(this.ProbabilityPerYearLabel);
            this.ProbabilityGroup.Controls.Add(this.ProbabilityEdit);
            this.ProbabilityGroup.Controls.Add(this.ProbabilityLabel);
            this.ProbabilityGroup.Dock = System.Windows.Forms.DockStyle.Top;
            this.ProbabilityGroup.Location = new System.Drawing.Point(0, 935);
            this.ProbabilityGroup.Name = "ProbabilityGroup";
            this.ProbabilityGroup.Size = new System.Drawing.Size(281, 95);
            this.ProbabilityGroup.TabIndex = 17;
            this.ProbabilityGroup.Text = "Probability";
            // 
            // ProbabilityPerYearEdit
            // 
            this.ProbabilityPerYearEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ProbabilityPerYearEdit.Location = new System.Drawing.Point(123, 60);
            this.ProbabilityPerYearEdit.Name = "ProbabilityPerYearEdit";
            this.ProbabilityPerYearEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.ProbabilityPerYearEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.ProbabilityPerYearEdit.Size = new System.Drawing.Size(152, 20);
            this.ProbabilityPerYearEdit.TabIndex = 58;
            // 
            // ProbabilityPerYearLabel
            // 
            this.ProbabilityPerYearLabel.Location = new System.Drawing.Point(9, 63);
            this.ProbabilityPerYearLabel.Name = "ProbabilityPerYearLabel";
            this.ProbabilityPerYearLabel.Size = new System.Drawing.Size(94, 13);
            this.ProbabilityPerYearLabel.TabIndex = 59;
            this.ProbabilityPerYearLabel.Text = "Probability per year";
            // 
            // ProbabilityEdit
            // 
            this.ProbabilityEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ProbabilityEdit.Location = new System.Drawing.Point(123, 34);
            this.ProbabilityEdit.Name = "ProbabilityEdit";
            this.ProbabilityEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.ProbabilityEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.ProbabilityEdit.Size = new System.Drawing.Size(152, 20);
            this.ProbabilityEdit.TabIndex = 0;
            // 
            // ProbabilityLabel
            // 
            this.ProbabilityLabel.Location = new System.Drawing.Point(9, 37);
            this.ProbabilityLabel.Name = "ProbabilityLabel";
            this.ProbabilityLabel.Size = new System.Drawing.Size(50, 13);
            this.ProbabilityLabel.TabIndex = 57;
            this.ProbabilityLabel.Text = "Probability";
            // 
            // MaterialGroup
            // 
            this.MaterialGroup.Controls.Add(this.DensityEdit);
            this.MaterialGroup.Controls.Add(this.DensityLabel);
            this.MaterialGroup.Dock = System.Windows.Forms.DockStyle.Top;
            this.MaterialGroup.Location = new System.Drawing.Point(0, 1030);
            this.MaterialGroup.Name = "MaterialGroup";
            this.MaterialGroup.Size = new System.Drawing.Size(281, 70);
            this.MaterialGroup.TabIndex = 18;
            this.MaterialGroup.Text = "Material";
            // 
            // DensityEdit
            // 
            this.DensityEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.DensityEdit.Location = new System.Drawing.Point(123, 32);
            this.DensityEdit.Name = "DensityEdit";
            this.DensityEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.DensityEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.DensityEdit.Size = new System.Drawing.Size(152, 20);
            this.DensityEdit.TabIndex = 60;
            // 
            // DensityLabel
            // 
            this.DensityLabel.Location = new System.Drawing.Point(9, 35);
            this.DensityLabel.Name = "DensityLabel";
            this.DensityLabel.Size = new System.Drawing.Size(36, 13);
            this.DensityLabel.TabIndex = 61;
            this.DensityLabel.Text = "Density";
            // 
            // UnitsDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.MaterialGroup);
            this.Controls.Add(this.ProbabilityGroup);
            this.Controls.Add(this.DepthGroup);
            this.Controls.Add(this.TemperatureGroup);
            this.Controls.Add(this.AmountGroup);
            this.Controls.Add(this.DischargeGroup);
            this.Controls.Add(this.ForceGroup);
            this.Controls.Add(this.TimeGroup);
            this.Controls.Add(this.GeometryGroup);
            this.Controls.Add(this.NumbersGroup);
            this.Name = "UnitsDialog";
            this.Size = new System.Drawing.Size(281, 1103);
            ((System.ComponentModel.ISupportInitialize)(this.GeometryGroup)).EndInit();
            this.GeometryGroup.ResumeLayout(false);
            this.GeometryGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.VolumePerLengthEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AreaPerLengthEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.VolumeEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AreaEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AngleEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TinyLengthEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LengthEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TimeGroup)).EndInit();
            this.TimeGroup.ResumeLayout(false);
            this.TimeGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TimeEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ForceGroup)).EndInit();
            this.ForceGroup.ResumeLayout(false);
            this.ForceGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.UniformLoadEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LineLoadEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ForceEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.WeightEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DischargeGroup)).EndInit();
            this.DischargeGroup.ResumeLayout(false);
            this.DischargeGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DischargePerLengthEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PermeabilityEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TransmissivityEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DischargeEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AmountGroup)).EndInit();
            this.AmountGroup.ResumeLayout(false);
            this.AmountGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AmountPerVolumeEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AmountPerAreaEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AmountPerLengthEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AmountEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NumbersGroup)).EndInit();
            this.NumbersGroup.ResumeLayout(false);
            this.NumbersGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.FractionEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TemperatureGroup)).EndInit();
            this.TemperatureGroup.ResumeLayout(false);
            this.TemperatureGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TemperatureEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DepthGroup)).EndInit();
            this.DepthGroup.ResumeLayout(false);
            this.DepthGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DepthEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProbabilityGroup)).EndInit();
            this.ProbabilityGroup.ResumeLayout(false);
            this.ProbabilityGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ProbabilityPerYearEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProbabilityEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MaterialGroup)).EndInit();
            this.MaterialGroup.ResumeLayout(false);
            this.MaterialGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DensityEdit.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
        private DevExpress.XtraEditors.GroupControl GeometryGroup;
        private DevExpress.XtraEditors.ComboBoxEdit TinyLengthEdit;
        private DevExpress.XtraEditors.LabelControl TinyLengthLabel;
        private DevExpress.XtraEditors.ComboBoxEdit LengthEdit;
        private DevExpress.XtraEditors.LabelControl LengthLabel;
        private DevExpress.XtraEditors.ComboBoxEdit AngleEdit;
        private DevExpress.XtraEditors.LabelControl AngleLabel;
        private DevExpress.XtraEditors.GroupControl TimeGroup;
        private DevExpress.XtraEditors.ComboBoxEdit TimeEdit;
        private DevExpress.XtraEditors.LabelControl TimeLabel;
        private DevExpress.XtraEditors.GroupControl ForceGroup;
        private DevExpress.XtraEditors.ComboBoxEdit UniformLoadEdit;
        private DevExpress.XtraEditors.LabelControl UniformLoadLabel;
        private DevExpress.XtraEditors.ComboBoxEdit LineLoadEdit;
        private DevExpress.XtraEditors.LabelControl LineLoadLabel;
        private DevExpress.XtraEditors.ComboBoxEdit ForceEdit;
        private DevExpress.XtraEditors.LabelControl ForceLabel;
        private DevExpress.XtraEditors.ComboBoxEdit WeightEdit;
        private DevExpress.XtraEditors.LabelControl WeightLabel;
        private DevExpress.XtraEditors.GroupControl DischargeGroup;
        private DevExpress.XtraEditors.ComboBoxEdit DischargeEdit;
        private DevExpress.XtraEditors.LabelControl DischargeLabel;
        private DevExpress.XtraEditors.ComboBoxEdit PermeabilityEdit;
        private DevExpress.XtraEditors.LabelControl PermeabilityLabel;
        private DevExpress.XtraEditors.ComboBoxEdit TransmissivityEdit;
        private DevExpress.XtraEditors.LabelControl TransmissivityLabel;
        private DevExpress.XtraEditors.GroupControl AmountGroup;
        private DevExpress.XtraEditors.ComboBoxEdit AmountPerVolumeEdit;
        private DevExpress.XtraEditors.LabelControl AmountPerVolumeLabel;
        private DevExpress.XtraEditors.ComboBoxEdit AmountPerAreaEdit;
        private DevExpress.XtraEditors.LabelControl AmountPerAreaLabel;
        private DevExpress.XtraEditors.ComboBoxEdit AmountPerLengthEdit;
        private DevExpress.XtraEditors.LabelControl AmountPerLengthLabel;
        private DevExpress.XtraEditors.ComboBoxEdit AmountEdit;
        private DevExpress.XtraEditors.LabelControl AmountLabel;
        private DevExpress.XtraEditors.GroupControl NumbersGroup;
        private DevExpress.XtraEditors.ComboBoxEdit FractionEdit;
        private DevExpress.XtraEditors.LabelControl FractionLabel;
        private DevExpress.XtraEditors.ComboBoxEdit VolumeEdit;
        private DevExpress.XtraEditors.LabelControl VolumeLabel;
        private DevExpress.XtraEditors.ComboBoxEdit AreaEdit;
        private DevExpress.XtraEditors.LabelControl AreaLabel;
        private DevExpress.XtraEditors.ComboBoxEdit VolumePerLengthEdit;
        private DevExpress.XtraEditors.LabelControl VolumePerLengthLabel;
        private DevExpress.XtraEditors.ComboBoxEdit AreaPerLengthEdit;
        private DevExpress.XtraEditors.LabelControl AreaPerLengthLabel;
        private DevExpress.XtraEditors.GroupControl TemperatureGroup;
        private DevExpress.XtraEditors.ComboBoxEdit TemperatureEdit;
        private DevExpress.XtraEditors.LabelControl TemperatureLabel;
        private DevExpress.XtraEditors.GroupControl DepthGroup;
        private DevExpress.XtraEditors.ComboBoxEdit DepthEdit;
        private DevExpress.XtraEditors.LabelControl DepthLabel;
        private DevExpress.XtraEditors.GroupControl ProbabilityGroup;
        private DevExpress.XtraEditors.ComboBoxEdit ProbabilityPerYearEdit;
        private DevExpress.XtraEditors.LabelControl ProbabilityPerYearLabel;
        private DevExpress.XtraEditors.ComboBoxEdit ProbabilityEdit;
        private DevExpress.XtraEditors.LabelControl ProbabilityLabel;
        private DevExpress.XtraEditors.ComboBoxEdit DischargePerLengthEdit;
        private DevExpress.XtraEditors.LabelControl DischargePerLengthLabel;
        private DevExpress.XtraEditors.GroupControl MaterialGroup;
        private DevExpress.XtraEditors.ComboBoxEdit DensityEdit;
        private DevExpress.XtraEditors.LabelControl DensityLabel;
    }
}
