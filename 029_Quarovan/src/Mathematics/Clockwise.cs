namespace Quarovan.Mathematics
{
    /// <summary>
    /// Orientation of a sequence of points.
    /// </summary>
    enum Clockwise
    {
        /// <summary>
        /// Points are sorted clockwise at a spline.
        /// </summary>
        IsClockwise,

        /// <summary>
        /// Points are not sorted clockwise at a spline.
        /// </summary>
        AntiClockwise,

        /// <summary>
        /// Not enough unique points to tell whether they are clockwise.
        /// </summary>
        NotEnoughUniquePoints,

        /// <summary>
        /// Points are on a line, that doesn't count as clockwise or anticlockwise
        /// </summary>
        PointsOnLine
    }
}
