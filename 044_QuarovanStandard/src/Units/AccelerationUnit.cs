/*
 * Acceleration units: a single member, mpers, labelled m/s².
 */
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.Units;

public enum AccelerationUnit
{
    [Label("m/s²")]
    [XmlOldName("")]
    mpers
}
