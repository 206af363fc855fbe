/*
 * Names identifiers that other unit enums reuse verbatim as Label text; only the names match,
 * since DayUnitID is 2 here but TimeUnit.day is 3.
 */
using System;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Properties;

namespace Quarovan.Standard.Units
{
    [Serializable]
    public enum TranslatableUnitID
    {
        YearUnitID = 0,
        MonthUnitID = 1,
        DayUnitID = 2,
        HourUnitID = 3,
        HeightWithRespectToReferenceID = 4,
        DegreesID = 5,
    }
}
