/*
 * Enthalpy units: one member, m2_per_s2, labelled m²/s².
 */
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.Units;

public enum EnthalpyUnit
{
    [Label("m²/s²")]
    m2_per_s2
}
