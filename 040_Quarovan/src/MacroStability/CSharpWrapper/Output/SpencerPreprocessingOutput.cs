using Waternet = Quarovan.MacroStability.CSharpWrapper.Water.Waternet;

namespace Quarovan.MacroStability.CSharpWrapper.Output
{
    /// <summary>
    /// Type that can be returned when the <see cref="StabilityAlgorithmOptionsType"/> is set to <see cref="StabilityAlgorithmOptionsType.Spencer"/> 
    /// </summary>
    public class SpencerPreprocessingOutput : PreprocessingOutputBase
    {
        /// <summary>
        /// Type with the information about the <see cref="SpencerSlipPlanes"/>, if the MStab have been obtained without errors
        /// </summary>
        public SpencerSlipPlanes SpencerSlipPlanes { get; set; }
    }
}
