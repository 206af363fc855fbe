namespace Quarovan.Mathematics
{
    /// <summary>
    /// Side of a line on which a point lies.
    /// </summary>
    enum PointLocation
    {
        /// <summary>
        /// The point is left of the line.
        /// </summary>
        Left,

        /// <summary>
        /// The point is right of the line.
        /// </summary>
        Right,

        /// <summary>
        /// The point is on the line.
        /// </summary>
        On
    }
}
