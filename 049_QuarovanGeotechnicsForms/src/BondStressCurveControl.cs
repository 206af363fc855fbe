/*
 * Edits a bond stress curve: two text boxes hold its name and description, and a grid and a chart
 * both show its BondStresses list. The constructor binds each editor to a BondStressCurve member
 * by name. Setting SelectedObject stores the curve and hands it to Assign, which fills those bound
 * editors.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Quarovan.Geotechnics.Soils;
using Quarovan.Mathematics;
using DevExpress.Utils;
using DevExpress.XtraCharts;
using DevExpress.XtraEditors;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Forms.DExpress;

namespace Quarovan.Geotechnics.Forms 
{
    public class BondStressCurveControl : UserControl, IPropertyControl 
    {
        private BondStressCurve bondStressCurve;

        private IContainer components;
        private GroupControl groupControl1;
        private GridViewControl BondStressGridViewControl;
        private ChartControl BondStressChart;
        private GroupControl groupControl2;
        private TextEdit DescriptionEdit;
        private TextEdit NameEdit;
        private LabelControl NameLabel;
        private LabelControl DescriptionLabel;

        #region Constructors

        public BondStressCurveControl()
        {
            InitializeComponent();

            ((IPropertyControl)this).Name = "Bond Stress table";

            this.BindTextAndValue(NameLabel, NameEdit, typeof(BondStressCurve),"Name");
            this.BindTextAndValue(DescriptionLabel, DescriptionEdit, typeof(BondStressCurve), "Description");
            
            this.Bind(BondStressGridViewControl, typeof(BondStressCurve), "BondStresses");
            // The chart takes its values from the Sigma and Tau members of each BondStresses
            // entry.
            this.Bind(BondStressChart, typeof (BondStressCurve), "BondStresses", new[] { "Sigma", "Tau" });

            // The group captions become keys here, and both groups are then handed to
            // RegisterAndTranslate.
            groupControl2.Text = "IdentificationGroupControl";
            groupControl1.Text = "SigmaTauValuesGroupControl";
            LocalizationSupport.RegisterAndTranslate(typeof(StressCurveControl), new object [] { groupControl1, groupControl2 });

            this.RepairRightAnchoredControls();
        }

#endregion


        #region IPropertyControl Members

        public object SelectedObject 
        {
            get { return bondStressCurve; }
            set 
            {
                // Any object that is not a BondStressCurve throws InvalidCastException, while null
                // passes the cast and goes on to Assign.
                bondStressCurve = (BondStressCurve) value;
                this.Assign(bondStressCurve);
            }
        }

        string IPropertyControl.Name
        {
            get { return this.Name; }
            set { this.Name = value; }
        }


        public bool IsVisible
        {
            // Always true, whatever curve is selected.
            get { return true; }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The identification group is docked at the top, 91 pixels high, and the values group
        /// fills the rest. Inside it the chart is docked at the bottom and the grid fills what is
        /// left.
        /// </summary>
        private void InitializeComponent()
        {
            XYDiagram xyDiagram1 = new XYDiagram();
            Series series1 = new Series();
            PointSeriesLabel pointSeriesLabel1 = new PointSeriesLabel();
            LineSeriesView lineSeriesView1 = new LineSeriesView();
            PointSeriesLabel pointSeriesLabel2 = new PointSeriesLabel();
            LineSeriesView lineSeriesView2 = new LineSeriesView();
            groupControl1 = new GroupControl();
            BondStressGridViewControl = new GridViewControl();
            BondStressChart = new ChartControl();
            groupControl2 = new GroupControl();
            DescriptionEdit = new TextEdit();
            NameEdit = new TextEdit();
            NameLabel = new LabelControl();
            DescriptionLabel = new LabelControl();
            ((ISupportInitialize)groupControl1).BeginInit();
            groupControl1.SuspendLayout();
            ((ISupportInitialize)BondStressChart).BeginInit();
            ((ISupportInitialize)xyDiagram1).BeginInit();
            ((ISupportInitialize)series1).BeginInit();
            ((ISupportInitialize)pointSeriesLabel1).BeginInit();
            ((ISupportInitialize)lineSeriesView1).BeginInit();
            ((ISupportInitialize)pointSeriesLabel2).BeginInit();
            ((ISupportInitialize)lineSeriesView2).BeginInit();
            ((ISupportInitialize)groupControl2).BeginInit();
            groupControl2.SuspendLayout();
            ((ISupportInitialize)DescriptionEdit.Properties).BeginInit();
            ((ISupportInitialize)NameEdit.Properties).BeginInit();
            SuspendLayout();
            // 
            // groupControl1
            // 
            groupControl1.Controls.Add(BondStressGridViewControl);
            groupControl1.Controls.Add(BondStressChart);
            groupControl1.Dock = DockStyle.Fill;
            groupControl1.Location = new Point(0, 91);
            groupControl1.Name = "groupControl1";
            groupControl1.Size = new Size(265, 508);
            groupControl1.TabIndex = 7;
            groupControl1.Text = "Sigma tau values";
            // 
            // BondStressGridViewControl
            // 
            BondStressGridViewControl.Dock = DockStyle.Fill;
            BondStressGridViewControl.HideUnusedColumns = false;
            BondStressGridViewControl.Location = new Point(2, 21);
            BondStressGridViewControl.Name = "BondStressGridViewControl";
            BondStressGridViewControl.SendSelectionChanged = false;
            BondStressGridViewControl.ShowToolbar = true;
            BondStressGridViewControl.Size = new Size(261, 256);
            BondStressGridViewControl.TabIndex = 0;
            // 
            // BondStressChart
            // 
            xyDiagram1.AxisX.GridLines.Visible = true;
            xyDiagram1.AxisX.WholeRange.AutoSideMargins = true;
            xyDiagram1.AxisX.VisibleInPanesSerializable = "-1";
            xyDiagram1.AxisY.WholeRange.AutoSideMargins = true;
            xyDiagram1.AxisY.VisibleInPanesSerializable = "-1";
            BondStressChart.Diagram = xyDiagram1;
            BondStressChart.Dock = DockStyle.Bottom;
            BondStressChart.Legend.AlignmentHorizontal = LegendAlignmentHorizontal.Left;
            BondStressChart.Legend.AlignmentVertical = LegendAlignmentVertical.BottomOutside;
            BondStressChart.Legend.Direction = LegendDirection.LeftToRight;
            BondStressChart.Legend.EquallySpacedItems = false;
            BondStressChart.Location = new Point(2, 277);
            BondStressChart.Name = "BondStressChart";
            BondStressChart.PaletteName = "Pastel Kit";
            pointSeriesLabel1.LineVisibility = DefaultBoolean.True;
            series1.Label = pointSeriesLabel1;
            series1.Name = "Series 1";
            series1.View = lineSeriesView1;
            series1.LabelsVisibility = DefaultBoolean.False;
            BondStressChart.SeriesSerializable = new Series[] { series1 };
            pointSeriesLabel2.LineVisibility = DefaultBoolean.True;
            BondStressChart.SeriesTemplate.Label = pointSeriesLabel2;
            BondStressChart.SeriesTemplate.View = lineSeriesView2;
            BondStressChart.Size = new Size(261, 229);
            BondStressChart.TabIndex = 10;
            // 
            // groupControl2
            // 
            groupControl2.Controls.Add(DescriptionEdit);
            groupControl2.Controls.Add(NameEdit);
            groupControl2.Controls.Add(NameLabel);
            groupControl2.Controls.Add(DescriptionLabel);
            groupControl2.Dock = DockStyle.Top;
            groupControl2.Location = new Point(0, 0);
            groupControl2.Name = "groupControl2";
            groupControl2.Size = new Size(265, 91);
            groupControl2.TabIndex = 9;
            groupControl2.Text = "Identification";
            // 
            // DescriptionEdit
            // 
            DescriptionEdit.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            DescriptionEdit.Location = new Point(121, 56);
            DescriptionEdit.Name = "DescriptionEdit";
            DescriptionEdit.Size = new Size(129, 20);
            DescriptionEdit.TabIndex = 14;
            // 
            // NameEdit
            // 
            NameEdit.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            NameEdit.Location = new Point(121, 30);
            NameEdit.Name = "NameEdit";
            NameEdit.Size = new Size(129, 20);
            NameEdit.TabIndex = 13;
            // 
            // NameLabel
            // 
            NameLabel.Location = new Point(16, 33);
            NameLabel.Name = "NameLabel";
            NameLabel.Size = new Size(63, 13);
            NameLabel.TabIndex = 6;
            NameLabel.Text = "labelControl1";
            // 
            // DescriptionLabel
            // 
            DescriptionLabel.Location = new Point(16, 59);
            DescriptionLabel.Name = "DescriptionLabel";
            DescriptionLabel.Size = new Size(63, 13);
            DescriptionLabel.TabIndex = 8;
            DescriptionLabel.Text = "labelControl2";
            // 
            // BondStressCurveControl
            // 
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(groupControl1);
            Controls.Add(groupControl2);
            Name = "BondStressCurveControl";
            Size = new Size(265, 599);
            ((ISupportInitialize)groupControl1).EndInit();
            groupControl1.ResumeLayout(false);
            ((ISupportInitialize)xyDiagram1).EndInit();
            ((ISupportInitialize)pointSeriesLabel1).EndInit();
            ((ISupportInitialize)lineSeriesView1).EndInit();
            ((ISupportInitialize)series1).EndInit();
            ((ISupportInitialize)pointSeriesLabel2).EndInit();
            ((ISupportInitialize)lineSeriesView2).EndInit();
            ((ISupportInitialize)BondStressChart).EndInit();
            ((ISupportInitialize)groupControl2).EndInit();
            groupControl2.ResumeLayout(false);
            groupControl2.PerformLayout();
            ((ISupportInitialize)DescriptionEdit.Properties).EndInit();
            ((ISupportInitialize)NameEdit.Properties).EndInit();
            ResumeLayout(false);
        }
    }
}
