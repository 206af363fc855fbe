/*
 * Holds the tuning values that GeneticAlgorithm copies in ApplyOptions, plus a check that reports
 * an error when the elite count is not below the population count.
 */
using Quarovan.Geo.Common.Standard;

namespace Quarovan.SearchAlgorithms
{
    public class GeneticAlgorithmOptions
    {
        public int EliteCount { get; set; } = 2;
        public int PopulationCount { get; set; } = 60;
        public int GenerationCount { get; set; } = 50;
        public double MutationRate { get; set; } = 0.3;
        /// <summary>
        /// The cross-over fractions become cumulative thresholds. The defaults 0, 0.7 and 0.3 give
        /// 0, 0.7 and 1.0, so scatter is picked only for a draw of exactly 0.
        /// </summary>
        public double CrossOverScatterFraction { get; set; }
        public double CrossOverSinglePointFraction { get; set; } = 0.7;
        public double CrossOverDoublePointFraction { get; set; } = 0.3;
        /// <summary>
        /// The mutation defaults 0, 0.9 and 0.1 give the thresholds 0, 0.9 and 1.0: creep for draws
        /// up to 0.9, inverse above that.
        /// </summary>
        public double MutationJumpFraction { get; set; }
        public double MutationCreepFraction { get; set; } = 0.9;
        public double MutationInverseFraction { get; set; } = 0.1;
        public double MutationCreepReduction { get; set; } = 0.05;
        /// <summary>
        /// The same seed and options reproduce a run when the model function is deterministic.
        /// </summary>
        public int Seed { get; set; } = 1;
        public InitializePopulationMethod InitializePopulationMethod { get; set; }
        public RandomEffect CrossOverRandomEffect { get; set; } = RandomEffect.Free;
        public RandomFrequency CrossOverRandomFrequency { get; set; }
        public RandomEffect MutationRandomEffect { get; set; } = RandomEffect.Free;
        public RandomFrequency MutationRandomFrequency { get; set; }

        [Validate]
        public ValidationResult[] Validate()
        {
            // Returns an empty array when the options are valid, and a single error otherwise.
            var results = new ValidationResult[0];

            if (EliteCount >= PopulationCount)
            {
                var result = new ValidationResult(global::Quarovan.Geo.Common.Standard.ValidationResultType.Error, LocalizationManager.GetTranslatedText(GetType(),
                    "EliteCountNotLessthanPopulationCount"), this, "EliteCount", "EliteCount");
                results = new [] { result };
            }

            return results;
        }
    }
}
