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
        Piping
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
        BishopUpliftVan
    }

    public enum AnalysisType
    {
        NoAdaption,
        AdaptGeometry
    }
}
