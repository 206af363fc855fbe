/*
 * Marks a Line type used as a forbidden line in a construction stage.
 */
using Quarovan.Geo.Common.Geometry;

namespace Quarovan.MacroStability.Data
{
    public class ForbiddenLine : Line
    {
    }
}
