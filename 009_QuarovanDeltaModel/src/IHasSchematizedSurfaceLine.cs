using Quarovan.Geotechnics.SurfaceLines;

namespace Quarovan.DeltaModel
{
    /// <summary>
    /// Defines an interface for classes which have a property SchematizedSurfaceLine
    /// </summary>
    public interface IHasSchematizedSurfaceLine
    {
        /// <summary>
        /// Gets a dirt free <see cref="SurfaceLine2"/>.
        /// </summary>
        SurfaceLine2 SchematizedSurfaceLine { get; }
    }
}
