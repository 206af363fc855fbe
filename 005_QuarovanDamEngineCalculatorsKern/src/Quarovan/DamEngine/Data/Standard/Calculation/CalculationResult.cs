namespace Quarovan.DamEngine.Data.Standard.Calculation
{
    /// <summary>
    /// Outcome of a calculation. The first values carry the codes of the program's own result type
    /// (as written to the output); the rest are the kernels' outcomes.
    /// </summary>
    public enum CalculationResult
    {
        NoRun = -1,
        Succeeded = 0,
        NoInput = 1,
        InvalidInputData = 5,
        RunFailed = 6,
        UnexpectedError = 7,
        NotSet = 100,
        Undefined,
        Ok,
        Converged,
        NoResultsAvailable,
        InputIncorrect,
        ExceptionDuringCalculation,
        MaximumIterationsReached
    }

    /// <summary>
    /// Reports the progress of a calculation, from 0 to 1.
    /// </summary>
    public delegate void ProgressDelegate(double progress);
}
