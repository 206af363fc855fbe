/*
 * Mean and Design deterministic modes carry translation keys; Probabilistic has none.
 */
using Quarovan.Standard.Attributes;

namespace Quarovan.Stability
{
    public enum ProbabilisticCalculationType
    {
        [Translation("Mean")]
        DeterministicMean,
        [Translation("Design")]
        DeterministicDesign,
        Probabilistic
    }
}
