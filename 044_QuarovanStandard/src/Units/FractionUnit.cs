using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.Units;

public enum FractionUnit
{
    /// <summary>
    /// Each member's Label is the symbol it is shown with.
    /// </summary>
    [Label("÷")]
    AsFraction,

    [Label("%")]
    Percentage,

    [Label("‰")]
    Promillage,

    [Label("ppm")]
    PartsPerMillion
}
