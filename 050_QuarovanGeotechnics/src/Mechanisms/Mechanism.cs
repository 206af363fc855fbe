namespace Quarovan.Geotechnics.Mechanisms
{
    /// <summary>
    /// The failure mechanisms (and the programs' calculation kinds) that entities can be related
    /// to with <see cref="MechanismAttribute"/>. None (0) is the default.
    /// </summary>
    public enum Mechanism
    {
        None = 0,
        Stability,
        Piping,
        FlowSlide,
        DAM,
        PipingUpliftGradient,
        UpliftVan,
        BlockRevetment,
        BlockRevetmentStability,
        WaveImpactAsphalt,
        WaveImpactAsphaltCover,
        WaveHeightAsphalt,
        AsphaltRevetment,
        GrassCover,
        RoughnessKeyBlocks,
        DikeHeight,
        Overtopping,
        AssessmentLevel,
        ExternalErosionInwards,
        ExternalErosionOutwards,
        Microstability,
        MacroStability,
        StabilityInner,
        StabilityPlLine,
        StabilityInwardsMacroStability,
        StabilityOutwardsMacroStability,
        HorizontalBalance,
        HeaveRisk,
        Settlement,
        AnchorLoading,
        Dunes,
        Koswat,
        Unknown
    }
}
