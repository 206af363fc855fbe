/*
 * Large pressure units MPa and GPa, each labelled with its own name.
 */
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.Units;

public enum LargePressureUnit
{
    [Label("MPa")]
    MPa,

    [Label("GPa")]
    GPa
}
