using System.Drawing;
using Quarovan.Mathematics;

namespace Quarovan.Standard.Forms
{
    /// <summary>
    /// Container to rationalize passing graphics information from function to function.
    /// </summary>
    public struct GraphicsInfo
    {
        /// <summary>
        /// The <see cref="System.Drawing.Graphics"/> object to draw on.
        /// </summary>
        public Graphics Graphics;

        /// <summary>
        /// The height in pixels.
        /// </summary>
        public int Height;

        /// <summary>
        /// Whether the shape is being hovered over.
        /// </summary>
        public bool Hovered;

        /// <summary>
        /// The mouse position.
        /// </summary>
        public Point MousePosition;

        /// <summary>
        /// The projection to convert world coordinates to screen coordinates and vice versa.
        /// </summary>
        public IProjection Projection;

        /// <summary>
        /// Whether the shape is selected.
        /// </summary>
        public bool Selected;

        /// <summary>
        /// The unsnapped mouse position.
        /// </summary>
        public Point UnsnappedMousePosition;

        /// <summary>
        /// The width in pixels.
        /// </summary>
        public int Width;

        /// <summary>
        /// The world mouse position.
        /// </summary>
        public Point2D WorldMousePosition;
    }
}
