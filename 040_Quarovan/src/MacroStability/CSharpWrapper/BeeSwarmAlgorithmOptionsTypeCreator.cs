/*
 * Converts the wrapper's bee swarm search options into the XML input type the kernel reads,
 * copying each setting field for field without changing or checking any value.
 */
using Quarovan.MacroStability.CSharpWrapper.Input;
using Quarovan.MacroStability.Io.XmlInput;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class BeeSwarmAlgorithmOptionsTypeCreator
    {
        public static BeeSwarmAlgorithmOptionsType Create(BeeSwarmAlgorithmOptions options)
        {
            // A missing options object gives a null XML element instead of an exception, so
            // callers may pass null when this search algorithm is not used.
            if (options == null)
            {
                return null;
            }

            return new BeeSwarmAlgorithmOptionsType
            {
                PopulationCount = options.PopulationCount,
                EliteCount = options.EliteCount,
                Seed = options.Seed,
                GenerationCount = options.GenerationCount,
                MaximumNonImprovingGenerations = options.MaximumNonImprovingGenerations,
                Delta = options.Delta,
                CrossOver = options.CrossOver,
                Beta = options.Beta,
                DifferentialWeight = options.DifferentialWeight
            };
        }
    }
}
