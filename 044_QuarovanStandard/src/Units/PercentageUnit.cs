/*
 * Percentage unit: a single member, Percentage, labelled %.
 */
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.Units;

public enum PercentageUnit
{
    [Label("%")]
    Percentage
}
