using System.Collections.Generic;
using Quarovan.MacroStability.CSharpWrapper.Input;
using StabilityInput = Quarovan.MacroStability.CSharpWrapper.Input.StabilityInput;

namespace Quarovan.MacroStability.CSharpWrapper.Output
{
    /// <summary>
    /// Contains the stability output from macro stability after the stability calculation.
    /// </summary>
    public class StabilityOutput
    {
        /// <summary>
        /// The runtime type is one of the MinimumSafetyCurveBase subclasses, so callers must check
        /// it before reading model-specific values such as Center or ActiveCircleRadius.
        /// </summary>
        public MinimumSafetyCurveBase MinimumSafetyCurve { get; set; }
        /// <summary>
        /// Errors, warnings and infos from the stability calculation. No default is set, so this
        /// can be null.
        /// </summary>
        public IEnumerable< Message > Messages { get; set; }

        /// <summary>
        /// The type of stability calculation that was performed by Macro Stability, based on this knowledge, different kind of outputs can be obtained.
        /// </summary>
        public StabilityModelOptionType ModelOptionType { get; set; }

        /// <summary>
        /// Indicates if the calculation succeeded. In case of <see cref="StabilityAlgorithmOptionsType.Beeswarm"/> or <see cref="StabilityAlgorithmOptionsType.Genetic"/>, it can also give an indication if <see cref="PreprocessingOutputBase"/> is available.
        /// </summary>
        public bool Succeeded { get; set; }

        /// <summary>
        /// safety factor from <see cref="StabilityModelOptionType.UpliftVanPLLine"/>, only filled when <see cref="Succeeded"/> is true
        /// </summary>
        public double SafetyFactor { get; set; }

        /// <summary>
        /// Z-value from <see cref="StabilityModelOptionType.UpliftVanPLLine"/>, only filled when <see cref="Succeeded"/> is true
        /// </summary>
        public double ZValue { get; set; }

        /// <summary>
        /// List of calculation slipplanes
        /// </summary>
        public IEnumerable<ICalculatedSlipPlane> CalculatedSlipPlanes { get; set; }
    }
}
