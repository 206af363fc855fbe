/*
 * Currency-per-square-metre units, each with a Label and an XmlOldName.
 */
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.Units;

public enum AmountPerAreaUnit
{
    [Label("€/m²")]
    [XmlOldName("EuroPerArea")]
    Euro_per_m2,

    [Label("k€/m²")]
    [XmlOldName("kEuroPerArea")]
    kEuro_per_m2
}
