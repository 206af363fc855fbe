using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Forms.DExpress;

namespace Quarovan.Geotechnics.Forms
{
    /// <summary>
    /// Property panel for a surface line: its name on top and the grid of its points with their
    /// characteristic point types. Selecting one of its characteristic points shows the same line.
    /// </summary>
    public class SurfaceLine2Control : UserControl, IPropertyControl
    {
        private SurfaceLine2 surfaceLine;

        private readonly GroupControl identificationGroupControl = new GroupControl { Dock = DockStyle.Top, Height = 60, Text = "IdentificationGroupControl" };
        private readonly GroupControl pointsGroupControl = new GroupControl { Dock = DockStyle.Fill, Text = "PointsGroupControl" };
        private readonly LabelControl nameLabel = new LabelControl { Location = new Point(16, 33) };
        private readonly TextEdit nameEdit = new TextEdit { Location = new Point(121, 30), Width = 129, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };

        // The contexts (DamContext, DSoilModelContext) find this grid by its name.
        private readonly GridViewControl pointsGridControl = new GridViewControl { Name = "SurfaceLinePointsGridControl", Dock = DockStyle.Fill, ShowToolbar = true };

        public SurfaceLine2Control()
        {
            identificationGroupControl.Controls.AddRange(new Control[] { nameLabel, nameEdit });
            pointsGroupControl.Controls.Add(pointsGridControl);
            Controls.Add(pointsGroupControl);
            Controls.Add(identificationGroupControl);
            Size = new Size(265, 599);
            ((IPropertyControl)this).Name = "SurfaceLine";

            this.BindTextAndValue(nameLabel, nameEdit, typeof(SurfaceLine2), "Name");
            this.Bind(pointsGridControl, typeof(SurfaceLine2), "CharacteristicPoints");

            LocalizationSupport.RegisterAndTranslate(typeof(SurfaceLine2Control), identificationGroupControl, pointsGroupControl);
            this.RepairRightAnchoredControls();
        }

        public object SelectedObject
        {
            get { return surfaceLine; }
            set
            {
                if (value is SurfaceLine2 line)
                {
                    surfaceLine = line;
                }
                else if (value is CharacteristicPoint point)
                {
                    // A point of the shown line keeps that line; a point of another line, whose
                    // line the point does not know, leaves the panel empty.
                    if (surfaceLine == null || point.PointSet != surfaceLine.CharacteristicPoints)
                    {
                        surfaceLine = null;
                    }
                }
                else
                {
                    surfaceLine = null;
                }

                this.Assign(surfaceLine);
            }
        }

        string IPropertyControl.Name
        {
            get { return Name; }
            set { Name = value; }
        }

        public bool IsVisible
        {
            get { return surfaceLine != null; }
        }
    }
}
