/*
 * Searches for the lowest result of an external calculation by evolving a population of genomes,
 * each gene drawn within its bounds. Calculation creates random genomes and scores each through
 * Evaluate. Each generation it sorts them by score, keeps the elite and fills the rest with
 * children of two tournament-picked parents, mixed by CrossOver and changed by Mutate. The random
 * generator is shared by all these steps, so the same seed and options repeat a search. Fittest
 * holds the winner once Calculation returns.
 */
using System;
using Quarovan.Standard;

namespace Quarovan.Mathematics
{
    /// <summary>
    /// Genetic search for the minimum of GeneticCalculation over GenomeCount genes, each within
    /// its bounds (Min to Min + Inc). Invalid results (NaN, infinite, InvalidResult) rank last.
    /// </summary>
    public class GeneticAlgorithm : VariationalCalculus
    {
        private GeneticAlgorithmOptions options = new GeneticAlgorithmOptions();
        private Random random;
        private int genomeCount;

        public GeneticAlgorithm()
        {
            InvalidResult = double.MaxValue;
            BoundsPtr = new TBounds[0];
            Fittest = new double[1];
        }

        public GeneticAlgorithmOptions GeneticAlgorithmOptions
        {
            get { return options; }
            set { options = value ?? new GeneticAlgorithmOptions(); }
        }

        public IExtremeCalculation GeneticCalculation { get; set; }

        public ProgressDelegate DoProgress { get; set; }

        /// <summary>
        /// Number of genes; setting it resizes the bounds, keeping those already set.
        /// </summary>
        public int GenomeCount
        {
            get { return genomeCount; }
            set
            {
                genomeCount = value;
                // The bounds go through a local because a property cannot be passed by ref to
                // Array.Resize.
                TBounds[] bounds = BoundsPtr;
                Array.Resize(ref bounds, value);
                BoundsPtr = bounds;
            }
        }

        /// <summary>
        /// The best genome after Calculation, followed by its result at index GenomeCount.
        /// </summary>
        public double[] Fittest { get; private set; }

        /// <summary>
        /// Takes over the options (the random generator restarts at the seed).
        /// </summary>
        public void DefineOptions()
        {
            // Until this is called, the first Calculation creates the generator, so later changes
            // to the seed have no effect without calling it again.
            random = new Random(options.Seed);
        }

        public override void Calculation()
        {
            if (GeneticCalculation == null)
            {
                throw new InvalidOperationException("GeneticCalculation is not set");
            }
            if (random == null)
            {
                DefineOptions();
            }
            // At least two genomes, so a tournament has two to choose from; the elite count is
            // clamped to 0..populationCount, for example 80 elites in a population of 60 become
            // 60.
            int populationCount = Math.Max(2, options.PopulationCount);
            int eliteCount = Math.Min(Math.Max(0, options.EliteCount), populationCount);
            double[][] population = new double[populationCount][];
            double[] fitness = new double[populationCount];
            for (int i = 0; i < populationCount; i++)
            {
                population[i] = new double[genomeCount];
                for (int g = 0; g < genomeCount; g++)
                {
                    // Uniform draw over the gene's range: Min 2 and Inc 4 give a value from 2 up
                    // to 6.
                    population[i][g] = BoundsPtr[g].Min + random.NextDouble() * BoundsPtr[g].Inc;
                }
                fitness[i] = Evaluate(population[i]);
            }
            for (int generation = 0; generation < options.GenerationCount; generation++)
            {
                // Sorts the scores ascending and moves each genome along with its score, so index
                // 0 holds the lowest result and elites are the first eliteCount entries.
                Array.Sort(fitness, population);
                double[][] next = new double[populationCount][];
                double[] nextFitness = new double[populationCount];
                for (int i = 0; i < populationCount; i++)
                {
                    if (i < eliteCount)
                    {
                        // Elites keep their arrays as they are; only newly built children are
                        // mutated.
                        next[i] = population[i];
                        nextFitness[i] = fitness[i];
                        continue;
                    }
                    double[] child = CrossOver(population[Select(fitness)], population[Select(fitness)]);
                    Mutate(child);
                    next[i] = child;
                    nextFitness[i] = Evaluate(child);
                }
                population = next;
                fitness = nextFitness;
                // Reports the fraction done, for example 0.02 after the first of 50 generations.
                DoProgress?.Invoke((generation + 1.0) / options.GenerationCount);
            }
            Array.Sort(fitness, population);
            // The genes come first and the score is stored at index genomeCount, one past the last
            // gene.
            Fittest = new double[genomeCount + 1];
            Array.Copy(population[0], Fittest, genomeCount);
            Fittest[genomeCount] = fitness[0];
        }

