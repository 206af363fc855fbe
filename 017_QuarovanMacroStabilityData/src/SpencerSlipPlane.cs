using Quarovan.Geo.Common.Geometry;

namespace Quarovan.MacroStability.Data
{
    /// <summary>
    /// Sliding plane that not necessarily starts at the left part of the surface.
    /// </summary>
    public class SpencerSlipPlane : GeometryPointString
    {
    }
}
