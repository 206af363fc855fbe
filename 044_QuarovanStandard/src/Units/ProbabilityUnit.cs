using Quarovan.Standard.Attributes;
using NApplicationUnit = Quarovan.Standard.Attributes.LabelAttribute;

namespace Quarovan.Standard.Units;

public enum ProbabilityUnit
{
    /// <summary>
    /// This is LabelAttribute under an alias; only Fraction also has a Translation.
    /// </summary>
    [NApplicationUnit("-")]
    [Translation("-")]
    Fraction,

    [NApplicationUnit("%")]
    Percentage,

    [NApplicationUnit("‰")]
    Promillage,

    [NApplicationUnit("β")]
    Reliability
}
