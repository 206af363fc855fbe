using Quarovan.MacroStability.CSharpWrapper.Water;
using Waternet = Quarovan.MacroStability.CSharpWrapper.Water.Waternet;

namespace Quarovan.MacroStability.CSharpWrapper.Output
{
    /// <summary>
    /// Type that can be returned in case an Optimum is found in optimization with Path finding. This is only available when calculation with a non deterministic <see cref="StabilityAlgorithmOptionsType"/>
    /// are used.
    /// </summary>
    public abstract class PreprocessingOutputBase
    {
        /// <summary>
        /// Type with the information about the <see cref="Water.Waternet"/>, if the MStab have been obtained without errors
        /// </summary>
        public Waternet Waternet { get; set; }

        /// <summary>
        /// Type with the information about the <see cref="ForbiddenZones"/>, if the MStab have been obtained without errors
        /// </summary>
        public ForbiddenZones ForbiddenZone { get; set; }
    }
}
