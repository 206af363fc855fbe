using System;
using Waternet = Quarovan.MacroStability.CSharpWrapper.Water.Waternet;

namespace Quarovan.MacroStability.CSharpWrapper.Output
{
    /// <summary>
    /// Type that can be returned when <see cref="UpliftVanStabilityModel"/> is true. 
    /// </summary>
    public class UpliftVanPreprocessingOutput : PreprocessingOutputBase
    {
        /// <summary>
        /// Search grid from the Uplift-Van preprocessing. No default is set, so it is null when the
        /// output has none.
        /// </summary>
        public UpliftVanCalculationGrid UpliftVanCalculationGrid { get; set; }
    }
}
