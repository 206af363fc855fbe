/*
 * Holds one unit, kilonewtons per metre, with no alternate XML name.
 */
using System;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Properties;

namespace Quarovan.Standard.Units
{
    [Serializable]
    public enum WeightPerLengthUnit
    {
        [Label("kN/m")]
            kN_per_m = 0,
    }
}
