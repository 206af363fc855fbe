/*
 * Currency amount units Euro, kEuro and MEuro, each with a Label.
 */
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.Units;

public enum AmountUnit
{
    [Label("€")]
    Euro,

    [Label("k€")]
    kEuro,

    [Label("M€")]
    MEuro
}
