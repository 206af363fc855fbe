/*
 * Lists units of load per area and of pressure, each with a display label; MPa, psi and ksi carry
 * no alternate XML name.
 */
using System;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Properties;

namespace Quarovan.Standard.Units
{
    [Serializable]
    public enum UniformLoadUnit
    {
        [Label("kN/m²")]
        [XmlOldName("KNm2")]
            kN_per_m2 = 0,
        /// <summary>
        /// N_per_m2 and Pa are equal in size, as are N_per_mm2 and MPa, yet each stays a separate
        /// member with its own value and label.
        /// </summary>
        [Label("N/m²")]
        [XmlOldName("Nm2")]
            N_per_m2 = 1,
        [Label("Pa")]
        [XmlOldName("pa")]
            Pa = 2,
        [Label("kPa")]
        [XmlOldName("kpa")]
            kPa = 3,
        [Label("MPa")]
            MPa = 4,
        [Label("kN/cm²")]
        [XmlOldName("KNcm2")]
            kN_per_cm2 = 5,
        [Label("psi")]
            psi = 6,
        [Label("ksi")]
            ksi = 7,
        [Label("N/mm²")]
        [XmlOldName("Nmm2")]
            N_per_mm2 = 8,
    }
}
