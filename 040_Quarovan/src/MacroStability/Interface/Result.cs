/*
 * Run outcomes: NoRun is -1, Succeeded is 0, and the rest count upward from 1.
 */
namespace Quarovan.MacroStability.Data
{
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
