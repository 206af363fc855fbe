/*
 * Shear strength models for soil, each with a display label; several Cu members show as Su, for
 * example CuMeasured as Su measured.
 */
using Quarovan.Standard.Attributes;

namespace Quarovan.Geotechnics
{
    public enum ShearStrengthModel
    {
        /// <summary>
        /// None is 1, so the rest follow from 2 (CPhi) to 13 (Anisotropic), and no member has value
        /// 0.
        /// </summary>
        [Label("None")]
        None = 1,

        [Label("C phi")]
        CPhi,

        [Label("Stress table")]
        StressTable,

        [Label("Pseudo values")]
        PseudoValues,

        [Label("Su measured")]
        CuMeasured,

        [Label("Su calculated")]
        CuCalculated,

        [Label("Su gradient")]
        CuGradient,

        // Models that other parts name.
        [Label("Su table")]
        SuTable,

        [Label("SHANSEP")]
        SHANSEP,

        [Label("C phi 1D stochast")]
        CPhi1DStochast,

        [Label("Ja Bb")]
        JaBb,

        [Label("Table based C POP")]
        TableBasedCPOP,

        [Label("Anisotropic")]
        Anisotropic
    }
}
