using NGeoTranslationAttribute = Quarovan.Standard.Attributes.LabelAttribute;

namespace Quarovan.Standard.Units;

public enum HourDayYearTimeUnit
{
    /// <summary>
    /// This is LabelAttribute under an alias, and its values are keys such as HourUnitID.
    /// </summary>
    [NGeoTranslationAttribute("HourUnitID")]
    hr,

    [NGeoTranslationAttribute("DayUnitID")]
    day,

    [NGeoTranslationAttribute("YearUnitID")]
    year
}