        private double Evaluate(double[] genome)
        {
            // The calculation gets a copy, so it cannot alter the genome kept in the population.
            double result = GeneticCalculation.ComputeExtremeResult((double[])genome.Clone());
            bool invalid = double.IsNaN(result) || double.IsInfinity(result) || result == InvalidResult;
            // Invalid results become double.MaxValue, so sorting and tournaments place them last.
            return invalid ? double.MaxValue : result;
        }

        /// <summary>
        /// Tournament of two: the one with the lower result wins.
        /// </summary>
        private int Select(double[] fitness)
        {
            int first = random.Next(fitness.Length);
            int second = random.Next(fitness.Length);
            // Indexes are drawn with replacement, so both picks can be the same genome; on equal
            // scores the first pick wins.
            return fitness[first] <= fitness[second] ? first : second;
        }

        private double[] CrossOver(double[] father, double[] mother)
        {
            double[] child = new double[genomeCount];
            // One draw per child picks the mixing scheme for all its genes: below the scatter
            // fraction each gene comes from a random parent; below scatter plus single point the
            // father gives the genes before point1; otherwise the father gives the genes outside
            // low..high.
            double draw = random.NextDouble();
            // Points run 0..genomeCount, so a child may come wholly from one parent.
            int point1 = random.Next(genomeCount + 1);
            int point2 = random.Next(genomeCount + 1);
            int low = Math.Min(point1, point2);
            int high = Math.Max(point1, point2);
            for (int g = 0; g < genomeCount; g++)
            {
                bool fromFather;
                if (draw < options.CrossOverScatterFraction)
                {
                    fromFather = random.NextDouble() < 0.5;
                }
                else if (draw < options.CrossOverScatterFraction + options.CrossOverSinglePointFraction)
                {
                    fromFather = g < point1;
                }
                else
                {
                    fromFather = g < low || g >= high;
                }
                child[g] = fromFather ? father[g] : mother[g];
            }
            return child;
        }

        private void Mutate(double[] genome)
        {
            for (int g = 0; g < genomeCount; g++)
            {
                // Each gene mutates with chance MutationRate; a second draw picks jump, creep or
                // mirror.
                if (random.NextDouble() >= options.MutationRate)
                {
                    continue;
                }
                TBounds bounds = BoundsPtr[g];
                double draw = random.NextDouble();
                if (draw < options.MutationJumpFraction)
                {
                    genome[g] = bounds.Min + random.NextDouble() * bounds.Inc;
                }
                else if (draw < options.MutationJumpFraction + options.MutationCreepFraction)
                {
                    // The step lies within ±MutationCreepReduction times the range: Inc 10 and
                    // 0.05 allow up to ±0.5, and the result is clamped to the bounds.
                    double step = (2.0 * random.NextDouble() - 1.0) * options.MutationCreepReduction * bounds.Inc;
                    genome[g] = Math.Min(bounds.Min + bounds.Inc, Math.Max(bounds.Min, genome[g] + step));
                }
                else
                {
                    // Mirror within the bounds.
                    genome[g] = 2.0 * bounds.Min + bounds.Inc - genome[g];
                }
            }
        }
    }
}
