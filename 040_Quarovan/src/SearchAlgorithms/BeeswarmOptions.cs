/*
 * Tuning values for Beeswarm.FindExtreme. Delta raised to the generation index scales the random
 * steps, so 0.7 shrinks them to 0.49 by generation two.
 */
namespace Quarovan.SearchAlgorithms
{
    public class BeeswarmOptions
    {
        public double Delta { get; set; } = 0.7;
        public double Beta { get; set; } = 0.5;
        public double DifferentialWeight { get; set; } = 0.3;
        public double CrossOver { get; set; } = 0.3;
        public int PopulationCount { get; set; } = 125;
        public int GenerationCount { get; set; } = 24;
        public int Seed { get; set; } = 1;
        public int EliteCount { get; set; } = 2;
        public int StopAfterNonImprovingGenerations { get; set; } = 100;
    }
}
