using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.Units;

public enum HourDayYearTimeUnit
{
    /// <summary>
    /// The Label values are keys such as HourUnitID.
    /// </summary>
    [Label("HourUnitID")]
    hr,

    [Label("DayUnitID")]
    day,

    [Label("YearUnitID")]
    year
}
