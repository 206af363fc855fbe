namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// Where a point lies with respect to a polygon.
    /// </summary>
    public enum PointInPolygon
    {
        InsidePolygon,
        OnPolygonEdge,
        OutsidePolygon
    }
}
