namespace Quarovan.Geometry
{
    /// <summary>
    /// Modes for line intersection with extrapolation mode.
    /// </summary>
    public enum ExtraPolationMode
    {
        /// <summary>
        /// Extrapolates in the direction from begin point to end point.
        /// </summary>
        Beyond,

        /// <summary>
        /// Extrapolation mode for horizontal lines.
        /// (Intersection point is created at intersection between horizontal lines and end point of other line.)
        /// </summary>
        Horizontal
    }
}
