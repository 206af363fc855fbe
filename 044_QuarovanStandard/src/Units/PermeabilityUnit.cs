/*
 * Permeability units given as length per time, each with a Label and an XmlOldName. Only m_per_hr
 * and m_per_day also carry a Translation, and their Labels contain HourUnitID and DayUnitID.
 */
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.Units;

public enum PermeabilityUnit
{
    [Label("m/s")]
    [XmlOldName("ms")]
    m_per_s,

    [Label("m/min")]
    [XmlOldName("mmin")]
    m_per_min,

    [Label("m/HourUnitID")]
    [Translation("m/hr")]
    [XmlOldName("mhr")]
    m_per_hr,

    [Label("m/DayUnitID")]
    [Translation("m/day")]
    [XmlOldName("mday")]
    m_per_day,

    [Label("cm/s")]
    [XmlOldName("cms")]
    cm_per_s,

    [Label("mm/s")]
    [XmlOldName("mms")]
    mm_per_s
}
