using Quarovan.Geotechnics.GeotechnicalGeometry;

namespace Quarovan.DeltaModel
{
    /// <summary>
    /// Defines an interface for classes which have a property SurfaceLine
    /// </summary>
    public interface IHasSurfaceLine
    {
        /// <summary>
        /// Gets the surface line.
        /// </summary>
        LocalizedGeometryPointString SurfaceLine { get; }
    }
}
