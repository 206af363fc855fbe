namespace Quarovan.Dam.Data
{
    /// <summary>
    /// The kind of project: what is calculated and which data is shown.
    /// </summary>
    public enum DamProjectType
    {
        Calamity,
        Assessment,
        Design,
        DesignCalculation,
        Operational,
        RWScenarios,
        StabilityWithSensors,
        StabilityPointLocation,
        ModelChain,
        StandAlone,
        Dijkring,
        Dutch,
        Machine,
    }
}
