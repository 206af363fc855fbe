/*
 * Probability-per-kilometre-per-year units, each with a Label containing YearUnitID and a
 * Translation, where Reliability is shown with β.
 */
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.Units;

public enum ProbabilityPerKmPerYearUnit
{
    [Label("-/km/YearUnitID")]
    [Translation("-/km/yr")]
    Fraction,

    [Label("%/km/YearUnitID")]
    [Translation("PercentagePerKmPerYear")]
    Percentage,

    [Label("‰/km/YearUnitID")]
    [Translation("PromillagePerKmPerYear")]
    Promillage,

    [Label("β/km/YearUnitID")]
    [Translation("ReliabilityPerKmPerYear")]
    Reliability
}
