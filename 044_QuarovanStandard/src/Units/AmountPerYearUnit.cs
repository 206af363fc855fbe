/*
 * Currency-per-year units whose labels end in YearUnitID, as written.
 */
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.Units;

public enum AmountPerYearUnit
{
    [Label("€/YearUnitID")]
    Euro,

    [Label("k€/YearUnitID")]
    kEuro,

    [Label("M€/YearUnitID")]
    MEuro
}
