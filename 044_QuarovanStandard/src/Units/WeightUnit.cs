/*
 * Lists unit weights as force per volume, metric and imperial, each with a display label and an
 * alternate XML name.
 */
using System;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Properties;

namespace Quarovan.Standard.Units
{
    [Serializable]
    public enum WeightUnit
    {
        [Label("kN/m³")]
        [XmlOldName("kNm3")]
            kN_per_m3 = 0,
        [Label("N/m³")]
        [XmlOldName("Nm3")]
            N_per_m3=1,
        [Label("lb/in³")]
        [XmlOldName("lbin3")]
            lb_per_in3=2,
        /// <summary>
        /// MN_per_m3 is 3, after lb_per_in3, so values follow neither measurement system nor size.
        /// </summary>
        [Label("MN/m³")]
        [XmlOldName("MNm3")]
            MN_per_m3=3,
        [Label("lb/ft³")]
        [XmlOldName("lbft3")]
            lb_per_ft3=4
    }
}
