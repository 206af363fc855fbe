namespace Quarovan.MacroStability.CSharpWrapper.Output
{
    /// <summary>
    /// Outcome of a calculation run.
    /// </summary>
    public enum CalculationResultType
    {
        NoRun,
        Succeeded,
        NoInput,
        NoLicense,
        UserAbort,
        InvalidInputStructure,
        InvalidInputData,
        RunFailed,
        UnexpectedError
    }
}
