using System.Collections.Generic;

namespace Quarovan.MacroStability.CSharpWrapper.Output
{
    /// <summary>
    /// Base type for the minimum safety curve that is part of the <see cref="StabilityOutput"/>. 
    /// </summary>
    public abstract class MinimumSafetyCurveBase
    {
        /// <summary>
        /// No default is set, so Slices is null until the output fills it.
        /// </summary>
        public IEnumerable<Slice> Slices { get; set; }
        public double SafetyFactor { get; set; }
    }
}
