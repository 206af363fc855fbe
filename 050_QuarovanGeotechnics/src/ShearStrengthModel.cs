using Quarovan.Standard.Attributes;

namespace Quarovan.Geotechnics
{
    public enum ShearStrengthModel
    {
        /// <summary>
        /// Numbering starts at 1, so default(ShearStrengthModel) is 0, which matches no member. The
        /// later members run from 2 to 7.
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
        CuGradient
    }
}
