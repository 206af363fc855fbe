namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// How two line segments meet.
    /// </summary>
    public enum LineIntersection
    {
        NoIntersection,
        Intersects,
        Parallel,
        Collinear
    }
}
