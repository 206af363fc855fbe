namespace Quarovan.MacroStability.Reliability.Data
{
    /// <summary>
    /// Kind of reliability run.
    /// </summary>
    public enum ProbabilisticRunType
    {
        Deterministic,
        Probabilistic,
        Design
    }

    /// <summary>
    /// Probabilistic method of a reliability run.
    /// </summary>
    public enum ProbabilisticMethodType
    {
        Form,
        Mcis
    }

    /// <summary>
    /// Probability distribution of a stochast.
    /// </summary>
    public enum DistributionType
    {
        Deterministic,
        Normal,
        LogNormal
    }

    /// <summary>
    /// Outcome of a reliability run.
    /// </summary>
    public enum Result
    {
        NoRun = -1,
        Succeeded = 0,
        NoInput,
        NoLicense,
        UserAbort,
        InvalidInputStructure,
        InvalidInputData,
        RunFailed,
        UnexpectedError
    }
}
