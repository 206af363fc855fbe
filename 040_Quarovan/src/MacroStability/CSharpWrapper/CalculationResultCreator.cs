/*
 * Translates the Data layer's Result code into the wrapper's CalculationResultType, one case per
 * value with matching names, so a run's outcome can be reported in the wrapper's own enum.
 */
using System.ComponentModel;
using Quarovan.MacroStability.CSharpWrapper.Output;
using Quarovan.MacroStability.Data;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class CalculationResultCreator
    {
        public static CalculationResultType Create(Result result)
        {
            switch (result)
            {
                case Result.NoRun:
                    return CalculationResultType.NoRun;
                case Result.Succeeded:
                    return CalculationResultType.Succeeded;
                case Result.NoInput:
                    return CalculationResultType.NoInput;
                case Result.NoLicense:
                    return CalculationResultType.NoLicense;
                case Result.UserAbort:
                    return CalculationResultType.UserAbort;
                case Result.InvalidInputStructure:
                    return CalculationResultType.InvalidInputStructure;
                case Result.InvalidInputData:
                    return CalculationResultType.InvalidInputData;
                case Result.RunFailed:
                    return CalculationResultType.RunFailed;
                case Result.UnexpectedError:
                    return CalculationResultType.UnexpectedError;
                // Any value outside the nine listed, for example an integer cast such as
                // (Result)42, throws InvalidEnumArgumentException carrying that raw number and the
                // Result type, so a new Result value needs its own case here.
                default:
                    throw new InvalidEnumArgumentException(nameof(result), (int) result, typeof(Result));
            }
        }
    }
}
