using System.Collections.Generic;

namespace Quarovan.MacroStability.CSharpWrapper.Input
{
    /// <summary>
    /// Class that contains all the yield stress field data.
    /// </summary>
    public class YieldStressField
    {
        /// <summary>
        /// Gets the yield stress lines.
        /// </summary>
        public ICollection<YieldStressLine> YieldStressLines { get; set; } = new List<YieldStressLine>();

        /// <summary>
        /// Gets or sets the interpolation type of the yield stress field.
        /// </summary>
        public StressValue InterpolationType { get; set; } = StressValue.POP;
    }
}
