/*
 * Count-per-year unit: one member, Number, labelled #/YearUnitID.
 */
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.Units;

public enum NumberPerYearUnit
{
    [Label("#/YearUnitID")]
    Number
}
