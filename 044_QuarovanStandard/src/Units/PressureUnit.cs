/*
 * Pressure units in SI and imperial forms, each with a Label. kPa, MPa, psi, ksi and GPa carry no
 * XmlOldName, and each of the others lists one.
 */
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.Units;

public enum PressureUnit
{
    [Label("kN/m²")]
    [XmlOldName("kNm2")]
    kN_per_m2,

    [Label("N/m²")]
    [XmlOldName("Nm2")]
    N_per_m2,

    [Label("Pa")]
    [XmlOldName("pa")]
    Pa,

    [Label("kPa")]
    kPa,

    [Label("MPa")]
    MPa,

    [Label("kN/cm²")]
    [XmlOldName("KNcm2")]
    kN_per_cm2,

    [Label("psi")]
    psi,

    [Label("ksi")]
    ksi,

    [Label("N/mm²")]
    [XmlOldName("Nmm2")]
    N_per_mm2,

    [Label("GPa")]
    GPa
}
