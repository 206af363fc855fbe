using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.Units;

public enum ProbabilityUnit
{
    /// <summary>
    /// Only Fraction also has a Translation.
    /// </summary>
    [Label("-")]
    [Translation("-")]
    Fraction,

    [Label("%")]
    Percentage,

    [Label("‰")]
    Promillage,

    [Label("β")]
    Reliability
}
