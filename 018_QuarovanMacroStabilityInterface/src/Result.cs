/*
 * Result codes: 0 is success, -1 means not run, and positive values name a failure kind.
 */
namespace Quarovan.MacroStability.Interface
{
    public enum Result
    {
        NoRun = -1,
        Succeeded = 0,
        NoInput = 1,
        NoLicense = 2,
        UserAbort = 3,
        InvalidInputStructure = 4,
        InvalidInputData = 5,
        RunFailed = 6,
        UnexpectedError = 7
    }
}
