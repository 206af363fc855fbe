namespace Quarovan.DamEngine.Data.General
{
    public enum DamProjectType
    {
        Design,
        Operational
    }

    public enum FailureMechanismSystemType
    {
        StabilityInside,
        StabilityOutside,
        Piping,
        Stability_Outer_slope = StabilityOutside
    }

    public enum PipingModelType
    {
        Bligh,
        SellmeijerVnk,
        Wti2017
    }

    public enum StabilityModelType
    {
        Bishop,
        UpliftVan,
        BishopUpliftVan,
        Spencer,
        UpliftVanPlLineOffsetSearch,
        UpliftVanModel = UpliftVan
    }

    /// <summary>
    /// How the water pressure of the aquifer intrudes into the cover layer above it.
    /// </summary>
    public enum IntrusionVerticalWaterPressureType
    {
        Standard,
        Linear,
        FullHydroStatic,
        HydroStatic,
        SemiTimeDependent
    }

    /// <summary>
    /// Models of the external stability program (DGeoStability). The "Fixed" one is a combined mode:
    /// the default model, and where uplift occurs the model without interpretation, the lowest
    /// safety factor governing.
    /// </summary>
    public enum MStabModelType
    {
        StabilityInwardsWaternetFixedAndStabilityInwardsDefault,
        StabilityInwardsWaternetFixedAndStabilityInwardsNoInterpretation,
        StabilityInwardsWaternetFixedAndStabilityInwardsFixed
    }

    /// <summary>
    /// Side of the slip circle grid of the external stability program.
    /// </summary>
    public enum MStabGridPosition
    {
        Left,
        Right
    }

    public enum StabilitySearchMethod
    {
        BishopBruteForce,
        Fellenius
    }

    public enum StabilityGridPosition
    {
        Horizontal,
        Vertical
    }

    /// <summary>
    /// Whether a search grid is placed by the kernel (Automatic) or from the specified point counts
    /// and distances.
    /// </summary>
    public enum GridSizeDetermination
    {
        Automatic,
        Specified
    }

    /// <summary>
    /// Whether the tangent lines are placed by the kernel (Automatic) or at the specified distance.
    /// </summary>
    public enum TangentLinesDefinition
    {
        Automatic,
        Specified
    }

    /// <summary>
    /// The failure mechanism a soil scenario of a segment is meant for.
    /// </summary>
    public enum SegmentFailureMechanismType
    {
        NotSpecified,
        StabilityInner,
        StabilityOuter,
        Piping
    }

    public enum SoilProfileType
    {
        SoilProfile1D,
        SoilProfile2D
    }

    /// <summary>
    /// How a stability design adapts the geometry: slope and shoulder optimized together, or the
    /// shoulder first.
    /// </summary>
    public enum StabilityDesignMethod
    {
        OptimizeSlopeAndShoulder,
        ShoulderFirst
    }

    public enum AnalysisType
    {
        NoAdaption,
        AdaptGeometry
    }
}
