namespace Quarovan.DamEngine.Data.Standard.Calculation
{
    /// <summary>
    /// Outcome of a calculation. The first values carry the codes of the program's own result type
    /// (as written to the output).
    /// </summary>
    public enum CalculationResult
    {
        NoRun = -1,
        Succeeded = 0,
        InvalidInputData = 5,
        RunFailed = 6,
        ExceptionDuringCalculation = 100,
        MaximumIterationsReached,
        NotSet,
        NoResultsAvailable,
        Undefined,
        Ok = Succeeded,
        InputIncorrect = InvalidInputData,
        // A run of the external stability program that gave results.
        Converged = Succeeded
    }

    /// <summary>
    /// Reports the progress of a calculation, from 0 to 1.
    /// </summary>
    public delegate void ProgressDelegate(double progress);
}
