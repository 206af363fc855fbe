/*
 * Currency-per-length units with Label and XmlOldName attributes, where Euro_per_m lists two old
 * names and each of the others lists one.
 */
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.Units;

public enum AmountPerLengthUnit
{
    [Label("€/m")]
    [XmlOldName("EuroPerMeter", "EuroPerLength")]
    Euro_per_m,

    [Label("k€/m")]
    [XmlOldName("kEuroPerLength")]
    kEuro_per_m,

    [Label("M€/m")]
    [XmlOldName("MEuroPerLength")]
    MEuro_per_m,

    [Label("M€/km")]
    [XmlOldName("MEuroPerKilometer")]
    MEuro_per_km
}
