/*
 * Declares UserColumnFilters, an enum of filter names running from DGeoStability to Any with no
 * explicit values. Two members carry an XmlOldName attribute that gives them another name.
 */
namespace Quarovan.Standard.Attributes;

public enum UserColumnFilters
{
    /// <summary>
    /// Values are implicit and count up from zero, so inserting a member shifts the number of every
    /// member after it.
    /// </summary>
    DGeoStability,
    DGeoStabilityCPhiModel,
    DGeoStabilitySuMeasured,
    DGeoStabilitySuCalculated,
    [XmlOldName("DikesOnPeatSuCalculated")]
    DGeoStabilitySuGradient,
    ShearStrengthParameters,
    ShearStrengthInput,
    ShearStrengthModel,
    [XmlOldName("UnitWeight")]
    UnitWeightFilter,
    Probabilistic,
    StiffnessParameters,
    BishopProbabilistic,
    Piping,
    FlowSlideGlobalDetailed,
    FlowSlideAdvancedLiquefaction,
    FlowSlideAdvancedBreaching,
    StoneRevetment,
    MacrostabilityWti,
    PipingWti,
    FlowSlideWti,
    // Filters the grids and soil tables of the other parts name.
    Measured,
    Distribution,
    DesignPointData,
    Measure,
    Probability,
    CalculationPoint,
    Calculated,
    MethodUsed,
    Deterministic,
    General,
    DesignPoint,
    Boolean,
    Iterations,
    Display,
    StabilizingPressureVariables,
    ShansepVariables,
    Select,
    PermeabilityDatum,
    OptionsUsed,
    NormConsistencies,
    Macrostability,
    Flowslide,
    Correlation,
    /// <summary>
    /// Any is the last member, so it has the highest value.
    /// </summary>
    Any
}
