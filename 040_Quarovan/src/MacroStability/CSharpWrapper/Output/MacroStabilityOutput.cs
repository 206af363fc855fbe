using System;
using Quarovan.MacroStability.CSharpWrapper.Input;

namespace Quarovan.MacroStability.CSharpWrapper.Output
{
    /// <summary>
    /// Type that can be obtained after a succesful calculation by MacroStability.
    /// </summary>
    public class MacroStabilityOutput
    {
        /// <summary>
        /// Type holding information about the version of the content, which is used when writing/reading the Xml.
        /// Can be used to obtain insight in the version of the file used in both parallel and serial executable.
        /// </summary>
        public VersionInfo VersionInfo { get; set; }

        /// <summary>
        /// Output of the stability calculation part in Macro Stability.
        /// </summary>
        public StabilityOutput StabilityOutput { get; set; }

        /// <summary>
        /// Output of the preprocessing part in Macro Stability.
        /// </summary>
        public PreprocessingOutputBase PreprocessingOutputBase { get; set; }

        /// <summary>
        /// Enum that defines if the calculation was a <see cref="CalculationResultType.Stability"/> or a <see cref="CalculationResultType.Preprocessing"/>
        /// </summary>
        public CalculationResultType ResultType { get; set; }
    }
}
