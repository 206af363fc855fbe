using System.Windows.Forms;
using Quarovan.Dam.Data;
using Quarovan.Geotechnics.Forms;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Standard.Forms;

namespace Quarovan.Dam.Forms
{
    /// <summary>
    /// The surface line panel of a location: a selected location job shows the surface line of
    /// its location (local coordinates); a surface line or one of its points shows that line.
    /// </summary>
    public class DamSurfaceLineControl : UserControl, IPropertyControl
    {
        private readonly SurfaceLine2Control surfaceLineControl = new SurfaceLine2Control { Dock = DockStyle.Fill };

        public DamSurfaceLineControl()
        {
            Name = "SurfaceLine";
            Controls.Add(surfaceLineControl);
        }

        public object SelectedObject
        {
            get => surfaceLineControl.SelectedObject;
            set => surfaceLineControl.SelectedObject = value is LocationJob job ? job.Location?.LocalXZSurfaceLine2 : value;
        }

        public bool IsVisible => surfaceLineControl.IsVisible;
    }
}
