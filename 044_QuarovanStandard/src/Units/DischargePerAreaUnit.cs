/*
 * Discharge-per-area units: one member, litres per second per m².
 */
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.Units;

public enum DischargePerAreaUnit
{
    [Label("l/s/m²")]
    [XmlOldName("lsm2")]
    liter_per_s_per_m2
}
