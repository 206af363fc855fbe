/*
 * Discharge-per-length units, each with a Label and an XmlOldName made of the unit letters run
 * together without separators. The labels of the hour and day members contain HourUnitID or
 * DayUnitID, as written.
 */
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.Units;

public enum DischargePerLengthUnit
{
    [Label("l/s/m")]
    [XmlOldName("lsm")]
    liter_per_s_per_m,

    [Label("m³/s/m")]
    [XmlOldName("m3sm")]
    m3_per_s_per_m,

    [Label("m³/min/m")]
    [XmlOldName("m3minm")]
    m3_per_min_per_m,

    [Label("m³/HourUnitID/m")]
    [XmlOldName("m3hrm")]
    m3_per_hr_per_m,

    [Label("m³/DayUnitID/m")]
    [XmlOldName("m3daym")]
    m3_per_day_per_m,

    [Label("l/min/m")]
    [XmlOldName("lminm")]
    liter_per_min_per_m,

    [Label("l/DayUnitID/m")]
    [XmlOldName("ldaym")]
    liter_per_day_per_m,

    [Label("l/HourUnitID/m")]
    [XmlOldName("lhrm")]
    liter_per_hr_per_m
}
