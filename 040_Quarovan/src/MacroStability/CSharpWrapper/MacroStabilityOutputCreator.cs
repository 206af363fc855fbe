/*
 * Assembles the wrapper's MacroStabilityOutput from a full XML output model and the run's Result.
 * It hands version info, stability output and preprocessing output to their own creators and maps
 * the result code.
 */
using Quarovan.MacroStability.Data;
using Quarovan.MacroStability.Io.XmlOutput;
using MacroStabilityOutput = Quarovan.MacroStability.CSharpWrapper.Output.MacroStabilityOutput;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class MacroStabilityOutputCreator
    {
        public static MacroStabilityOutput Create(FullOutputModelType output, Result result)
        {
            // output must not be null, since its members are read here without a check.
            var macroStabilityOutput = new MacroStabilityOutput
            {
                VersionInfo = VersionInfoCreator.Create(output.VersionInfo),
                StabilityOutput = StabilityOutputCreator.Create(output.StabilityOutput),
                PreprocessingOutputBase = new PreprocessingOutputParser().Parse(output.PreprocessingOutput),
                ResultType = CalculationResultCreator.Create(result)
            };
            return macroStabilityOutput;
        }
    }
}
