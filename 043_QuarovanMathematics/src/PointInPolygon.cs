namespace Quarovan.Mathematics
{
    /// <summary>
    /// default(PointInPolygon) is InsidePolygon, since it is 0; the later members are 1 and 2.
    /// </summary>
    public enum PointInPolygon
    {
        InsidePolygon = 0,
        OnPolygonEdge,
        OutsidePolygon,
        /// <summary>The name the drawing code uses for <see cref="OutsidePolygon"/>.</summary>
        Outside = OutsidePolygon,
    }
}
