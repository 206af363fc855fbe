using System.Collections.Generic;

namespace Quarovan.MacroStability.CSharpWrapper.Input
{
    /// <summary>
    /// A type that defines the input specific for <see cref="StabilityAlgorithmOptionsType.Genetic"/> and <see cref="StabilityAlgorithmOptionsType.Beeswarm"/>  optimization calculation.
    /// If this type is used, Macro Stability ignores the number of iterations specified in <see cref="MacroStabilityInput.StabilityModel"/>
    /// </summary>
    public class PreprocessingInput
    {
        /// <summary>
        /// The <see cref="SearchAreaConditions"/> are only used in the <see cref="StabilityAlgorithmOptionsType.Genetic"/> and <see cref="StabilityAlgorithmOptionsType.Beeswarm"/> kind of calculation.
        /// </summary>
        public SearchAreaConditions SearchAreaConditions { get; set; } = new SearchAreaConditions();

        /// <summary>
        /// The <see cref="PreConstructionStage"/>s used in preprocessing.
        /// </summary>
        public ICollection<PreConstructionStage> PreConstructionStages { get; set; } = new List<PreConstructionStage>();
    }
}
