/*
 * Volumetric discharge units in metric, imperial, litre and gallon forms. Each has a Label and an
 * XmlOldName made of the unit letters run together. Values are implicit, so member order fixes
 * each member's number.
 */
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.Units;

public enum DischargeUnit
{
    /// <summary>
    /// This first member has value zero, and its Label writes day out instead of the DayUnitID used
    /// by the other day members.
    /// </summary>
    [Label("m³/day")]
    [XmlOldName("m3day")]
    m3_per_day,

    [Label("m³/s")]
    [XmlOldName("m3s")]
    m3_per_s,

    [Label("m³/HourUnitID")]
    [XmlOldName("m3hr")]
    m3_per_hr,

    [Label("m³/min")]
    [XmlOldName("m3min")]
    m3_per_min,

    [Label("cm³/DayUnitID")]
    [XmlOldName("cm3day")]
    cm3_per_day,

    [Label("cm³/HourUnitID")]
    [XmlOldName("cm3hr")]
    cm3_per_hr,

    [Label("cm³/min")]
    [XmlOldName("cm3min")]
    cm3_per_min,

    [Label("cm³/sec")]
    [XmlOldName("cm3sec")]
    cm3_per_sec,

    [Label("mm³/DayUnitID")]
    [XmlOldName("mm3day")]
    mm3_per_day,

    [Label("mm³/HourUnitID")]
    [XmlOldName("mm3hr")]
    mm3_per_hr,

    [Label("ft³/DayUnitID")]
    [XmlOldName("ft3day")]
    ft3_per_day,

    /// <summary>
    /// Its Label writes hr out, unlike the HourUnitID used by the other hour members.
    /// </summary>
    [Label("ft³/hr")]
    [XmlOldName("ft3hr")]
    ft3_per_hr,

    [Label("in³/DayUnitID")]
    [XmlOldName("in3day")]
    in3_per_day,

    [Label("in³/HourUnitID")]
    [XmlOldName("in3hr")]
    in3_per_hr,

    [Label("Liter/DayUnitID")]
    [XmlOldName("Literday")]
    liter_per_day,

    [Label("Gallon/DayUnitID")]
    [XmlOldName("Gallonday")]
    gallon_per_day
}
