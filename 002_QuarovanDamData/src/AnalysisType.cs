namespace Quarovan.Dam.Data
{
    /// <summary>
    /// Whether a design calculation adapts the geometry.
    /// </summary>
    public enum AnalysisType
    {
        NoAdaption,
        AdaptGeometry,
        AdaptNWO,
        Deterministic,
        ProbabilisticAnalysis,
        StabilityAnalysis,
    }
}
