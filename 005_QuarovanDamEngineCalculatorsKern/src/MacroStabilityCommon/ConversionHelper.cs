using Quarovan.DamEngine.Data.Standard.Calculation;
using Quarovan.MacroStability.Data;

namespace Quarovan.DamEngine.Calculators.KernelWrappers.MacroStabilityCommon
{
    /// <summary>
    /// Conversions between the macro stability kernel and the engine.
    /// </summary>
    public static class ConversionHelper
    {
        /// <summary>
        /// The engine's result of a kernel run: the codes the engine shares with the kernel keep
        /// their meaning, the kernel's other failures count as a failed run.
        /// </summary>
        public static CalculationResult ConvertToDamResultType(Result result)
        {
            switch (result)
            {
                case Result.NoRun:
                    return CalculationResult.NoRun;
                case Result.Succeeded:
                    return CalculationResult.Succeeded;
                case Result.InvalidInputData:
                case Result.InvalidInputStructure:
                case Result.NoInput:
                    return CalculationResult.InvalidInputData;
                case Result.UnexpectedError:
                    return CalculationResult.ExceptionDuringCalculation;
                default:
                    return CalculationResult.RunFailed;
            }
        }
    }
}
