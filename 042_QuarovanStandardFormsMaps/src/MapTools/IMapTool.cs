using System.Collections;
using System.Windows.Forms;
using DotSpatial.Controls;
using DotSpatial.Data;

namespace Quarovan.Standard.Forms.Maps.MapTools
{
    /// <summary>
    /// A tool on the map editor's map: the editor hands it the map, the selection and the mouse and
    /// paint events of the map; only one tool is active at a time.
    /// </summary>
    public interface IMapTool
    {
        Map MapControl { set; }
        bool IsActive { get; set; }
        IFeature SelectedFeature { get; set; }
        IMapFeatureLayer SelectedLayer { get; set; }
        IList SelectedList { get; set; }
        void MapControl_MouseDown(object sender, MouseEventArgs e);
        void MapControl_MouseMove(object sender, MouseEventArgs e);
        void MapControl_MouseUp(object sender, MouseEventArgs e);
        void MapControl_MouseWheel(object sender, MouseEventArgs e);
        void MapControl_Paint(object sender, PaintEventArgs e);
    }

    /// <summary>
    /// A map tool with an entry in the map's context menu.
    /// </summary>
    public interface IContextMenuMapTool : IMapTool
    {
        ToolStripMenuItem ToolStripMenuItem { get; }
    }
}
