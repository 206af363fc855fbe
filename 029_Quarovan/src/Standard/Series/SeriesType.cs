namespace Quarovan.Standard.Series
{
    /// <summary>
    /// Series type
    /// </summary>
    internal enum SeriesType
    {
        /// <summary>
        /// How a series is drawn.
        /// </summary>
        Point,

        Line,

        Area,

        Bar,

        StackedBar
    }
}
