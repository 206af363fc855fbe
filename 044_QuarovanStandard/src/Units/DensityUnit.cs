/*
 * Density units: a single member, kg_per_m3, with one old name.
 */
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.Units;

public enum DensityUnit
{
    [Label("kg/m³")]
    [XmlOldName("kgperm3")]
    kg_per_m3
}
