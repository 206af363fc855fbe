using System;
using System.Drawing;
using Quarovan.Mathematics;

namespace Quarovan.Standard.Forms
{
    /// <summary>
    /// Projection interface as to translate coordinates from world to screen and vice versa
    /// </summary>
    public interface IProjection
    {
        /// <summary>
        /// Occurs whenever the coordinate system changes.
        /// </summary>
        event EventHandler CoordinateSystemChanged;
        /// <summary>
        /// Convert a world point to screen.
        /// </summary>
        /// <param name="worldPoint">world point</param>
        /// <returns>screen point</returns>
        Point ConvertToScreen(Point2D worldPoint);
        /// <summary>
        /// Convert a size in world units to screen units
        /// </summary>
        /// <param name="worldSize">size in world units</param>
        /// <returns>size in screen units</returns>
        Size ConvertToScreen(SizeF worldSize);
        /// <summary>
        /// Convert a size in screen units to world units
        /// </summary>
        /// <param name="screenSize">size in screen units</param>
        /// <returns>size in world units</returns>
        SizeF ConvertToWorld(Size screenSize);
        /// <summary>
        /// Convert a given point from screen to world point
        /// </summary>
        /// <param name="screenPoint">point in screen units</param>
        /// <returns>point in world units</returns>
        Point2D ConvertToWorld(Point screenPoint);
    }
}
