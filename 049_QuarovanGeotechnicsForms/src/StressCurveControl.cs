/*
 * Property panel for one StressCurve. The constructor nests the identification controls in a top
 * group and the grid and chart in a filling group. It then binds each editor, the grid and the
 * chart to StressCurve members named by string, and registers the groups for translation.
 * SelectedObject keeps the value when it is a StressCurve, else null, and passes that to Assign;
 * IsVisible reads the same field.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraCharts;
using DevExpress.XtraEditors;
using Quarovan.Geotechnics.Soils;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Forms.DExpress;

namespace Quarovan.Geotechnics.Forms
{
    /// <summary>
    /// Property panel for one StressCurve (a soil's stress table): name, description and number of
    /// tests on top, and the sigma-tau table with its chart filling the rest.
    /// </summary>
    public class StressCurveControl : UserControl, IPropertyControl
    {
        /// <summary>
        /// Null while no StressCurve is selected; read by SelectedObject and IsVisible.
        /// </summary>
        private StressCurve stressCurve;

        private readonly GroupControl identificationGroupControl = new GroupControl { Dock = DockStyle.Top, Height = 110, Text = "IdentificationGroupControl" };
        private readonly GroupControl valuesGroupControl = new GroupControl { Dock = DockStyle.Fill, Text = "SigmaTauValuesGroupControl" };
        private readonly LabelControl nameLabel = new LabelControl { Location = new Point(16, 33) };
        private readonly TextEdit nameEdit = new TextEdit { Location = new Point(121, 30), Width = 129, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
        private readonly LabelControl descriptionLabel = new LabelControl { Location = new Point(16, 59) };
        private readonly TextEdit descriptionEdit = new TextEdit { Location = new Point(121, 56), Width = 129, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
        private readonly LabelControl numberOfTestLabel = new LabelControl { Location = new Point(16, 85) };
        private readonly SpinEdit numberOfTestEdit = new SpinEdit { Location = new Point(121, 82), Width = 129, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
        private readonly GridViewControl sigmaTauGridViewControl = new GridViewControl { Name = "SigmaTauGridViewControl", Dock = DockStyle.Fill, ShowToolbar = true };
        private readonly ChartControl sigmaTauChart = new ChartControl { Name = "SigmaTauChart", Dock = DockStyle.Bottom, Height = 229 };

        public StressCurveControl()
        {
            identificationGroupControl.Controls.AddRange(new Control[] { nameLabel, nameEdit, descriptionLabel, descriptionEdit, numberOfTestLabel, numberOfTestEdit });
            // The chart is added after the grid, so it docks first and keeps its 229 px at the
            // bottom; the grid's Fill then takes what is left.
            valuesGroupControl.Controls.Add(sigmaTauGridViewControl);
            valuesGroupControl.Controls.Add(sigmaTauChart);
            // Same docking order: the Top group, added last, docks first, and the Fill group fills
            // the space below it; swapping these two lines lets the values group cover the
            // identification group.
            Controls.Add(valuesGroupControl);
            Controls.Add(identificationGroupControl);
            Size = new Size(265, 599);
            ((IPropertyControl)this).Name = "Stress table";

            // Members are named by string, so renaming a StressCurve property breaks this binding
            // without a compile error.
            this.BindTextAndValue(nameLabel, nameEdit, typeof(StressCurve), "Name");
            this.BindTextAndValue(descriptionLabel, descriptionEdit, typeof(StressCurve), "Description");
            this.BindTextAndValue(numberOfTestLabel, numberOfTestEdit, typeof(StressCurve), "NumberOfTest");
            this.Bind(sigmaTauGridViewControl, typeof(StressCurve), "SigmaTaus");
            // The chart plots the Sigma and Tau members of each item in the collection the grid edits.
            this.Bind(sigmaTauChart, typeof(StressCurve), "SigmaTaus", new[] { "Sigma", "Tau" });

            LocalizationSupport.RegisterAndTranslate(typeof(StressCurveControl), identificationGroupControl, valuesGroupControl);
            this.RepairRightAnchoredControls();
        }

        public object SelectedObject
        {
            get { return stressCurve; }
            set
            {
                // Any other selection, including null, becomes null through as, so the panel gets
                // null and IsVisible turns false.
                stressCurve = value as StressCurve;
                this.Assign(stressCurve);
            }
        }

        /// <summary>
        /// Explicit implementation forwarding to Control.Name, so the "Stress table" set in the
        /// constructor becomes this control's Name.
        /// </summary>
        string IPropertyControl.Name
        {
            get { return Name; }
            set { Name = value; }
        }

        /// <summary>
        /// Shown only while a curve is assigned (a soil may have no stress table).
        /// </summary>
        public bool IsVisible
        {
            get { return stressCurve != null; }
        }
    }
}
