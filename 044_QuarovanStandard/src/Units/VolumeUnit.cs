/*
 * Holds one unit, cubic metres, with no alternate XML name.
 */
using System;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Properties;

namespace Quarovan.Standard.Units
{
    [Serializable]
    public enum VolumeUnit 
    {
        [Label("m³")]
            m3 = 0,
    }
}
