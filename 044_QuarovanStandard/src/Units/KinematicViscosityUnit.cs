/*
 * Kinematic viscosity units: one member, m2_per_s, with the old name m2pers.
 */
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.Units;

public enum KinematicViscosityUnit
{
    [Label("m²/s")]
    [XmlOldName("m2pers")]
    m2_per_s
}
