using NGeoUnitFraction = Quarovan.Standard.Attributes.LabelAttribute;

namespace Quarovan.Standard.Units;

public enum FractionUnit
{
    /// <summary>
    /// This is LabelAttribute under an alias, so it works the same as Label elsewhere.
    /// </summary>
    [NGeoUnitFraction("÷")]
    AsFraction,

    [NGeoUnitFraction("%")]
    Percentage,

    [NGeoUnitFraction("‰")]
    Promillage,

    [NGeoUnitFraction("ppm")]
    PartsPerMillion
}
