using System.Collections.Generic;

namespace Quarovan.Standard.Forms
{
    /// <summary>
    /// Definitions of an event handler for an editor context menu.
    /// </summary>
    /// <param name="aX">The X screen-coordinate of the original cursor-position.</param>
    /// <param name="aY">The Y screen-coordinate of the original cursor-position.</param>
    /// <param name="aX2D">The X world-coordinate of the original cursor-position.</param>
    /// <param name="aY2D">The Y world-coordinate of the original cursor-position.</param>
    /// <param name="aX3D">The X 3D coordinate of the original cursor-position.</param>
    /// <param name="aY3D">The Y 3D coordinate of the original cursor-position.</param>
    /// <param name="aZ3D">The Z 3D coordinate of the original cursor-position.</param>
    /// <param name="dragObjectList">The objects that should be affected by command(s) invoked from the context menu.</param>
    public delegate void EditorContextMenuHandler(int aX, int aY, double aX2D, double aY2D,
        double aX3D, double aY3D, double aZ3D, List<IShape> dragObjectList);
}
