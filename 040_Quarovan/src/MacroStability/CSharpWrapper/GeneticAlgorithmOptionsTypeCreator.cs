/*
 * Converts the wrapper's genetic algorithm options into the kernel's XML options type. Each count,
 * seed, crossover fraction and mutation setting is copied unchanged and without range checks. The
 * population initialization method is the one field converted through its own creator rather than
 * copied directly.
 */
using Quarovan.MacroStability.CSharpWrapper.Input;
using Quarovan.MacroStability.Io.XmlInput;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class GeneticAlgorithmOptionsTypeCreator
    {
        public static GeneticAlgorithmOptionsType Create(GeneticAlgorithmOptions options)
        {
            // A null options object gives null, so callers may leave the genetic algorithm unset.
            if (options == null)
            {
                return null;
            }

            return new GeneticAlgorithmOptionsType
            {
                GenerationCount = options.GenerationCount,
                EliteCount = options.EliteCount,
                Seed = options.Seed,
                PopulationCount = options.PopulationCount,
                CrossOverSinglePointFraction = options.CrossOverSinglePointFraction,
                MutationInverseFraction = options.MutationInverseFraction,
                InitializePopulationMethod = InitializePopulationMethodTypeCreator.Create(options.InitializePopulationMethod),
                MutationCreepReduction = options.MutationCreepReduction,
                MutationJumpFraction = options.MutationJumpFraction,
                CrossOverDoublePointFraction = options.CrossOverDoublePointFraction,
                CrossOverScatterFraction = options.CrossOverScatterFraction,
                MutationRate = options.MutationRate,
                MutationCreepFraction = options.MutationCreepFraction
            };
        }
    }
}
