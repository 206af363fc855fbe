namespace Quarovan.Dam.Data
{
    /// <summary>
    /// How a calculation treats the uncertainty of its input.
    /// </summary>
    public enum ProbabilisticType
    {
        None,
        Deterministic,
        Probabilistic,
        ProbabilisticFragility,
        PrimaryVariables,
        SemiProbabilisticWithAdvancedMonteCarlo,
        Simple,
    }
}
