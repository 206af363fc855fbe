namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// Orientation of a closed polygon.
    /// </summary>
    public enum Clockwise
    {
        IsClockwise,
        AntiClockwise,
        NotEnoughUniquePoints,
        PointsOnLine
    }
}
