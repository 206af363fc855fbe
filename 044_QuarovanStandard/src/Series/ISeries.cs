using System.Drawing;

namespace Quarovan.Standard.Series;

/// <summary>
/// Interface for series.
/// </summary>
public interface ISeries
{
    /// <summary>
    ///     Name of the series.
    /// </summary>
    string Name { get; }

    /// <summary>
    ///     X-Values of the series as an object.
    /// </summary>
    object[] XValues { get; }

    /// <summary>
    ///     Y-Values of the series.
    /// </summary>
    double[] YValues { get; }

    /// <summary>
    ///     Description of each series value.
    /// </summary>
    string[] Descriptions { get; }

    /// <summary>
    ///     Type of the series.
    /// </summary>
    SeriesType SeriesType { get; }

    /// <summary>
    /// This sets drawing order or emphasis next to other series.
    /// </summary>
    SeriesPriority SeriesPriority { get; }

    /// <summary>
    ///     Color of the series.
    /// </summary>
    Color Color { get; }
}
