namespace Quarovan.Mathematics
{
    /// <summary>
    /// Position of a point relative to a polygon.
    /// </summary>
    enum PointInPolygon
    {
        /// <summary>
        /// The point is inside the polygon.
        /// </summary>
        InsidePolygon,

        /// <summary>
        /// The point is on the edge of the polygon.
        /// </summary>
        OnPolygonEdge,

        /// <summary>
        /// The point is outside the polygon.
        /// </summary>
        OutsidePolygon
    }
}
