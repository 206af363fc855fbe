using Waternet = Quarovan.MacroStability.CSharpWrapper.Water.Waternet;

namespace Quarovan.MacroStability.CSharpWrapper.Output
{
    /// <summary>
    /// Type that can be returned when the <see cref="StabilityAlgorithmOptionsType"/> is <see cref="StabilityAlgorithmOptionsType.Beeswarm"/>  or <see cref="StabilityAlgorithmOptionsType.Genetic"/>
    /// </summary>
    public class BishopPreprocessingOutput : PreprocessingOutputBase
    {
        /// <summary>
        /// Type with the information about the <see cref="BishopCalculationCircle"/>, if the MStab have been obtained without errors
        /// </summary>
        public BishopCalculationCircle BishopCalculationCircle { get; set; }
    }
}
