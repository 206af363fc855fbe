namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// Intersection point between layers
    /// </summary>
    public struct LayerIntersectionPoint
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LayerIntersectionPoint"/> struct.
        /// </summary>
        /// <param name="intersectionPoint">The intersection point.</param>
        /// <param name="surface">The surface.</param>
        internal LayerIntersectionPoint(Point2D intersectionPoint, SoilLayer2D surface)
        {
            // Pairs a crossing point with the soil layer whose boundary produced it, so a layer
            // can later be built from two such points.
            IntersectionPoint = intersectionPoint;
            Surface = surface;
        }

        /// <summary>
        /// Gets the intersection point.
        /// </summary>
        /// <value>
        /// The intersection point.
        /// </value>
        internal Point2D IntersectionPoint { get; }
        /// <summary>
        /// Gets the surface.
        /// </summary>
        /// <value>
        /// The surface.
        /// </value>
        internal SoilLayer2D Surface { get; }
    }
}
