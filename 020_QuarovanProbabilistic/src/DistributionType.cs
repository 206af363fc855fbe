/*
 * Enumerates the distribution kinds, each tagged with a short symbol and some with a label, a
 * translation key or a second XML name.
 */
using Quarovan.Standard.Attributes;

namespace Quarovan.Probabilistic
{
    public enum DistributionType
    {
        [XmlOldName("None")]
        [Label("Deterministic")]
        [Symbol("")]
        Deterministic,

        [Label("Uniform")]
        [Symbol("U")]
        Uniform,

        [Label("Triangular")]
        [Symbol("T")]
        Triangular = 11,

        /// <summary>
        /// Normal restarts the count at 2, so LogNormal through Gumbel take 3 to 9. With Triangular
        /// at 11 and the later explicit values, no number repeats and 15 is unused.
        /// </summary>
        [Label("Normal")]
        [Symbol("N")]
        Normal = 2,

        [Label("Log normal")]
        [XmlOldName("LogNormalII")]
        [Symbol("L")]
        LogNormal,

        [Symbol("E")]
        Exponential,

        [Symbol("G")]
        Gamma,

        [Label("Beta")]
        [Translation("BetaDistributionType")]
        [Symbol("B")]
        Beta,

        [Symbol("Fre")]
        Frechet,

        [Symbol("Wei")]
        Weibull,

        [Symbol("Gum")]
        Gumbel,

        [Symbol("Ray")]
        Rayleigh = 10,

        [Symbol("Par")]
        Pareto = 16,

        [Label("Truncated normal")]
        [Symbol("TN")]
        TruncatedNormal = 12,

        [Symbol("Table")]
        Table = 13,

        [Symbol("Stu")]
        StudentT = 14
    }
}
