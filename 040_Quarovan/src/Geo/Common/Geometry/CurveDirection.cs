namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// Direction in which a curve is walked.
    /// </summary>
    public enum CurveDirection
    {
        Forward,
        Normal
    }
}
