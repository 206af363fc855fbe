/*
 * Holds the settings for a genetic algorithm run. Each field has a default and a plain get/set
 * property that does no range checks. The crossover fractions default to 0.7 single-point, 0.3
 * double-point and 0 scatter. The mutation fractions default to 0.9 creep, 0.1 inverse and 0 jump,
 * so each group sums to 1.0 as shipped. Validate is the only member with logic, and it checks just
 * one relation between two of the counts.
 */
using System.Linq;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.SearchAlgorithms
{
    public class GeneticAlgorithmOptions
    {
        private double crossOverDoublePointFraction = 0.3;
        private double crossOverScatterFraction;
        private double crossOverSinglePointFraction = 0.7;
        /// <summary>
        /// The default of 2 is below the default population of 60, so the defaults pass Validate.
        /// </summary>
        private int eliteCount = 2;
        private int generationCount = 50;
        /// <summary>
        /// This field has no initializer, and neither do the two random-frequency fields below, so
        /// all three start at the default value of their enum.
        /// </summary>
        private InitializePopulationMethod initializePopulationMethod;
        private double mutationCreepFraction = 0.9;
        private double mutationCreepReduction = 0.05;
        private double mutationInverseFraction = 0.1;
        private double mutationJumpFraction;
        private double mutationRate = 0.3;
        private int populationCount = 60;
        /// <summary>
        /// Nothing here varies the seed per run, so runs that keep the default options all get seed
        /// 1.
        /// </summary>
        private int seed = 1;
        private RandomEffect crossOverRandomEffect = RandomEffect.Free;
        private RandomEffect mutationRandomEffect = RandomEffect.Free;
        private RandomFrequency crossOverRandomFrequency;
        private RandomFrequency mutationRandomFrequency;

        /// <summary>
        /// The setter does no checks; an elite count that is not below PopulationCount is only
        /// reported when Validate is called.
        /// </summary>
        public int EliteCount
        {
            get
            {
                return eliteCount;
            }
            set
            {
                eliteCount = value;
            }
        }

        public int PopulationCount
        {
            get
            {
                return populationCount;
            }
            set
            {
                populationCount = value;
            }
        }

        public int GenerationCount
        {
            get
            {
                return generationCount;
            }
            set
            {
                generationCount = value;
            }
        }

        public double MutationRate
        {
            get
            {
                return mutationRate;
            }
            set
            {
                mutationRate = value;
            }
        }

        /// <summary>
        /// Percentage of chromosomes that are produced by scatter crossover, remainder is produced by single- or double-point crossover
        /// </summary>
        public double CrossOverScatterFraction
        {
            get
            {
                return crossOverScatterFraction;
            }
            set
            {
                crossOverScatterFraction = value;
            }
        }

        public double CrossOverSinglePointFraction
        {
            get
            {
                return crossOverSinglePointFraction;
            }
            set
            {
                crossOverSinglePointFraction = value;
            }
        }

        public double CrossOverDoublePointFraction
        {
            get
            {
                return crossOverDoublePointFraction;
            }
            set
            {
                crossOverDoublePointFraction = value;
            }
        }

        public double MutationJumpFraction
        {
            get
            {
                return mutationJumpFraction;
            }
            set
            {
                mutationJumpFraction = value;
            }
        }

        public double MutationCreepFraction
        {
            get
            {
                return mutationCreepFraction;
            }
            set
            {
                mutationCreepFraction = value;
            }
        }

        public double MutationInverseFraction
        {
            get
            {
                return mutationInverseFraction;
            }
            set
            {
                mutationInverseFraction = value;
            }
        }

        public double MutationCreepReduction
        {
            get
            {
                return mutationCreepReduction;
            }
            set
            {
                mutationCreepReduction = value;
            }
        }

        public int Seed
        {
            get
            {
                return seed;
            }
            set
            {
                seed = value;
            }
        }

        public InitializePopulationMethod InitializePopulationMethod
        {
            get
            {
                return initializePopulationMethod;
            }
            set
            {
                initializePopulationMethod = value;
            }
        }

        public RandomFrequency CrossOverRandomFrequency
        {
            get
            {
                return crossOverRandomFrequency;
            }
            set
            {
                crossOverRandomFrequency = value;
            }
        }

        public RandomEffect CrossOverRandomEffect
        {
            get { return crossOverRandomEffect; }
            set { crossOverRandomEffect = value; }
        }

        public RandomFrequency MutationRandomFrequency
        {
            get
            {
                return mutationRandomFrequency;
            }
            set
            {
                mutationRandomFrequency = value;
            }
        }

        public RandomEffect MutationRandomEffect
        {
            get { return mutationRandomEffect; }
            set { mutationRandomEffect = value; }
        }

        [Validate]
        public ValidationResult[] Validate()
        {
            // Equal counts also fail because the test is >=. For example, EliteCount 60 with
            // PopulationCount 60 yields the error, while 59 passes.
            if (EliteCount >= PopulationCount)
            {
                // The message is looked up by key for this runtime type, and the last two
                // arguments name EliteCount as the offending member.
                var result = new ValidationResult(ValidationResultType.Error, LocalizationManager.GetTranslatedText(GetType(), "EliteCountNotLessthanPopulationCount"), this, "EliteCount", "EliteCount");
                return new[]
                {
                    result
                };
            }

            // When there is no problem the result is an empty array, not null, so callers can
            // iterate it without a null check.
            return Enumerable.Empty<ValidationResult>().ToArray();
        }
    }
}
