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
        PolyLine
    }
}
