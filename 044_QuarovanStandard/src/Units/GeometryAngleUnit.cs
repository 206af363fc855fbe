/*
 * Angle units, of which only deg carries Label and Translation attributes.
 */
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.Units;

public enum GeometryAngleUnit
{
    [Label("DegreesID")]
    [Translation("DegreesID")]
    deg,
    rad,
    grad,
    tan,
    cot
}
