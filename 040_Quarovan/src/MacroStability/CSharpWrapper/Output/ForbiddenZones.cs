using UpliftVanPreprocessingOutput = Quarovan.MacroStability.CSharpWrapper.Output.UpliftVanPreprocessingOutput;

namespace Quarovan.MacroStability.CSharpWrapper.Output
{
    /// <summary>
    /// Type that is part of <see cref="UpliftVanPreprocessingOutput"/>.
    /// It is only returned in case the calculation is succesfull.
    /// </summary>
    public class ForbiddenZones 
    {
        /// <summary>
        /// Returns the left boundary of the forbidden zone
        /// </summary>
        public double XEntryMin { get; set; }

        /// <summary>
        /// Returns the right boundary of the forbidden zone
        /// </summary>
        public double XEntryMax { get; set; }
    }
}
