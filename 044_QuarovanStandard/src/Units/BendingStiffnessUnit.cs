/*
 * Bending stiffness units: one member with two XmlOldName entries.
 */
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.Units;

public enum BendingStiffnessUnit
{
    [Label("kNm²/m")]
    [XmlOldName("kNm2perMeter", "kNm2_per_meter")]
    kNm2_per_m
}
