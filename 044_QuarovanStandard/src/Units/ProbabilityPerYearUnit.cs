/*
 * Probability-per-year units counting up from Fraction at zero. ReturnPeriod is the only member
 * without a Translation, and its Label is just YearUnitID.
 */
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.Units;

public enum ProbabilityPerYearUnit
{
    [Label("-/YearUnitID")]
    [Translation("-/yr")]
    Fraction,

    [Label("%/YearUnitID")]
    [Translation("PercentagePerYear")]
    Percentage,

    [Label("‰/YearUnitID")]
    [Translation("PromillagePerYear")]
    Promillage,

    [Label("YearUnitID")]
    ReturnPeriod,

    [Label("β/YearUnitID")]
    [Translation("ReliabilityPerYear")]
    Reliability
}
