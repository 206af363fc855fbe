/*
 * A geometric line type for this namespace that adds no members of its own.
 */
using Quarovan.Geo.Common.Geometry;

namespace Quarovan.MacroStability.Data
{
    public class ForbiddenLine : Line
    {
        // no additional functionality
    }
}
