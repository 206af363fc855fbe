namespace Quarovan.Dam.Data
{
    /// <summary>
    /// How the PL-lines of a location are made.
    /// </summary>
    public enum PLLineCreationMethod
    {
        ExpertKnowledgeRRD,
        ExpertKnowledgeLinearInDike,
        GaugesWithFallbackToExpertKnowledgeRRD,
        Sensors,
        DupuitStatic,
        DupuitDynamic,
        None,
        ExpertKnowledge,
        RingtoetsStandard,
        LevelCrest,
        StandPipe,
        DStability,
    }
}
