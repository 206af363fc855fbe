/*
 * Lists transmissivity units as area per time, each with a display label and an alternate XML
 * name. Labels for per-day and per-hour units embed the TranslatableUnitID names DayUnitID and
 * HourUnitID in place of a time symbol. Per-second and per-minute units write s, sec or min
 * directly.
 */
using System;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Properties;

namespace Quarovan.Standard.Units
{
    [Serializable]
    public enum TransmissivityUnit
    {
      [Label("m²/DayUnitID")]
      [XmlOldName("m2day")]
         m2_per_day = 0,
      /// <summary>
      /// Integer order is not unit size order: m2_per_s is 1, between a per-day and a per-hour
      /// unit, so values cannot rank units by size.
      /// </summary>
      [Label("m²/s")]
      [XmlOldName("m2s")]
         m2_per_s =1,
      [Label("m²/HourUnitID")]
      [XmlOldName("m2hr")]
         m2_per_hr = 2,
      [Label("m²/min")]
      [XmlOldName("m2min")]
         m2_per_min = 3,
      [Label("cm²/DayUnitID")]
      [XmlOldName("cm2day")]
         cm2_per_day = 4,
      [Label("cm²/HourUnitID")]
      [XmlOldName("cm2hr")]
         cm2_per_hr = 5,
      [Label("cm²/min")]
      [XmlOldName("cm2min")]
         cm2_per_min =6,
      [Label("cm²/sec")]
      [XmlOldName("cm2sec")]
         cm2_per_sec =7,
      [Label("mm²/DayUnitID")]
      [XmlOldName("")]
         mm2_per_day = 8,
      [Label("mm²/HourUnitID")]
      [XmlOldName("mm2hr")]
         mm2_per_hr =9,
      [Label("ft²/DayUnitID")]
      [XmlOldName("ft2day")]
         ft2_per_day = 10,
      [Label("ft²/HourUnitID")]
      [XmlOldName("ft2hr")]
         ft2_per_hr =11,
      [Label("in²/DayUnitID")]
      [XmlOldName("in2day")]
         in2_per_day = 12,
      [Label("in²/HourUnitID")]
      [XmlOldName("in2hr")]
         in2_per_hr = 13
    }
}
