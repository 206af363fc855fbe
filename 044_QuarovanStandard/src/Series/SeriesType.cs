namespace Quarovan.Standard.Series;

/// <summary>
///     These values are used when drawing the series.
/// </summary>
public enum SeriesType
{
    /// <summary>
    /// These values select how the series is drawn.
    /// </summary>
    Point,
    Line,
    Area,
    Bar,
    StackedBar
}
