/*
 * Inverse time units from per second to per year, each with a Label such as 1/s.
 */
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.Units;

public enum InverseTimeUnit
{
    [Label("1/s")]
    per_s,

    [Label("1/min")]
    per_min,

    [Label("1/HourUnitID")]
    per_hr,

    [Label("1/DayUnitID")]
    per_day,

    [Label("1/YearUnitID")]
    per_year
}
