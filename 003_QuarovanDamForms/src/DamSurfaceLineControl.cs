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
        private SurfaceLine2Control surfaceLineControl;

        public DamSurfaceLineControl()
        {
            Name = "SurfaceLine";
        }

        /// <summary>
        /// The surface line panel is made on first use, when the main form's controls are set up
        /// (as the geotechnics plug-in makes its own).
        /// </summary>
        public object SelectedObject
        {
            get => surfaceLineControl?.SelectedObject;
            set
            {
                if (surfaceLineControl == null)
                {
                    surfaceLineControl = new SurfaceLine2Control { Dock = DockStyle.Fill };
                    Controls.Add(surfaceLineControl);
                }
                surfaceLineControl.SelectedObject = value is LocationJob job ? job.Location?.LocalXZSurfaceLine2 : value;
            }
        }

        public bool IsVisible => surfaceLineControl?.IsVisible ?? false;
    }
}
