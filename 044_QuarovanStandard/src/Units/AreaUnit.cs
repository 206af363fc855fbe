/*
 * Area units in m², cm², mm² and km², each with a Label.
 */
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.Units;

public enum AreaUnit
{
    [Label("m²")]
    m2,

    [Label("cm²")]
    cm2,

    [Label("mm²")]
    mm2,

    [Label("km²")]
    km2
}
