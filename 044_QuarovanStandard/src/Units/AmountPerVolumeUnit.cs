/*
 * Currency-per-cubic-metre units, each with a Label and an XmlOldName.
 */
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.Units;

public enum AmountPerVolumeUnit
{
    [Label("€/m³")]
    [XmlOldName("EuroPerVolume")]
    Euro_per_m3,

    [Label("k€/m³")]
    [XmlOldName("kEuroPerVolume")]
    kEuro_per_m3
}
