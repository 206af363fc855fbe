using Quarovan.Geotechnics.Soils;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Language;

namespace Quarovan.DSoilModel.Forms
{
    public partial class DSoilModelGeometryEditor
    {
        /// <summary>
        /// Shows a 2D soil profile with its geometry, layers and placements (as AddSoilProfile2D adds them),
        /// unless the same profile, by name, is shown already; a newly shown profile is zoomed to.
        /// </summary>
        private void ShowSoilProfile2D(object sender)
        {
            var soilProfile2D = (SoilProfile2D) sender;
            if (spatialEditor.EmptySelection == null ||
                !(spatialEditor.EmptySelection.DataObject is SoilProfile2D shown) ||
                shown.Name != soilProfile2D.Name)
            {
                Clear();
                AddSoilProfile2D(soilProfile2D);
                spatialEditor.EmptySelection = new EmptyShape(sender);
                spatialEditor.Refresh();
                spatialEditor.ZoomToExtents(true);
            }
            SetCaption(string.Format(LocalizationManager.GetTranslatedText(this, "ShowSoilProfile2D"), soilProfile2D.Name));
        }
    }
}
