namespace Quarovan.Geometry
{
    /// <summary>
    /// For types that expose the points attached to their point string.
    /// </summary>
    public interface IHasGeometryPointStringAttachedPoints
    {
        /// <summary>
        /// Gets the attached points.
        /// </summary>
        GeometryPoint[] GetGeometryPointStringAttachedPoints();
    }
}
