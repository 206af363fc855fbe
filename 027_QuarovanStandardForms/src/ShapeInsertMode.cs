namespace Quarovan.Standard.Forms
{
    /// <summary>
    /// Describes the shape insert mode
    /// </summary>
    public enum ShapeInsertMode
    {
        /// <summary>
        /// Single point
        /// </summary>
        Point,
        /// <summary>
        /// One two-point line
        /// </summary>
        Line,
        /// <summary>
        /// Multiple shapes
        /// </summary>
        PolyLine,
        /// <summary>
        /// Multiple points, with a line from the last point to the mouse
        /// </summary>
        Rubberband
    }
}
