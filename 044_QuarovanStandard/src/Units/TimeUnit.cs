/*
 * Lists time units with display labels and, through XmlOldName, alternate XML names; an entry can
 * list more than one, as s lists both Seconds and second.
 */
using System;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Properties;

namespace Quarovan.Standard.Units
{
    
        [Serializable]
    public enum TimeUnit
    {
        [Label("s")]
        [XmlOldName("Seconds", "second")]
            s = 0,
        [Label("min")]
        [XmlOldName("Minute", "minute")]
            min = 1,
        /// <summary>
        /// The hr, day and year labels are the TranslatableUnitID member names, not unit symbols.
        /// </summary>
        [Label("HourUnitID")]
        [XmlOldName("Hour", "hour")]
            hr = 2,
        [Label("DayUnitID")]
            day = 3,
        [Label("YearUnitID")]
        [XmlOldName("Year")]
            year = 4,
    }
}
