/*
 * Named point-segment type with no state or behaviour of its own; its IName members come from
 * GeometryPointSegment.
 */
using Quarovan.Geometry;
using Quarovan.Mathematics;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Validation;
using Quarovan.Standard.Language;
using Quarovan.Standard.Units;

namespace Quarovan.Stability
{
    public class ForbiddenLines : GeometryPointSegment, IName
    {
        public ForbiddenLines()
        {

        }
    }
}
