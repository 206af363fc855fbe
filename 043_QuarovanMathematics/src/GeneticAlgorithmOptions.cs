namespace Quarovan.Mathematics
{
    /// <summary>
    /// Settings of the genetic search. The cross-over fractions choose how a child is mixed from
    /// its parents (scatter, single point, double point = the rest); the mutation fractions choose
    /// how a mutated gene changes (jump, creep, inverse = the rest).
    /// </summary>
    public class GeneticAlgorithmOptions
    {
        public int PopulationCount { get; set; } = 60;

        public int GenerationCount { get; set; } = 50;

        /// <summary>
        /// Number of best genomes that pass unchanged to the next generation.
        /// </summary>
        public int EliteCount { get; set; } = 2;

        public double CrossOverScatterFraction { get; set; }

        public double CrossOverSinglePointFraction { get; set; } = 0.7;

        public double CrossOverDoublePointFraction { get; set; } = 0.3;

        /// <summary>
        /// Chance that a gene of a child mutates.
        /// </summary>
        public double MutationRate { get; set; } = 0.3;

        public double MutationJumpFraction { get; set; }

        public double MutationCreepFraction { get; set; } = 0.9;

        public double MutationInverseFraction { get; set; } = 0.1;

        /// <summary>
        /// Largest creep step as a fraction of the gene's range.
        /// </summary>
        public double MutationCreepReduction { get; set; } = 0.05;

        /// <summary>
        /// Seed of the random generator, so a search can be repeated.
        /// </summary>
        public int Seed { get; set; } = 1;
    }
}
