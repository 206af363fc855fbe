/*
 * Dynamic viscosity units: one member, kNs_per_m2, labelled kNs/m².
 */
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.Units;

public enum DynamicViscosityUnit
{
    [Label("kNs/m²")]
    [XmlOldName("kNsperm2")]
    kNs_per_m2
}
