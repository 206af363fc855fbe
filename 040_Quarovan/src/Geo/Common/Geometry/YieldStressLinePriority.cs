namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// Which yield stress wins where a yield stress line and other definitions meet.
    /// </summary>
    public enum YieldStressLinePriority
    {
        Line,
        Soil,
        Preconsolidation
    }
}
