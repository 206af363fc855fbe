using Quarovan.MacroStability.CSharpWrapper.Output;
using SpencerPreprocessingOutput = Quarovan.MacroStability.CSharpWrapper.Output.SpencerPreprocessingOutput;

namespace Quarovan.MacroStability.CSharpWrapper.Input
{
    /// <summary>
    /// Base type for all kind of nature type stability calculation options.
    /// </summary>
    public abstract class AlgorithmOptionsBase
    {
        /// <summary>
        /// Gets and Sets the number of elites. Elites will not be changed in golden search optimization.
        /// One of the methods of the Bee Swarm optimization.
        /// </summary>
        public int EliteCount { get; set; }

        /// <summary>
        /// Gets and Sets the seed with which the random numbers are generated
        /// In case of the same seed and the same input, which can reproduce the same 
        /// </summary>
        public int Seed { get; set; }
    }
}
