/*
 * Count unit: a single member, Number, labelled #.
 */
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.Units;

public enum NumberUnit
{
    [Label("#")]
    Number
}
