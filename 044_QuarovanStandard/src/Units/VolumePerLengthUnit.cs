/*
 * Holds one unit, cubic metres per metre, whose alternate XML name is m3.
 */
using System;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Properties;

namespace Quarovan.Standard.Units
{
     [Serializable]
    public enum VolumePerLengthUnit
    {
        [Label("m³/m")]
        [XmlOldName("m3")]
            m3_per_m = 0,
    }
}
