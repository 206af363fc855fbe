using System.Linq;
using DotSpatial.Symbology;

namespace Quarovan.Standard.Forms.Maps
{
    public partial class MapEditor
    {
        /// <summary>
        /// Rebuilds the legend drawn on the map (see MapControl_Paint): the colour classes of the
        /// visible raster layers, in layer order, each class whose legend item is visible. Feature
        /// layers are listed in the map's own legend.
        /// </summary>
        private void UpdateLegendItems()
        {
            legendItems.Clear();
            foreach (IRasterLayer layer in MapControl.Layers.OfType<IRasterLayer>().Where(l => l.IsVisible && l.LegendItemVisible))
            {
                if (layer.Symbolizer.Scheme == null)
                {
                    continue;
                }

                foreach (ColorCategory category in layer.Symbolizer.Scheme.Categories.OfType<ColorCategory>().Where(c => c.LegendItemVisible))
                {
                    legendItems.Add(new LegendItem(category.LowColor, category.LegendText));
                }
            }

            MapControl.Invalidate();
        }
    }
}
