/*
 * Lists the outcomes of a calculation run. Succeeded is zero, NoRun is the only negative value,
 * and the failure kinds run 1 to 7.
 */
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.MacroStability.Calculation {
    public enum CalculationResult {
        NoRun = -1,
        Succeeded = 0,
        NoInput = 1,
        NoLicense = 2,
        UserAbort = 3,
        InvalidInputStructure = 4,
        InvalidInputData = 5,
        RunFailed = 6,
        UnexpectedError = 7,
    }
}
