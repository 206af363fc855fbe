/*
 * A point string type for Spencer slip planes that adds nothing to its base.
 */
using Quarovan.Geo.Common.Geometry;

namespace Quarovan.MacroStability.Data
{
    public class SpencerSlipPlane : GeometryPointString
    {
    }
}
