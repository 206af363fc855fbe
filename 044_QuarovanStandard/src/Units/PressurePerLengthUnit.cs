/*
 * Weight-per-volume units labelled as force per cubic length, plus MPa/m as the last member. Every
 * member lists old names under XmlOldName: two each, except for MPa_per_m, which lists one.
 */
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.Units;

public enum PressurePerLengthUnit
{
    [Label("kN/m³")]
    [XmlOldName("KNm", "kNm3")]
    kN_per_m3,

    [Label("N/m³")]
    [XmlOldName("Nm", "Nm3")]
    N_per_m3,

    [Label("kN/cm³")]
    [XmlOldName("KNcm", "kNcm3")]
    kN_per_cm3,

    [Label("lb/in³")]
    [XmlOldName("lbin", "lbin3")]
    lb_per_in3,

    [Label("lb/ft³")]
    [XmlOldName("lbft", "lbft3")]
    lb_per_ft3,

    [Label("kip/inch³")]
    [XmlOldName("kipinch", "kipinch3")]
    kip_per_inch3,

    [Label("MPa/m")]
    [XmlOldName("MPam")]
    MPa_per_m
}
