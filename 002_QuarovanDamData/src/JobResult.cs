namespace Quarovan.Dam.Data
{
    /// <summary>
    /// The outcome of a job: not calculated, failed (no result), good or bad (safety factor above
    /// or below the required one), or mixed (sub jobs differ).
    /// </summary>
    public enum JobResult
    {
        NotCalculated = 0,
        Failed = 1,
        Good = 2,
        Bad = 3,
        Mixed = 4,
        Fail = Failed,
        Succes = Good
    }
}
