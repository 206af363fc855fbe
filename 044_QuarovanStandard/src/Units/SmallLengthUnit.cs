/*
 * Small length units mm and cm, each labelled with its own name.
 */
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.Units;

public enum SmallLengthUnit
{
    [Label("mm")]
    mm,

    [Label("cm")]
    cm
}
