namespace Quarovan.Mathematics
{
    /// <summary>
    /// Outcome of intersecting two lines.
    /// </summary>
    public enum LineIntersection
    {
        /// <summary>
        /// There is no intersection of the lines.
        /// </summary>
        NoIntersection,

        /// <summary>
        /// The lines intersect;
        /// </summary>
        Intersects,

        /// <summary>
        /// The lines are parallel.
        /// </summary>
        Parallel,

        /// <summary>
        /// The lines lie on one line.
        /// </summary>
        Collinear,

        SinglePoint = Intersects,
        StricktIntersection = Intersects,
        IsIntersecting = Intersects,
        BetweenLineSegment = Intersects,
        IsParallel = Parallel,
        IsLineCollinear = Collinear
    }
}
