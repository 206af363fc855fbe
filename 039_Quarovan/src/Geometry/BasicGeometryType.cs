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

        GeometrySurface
    }
}
