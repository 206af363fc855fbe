namespace Quarovan.Geometry
{
    /// <summary>
    /// The <see cref="BasicGeometryType"/> enum.
    /// </summary>
    public enum BasicGeometryType 
    {
        /// <summary>
        /// No specific geometry kind is set.
        /// </summary>
        None,

        GeometryPoint,

        GeometryCurve,

        GeometrySurface,

        /// <summary>
        /// The names under which the editors of the soil model ask for a point or a curve to insert.
        /// </summary>
        Point = GeometryPoint,

        Curve = GeometryCurve
    }
}
