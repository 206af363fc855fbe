namespace Quarovan.Mathematics
{
    /// <summary>
    /// Outcome of intersecting two lines.
    /// </summary>
    enum LineIntersection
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
        Parallel
    }
}
