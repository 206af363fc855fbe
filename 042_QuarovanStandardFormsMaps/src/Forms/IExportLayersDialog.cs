using System.Collections.Generic;
using System.IO;
using DotSpatial.Controls;

namespace Quarovan.Standard.Forms.Maps.Forms
{
    /// <summary>
    /// The dialog in which the layers to export and the directory to export them to are chosen.
    /// </summary>
    public interface IExportLayersDialog
    {
        List<SelectableLayerItem> SelectableLayerItems { get; set; }
        DirectoryInfo DestinationDirectory { get; set; }
    }

    /// <summary>
    /// A map layer with a tick for whether it is exported.
    /// </summary>
    public class SelectableLayerItem
    {
        public bool Selected { get; set; }
        public IMapLayer Layer { get; set; }
    }
}
