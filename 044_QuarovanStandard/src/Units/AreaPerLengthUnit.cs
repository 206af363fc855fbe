/*
 * Area-per-length units: one member, m2_per_m, with the old name m2.
 */
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.Units;

public enum AreaPerLengthUnit
{
    [Label("m²/m")]
    [XmlOldName("m2")]
    m2_per_m
}
