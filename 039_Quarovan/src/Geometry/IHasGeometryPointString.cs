/*
 * Exposes a read-only point string under the name SurfaceLine.
 */
namespace Quarovan.Geometry
{
    public interface IHasGeometryPointString
    {
        GeometryPointString SurfaceLine { get; }
    }
}
