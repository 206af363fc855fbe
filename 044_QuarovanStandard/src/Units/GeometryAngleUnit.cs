using NGeoLabel = Quarovan.Standard.Attributes.LabelAttribute;

namespace Quarovan.Standard.Units;

public enum GeometryAngleUnit
{
    /// <summary>
    /// Only deg has a label; the other members have none.
    /// </summary>
    [NGeoLabel("DegreesID")]
    [Quarovan.Standard.Attributes.Translation("DegreesID")]
    deg,
    rad,
    grad,
    tan,
    cot
}
