/*
 * Runs a seeded genetic algorithm that minimises a model function over a box of dimensions.
 * FindExtreme sets the genome size and the per-gene bounds, then Calculation initializes the
 * population, which applies the options and resizes it. In each generation, lower-valued members
 * move into the elite slots and every other slot gets the better of two new children. A child
 * takes each gene from one of two random parents according to a cross-over mask, and some genes
 * are replaced by values from a mutation mask. Both masks are chosen from cumulative probability
 * ranges, and every draw comes from one seeded Random.
 */
using System;
using System.Linq;

namespace Quarovan.SearchAlgorithms
{
    /// <summary>
    /// Thrown by ApplyOptions when the elite count is not below the population count.
    /// </summary>
    public class GeneticAlgorithmException : Exception
    {
        public GeneticAlgorithmException(string message)
            : base(message)
        { }

        public GeneticAlgorithmException(string message, Exception innerException)
            : base(message, innerException)
        { }
    }

    /// <summary>
    /// Genetic algorithm to determine the minimum of a model function.
    /// </summary>
    public class GeneticAlgorithm : ExtremeSearchAlgorithm
    {
        #region constants
        /// <summary>
        /// This is the sentinel model value: a member keeps it if no model delegate is set during
        /// initialization.
        /// </summary>
        const double FMinStart = 9999.999; // Just a large number above the model's sign convention
        #endregion

        #region input variables
        /// <summary>
        /// This is the number of leading population slots that survive each generation unchanged.
        /// It is copied from the options and must be below the population count.
        /// </summary>
        private int eliteCount;
        /// <summary>
        /// Setting this reallocates the bounds, the population and both masks, which discards any
        /// earlier bounds and members. It uses the current populationCount, so a later
        /// PopulationCount change rebuilds the members with this genome size.
        /// </summary>
        public int GenomeCount
        {
            get { return genomeCount; }
            set
            {
                genomeCount = value;
                this.computationalBoundaries = new ComputationalBoundaries[genomeCount];
                this.population = new ModelSample[populationCount];
                for (int i = 0; i < populationCount; i++)
                {
                    population[i] = new ModelSample(genomeCount);
                }
                this.CrossOverMask = new int[genomeCount];
                this.MutationMask = new double[genomeCount];
            }
        }

        /// <summary>
        /// Setting this rebuilds every member as an empty sample of genomeCount genes and resizes
        /// the masks, while the bounds are kept. ApplyOptions sets it on every
        /// InitializePopulation.
        /// </summary>
        public int PopulationCount
        {
            get { return populationCount; }
            set
            {
                this.populationCount = value;
                this.population = new ModelSample[populationCount];
                for (int i = 0; i < populationCount; i++)
                {
                    population[i] = new ModelSample(genomeCount);
                }
                this.CrossOverMask = new int[genomeCount];
                this.MutationMask = new double[genomeCount];
            }
        }

        private int generationCount;
        private int genomeCount;
        private double mutationRate;
        private ComputationalBoundaries[] computationalBoundaries;
        private InitializePopulationMethod initializePopulationMethod;
        private RandomFrequency crossOverRandomFrequency;
        /// <summary>
        /// These are cumulative thresholds in [0, 1] that choose scatter, single-point or
        /// double-point cross-over; SetCrossOverMask fills them.
        /// </summary>
        private double[] crossOverMaskRange = new double[3];
        /// <summary>
        /// These are cumulative thresholds that choose jump, creep or inverse mutation.
        /// </summary>
        private double[] mutationMaskRange = new double[3];
        private RandomEffect crossOverRandomEffect = RandomEffect.Free;

        private RandomFrequency mutationRandomFrequency;
        private RandomEffect mutationRandomEffect = RandomEffect.Free;

        /// <summary>
        /// Slots below eliteCount hold the elite; the remaining slots are replaced every
        /// generation.
        /// </summary>
        private ModelSample[] population;

        private int populationCount;
        /// <summary>
        /// This is created from the seed in DefineOptions, and every random choice in a run draws
        /// from it.
        /// </summary>
        private System.Random random;

        private GetModelValue getModelValue;
        /// <summary>
        /// Mutation creep reduction.
        /// </summary>
        public double MutationCreepReduction { get; set; } = 0.05;

        /// <summary>
        /// The genetic algorith options.
        /// </summary>
        public GeneticAlgorithmOptions GeneticAlgorithmOptions { get; set; } = new GeneticAlgorithmOptions();

        /// <summary>
        /// Returns the live array, so writing into it changes the thresholds.
        /// </summary>
        public double[] CrossOverMaskRange
        {
            get
            {
                return crossOverMaskRange;
            }
        }

        public double[] MutationMaskRange
        {
            get
            {
                return mutationMaskRange;
            }
        }
        #endregion

        #region Output variables

        /// <summary>
        /// Holds a parent index (0 or 1) for each gene, written by the cross-over specifiers and
        /// read by CreateChild.
        /// </summary>
        public int[] CrossOverMask { get; private set; }

        /// <summary>
        /// Holds a replacement value for each gene, written by the mutation specifiers; a mutated
        /// gene copies its value from here.
        /// </summary>
        public double[] MutationMask { get; private set; }

        #endregion
        #region Constructors/Destructors

        /// <summary>
        /// Starts with pure scatter cross-over and pure jump mutation until options are applied.
        /// </summary>
        public GeneticAlgorithm()
        {
            this.SetCrossOverMask(1, 0, 0);
            this.SetMutationMask(1, 0, 0);
        }

        #endregion

        /// <summary>
        /// The bounds array exists only after GenomeCount has been set.
        /// </summary>
        public ComputationalBoundaries GetBounds(int genomeIndex)
        {
            return this.computationalBoundaries[genomeIndex];
        }

        public void SetBounds(int genomeIndex, ComputationalBoundaries value)
        {
            this.computationalBoundaries[genomeIndex] = value;
        }

        /// <summary>
        /// Applies the options first, which reseeds the generator and rebuilds the population. It
        /// then fills each member by the chosen method and evaluates it; the count &lt; 1 condition
        /// allows a single pass. With reinitializeRandom, the generator is reseeded afterwards, so
        /// later draws repeat the sequence used during initialization.
        /// </summary>
        public void InitializePopulation(bool reinitializeRandom = false)
        {
            this.DefineOptions();
            for (int i = 0; i < populationCount; i++)
            {
                double modelValue = FMinStart;
                int count = 0;
                object data = null;
                while (modelValue.Equals(FMinStart) && count < 1)
                {
                    count++;
                    switch (initializePopulationMethod)
                    {
                        case InitializePopulationMethod.Uniform:
                            this.SpecifyUniformGenome(this.population[i]);
                            break;
                        case InitializePopulationMethod.Parabolic:
                            this.SpecifyParabolicGenome(this.population[i]);
                            break;
                    }
                    // Without a model delegate, the member keeps FMinStart and null data.
                    if (getModelValue != null)
                    {
                        modelValue = getModelValue(population[i].Input, out data);
                    }
                }
                this.population[i].ModelValue = modelValue;
                this.population[i].Data = data;
            }

            if (reinitializeRandom)
            {
                random = new System.Random(GeneticAlgorithmOptions.Seed);
            }
        }

        /// <summary>
        /// Draws r in [0, 1) and walks to the first range index whose threshold is at least r. With
        /// the default options the ranges are 0, 0.7 and 1.0. So r = 0.5 gives index 1 (single
        /// point), r above 0.7 gives index 2 (double point), and index 0 needs r = 0 exactly.
        /// </summary>
        public void DetermineCrossOverMask()
        {
            double randomValue = GetRandomValue();
            //Determine which cross-over method should be used based on the random value that was already found
            int j = 0;
            while (randomValue > this.CrossOverMaskRange[j])
            {
                j++;
            }
            switch (j)
            {
                case 0:
                    this.SpecifyScatteredCrossOver();
                    break;
                case 1:
                    this.SpecifySinglePointCrossOver();
                    break;
                case 2:
                    this.SpecifyDoublePointCrossOver();
                    break;
                default:
                    this.SpecifyScatteredCrossOver();
                    break;
            }
        }

        /// <summary>
        /// Uses the same threshold walk over the mutation ranges. The default ranges 0, 0.9 and 1.0
        /// pick creep for r up to 0.9 and inverse above that.
        /// </summary>
        public void DetermineMutationMask()
        {
            double randomValue = GetRandomValue();
            //Determine which mutation method should be used based on the random value that was already found
            int j = 0;
            while (randomValue > this.MutationMaskRange[j])
            {
                j++;
            }
            switch (j)
            {
                case 0:
                    this.SpecifyJumpMutation();
                    break;
                case 1:
                    this.SpecifyCreepMutation();
                    break;
                case 2:
                    this.SpecifyInverseMutation();
                    break;
                default:
                    this.SpecifyJumpMutation();
                    break;
            }
        }

        /// <summary>
        /// Stores running sums, so the fractions 0.2, 0.5 and 0.3 become the thresholds 0.2, 0.7
        /// and 1.0. The last threshold equals the sum of all three fractions.
        /// </summary>
        public void SetCrossOverMask(double crossOverScatterFraction, double crossOverSinglePointFraction, double crossOverDoublePointFraction)
        {
            this.CrossOverMaskRange[0] = crossOverScatterFraction;
            this.CrossOverMaskRange[1] = crossOverSinglePointFraction + this.CrossOverMaskRange[0];
            this.CrossOverMaskRange[2] = crossOverDoublePointFraction + this.CrossOverMaskRange[1];
        }

        /// <summary>
        /// Stores running sums of the jump, creep and inverse fractions, as the cross-over overload
        /// does.
        /// </summary>
        public void SetMutationMask(double mutationJumpFraction, double mutationCreepFraction, double mutationInverseFraction)
        {
            this.MutationMaskRange[0] = mutationJumpFraction;
            this.MutationMaskRange[1] = mutationCreepFraction + this.MutationMaskRange[0];
            this.MutationMaskRange[2] = mutationInverseFraction + this.MutationMaskRange[1];
        }

        /// <summary>
        /// Gives the named method probability 1; any other enum value leaves the ranges unchanged.
        /// </summary>
        public void SetCrossOverMask(CrossOverMaskMethod aCrossOverMaskMethod)
        {
            switch (aCrossOverMaskMethod)
            {
                case CrossOverMaskMethod.Scatter:
                    this.SetCrossOverMask(1, 0, 0);
                    break;
                case CrossOverMaskMethod.SinglePoint:
                    this.SetCrossOverMask(0, 1, 0);
                    break;
                case CrossOverMaskMethod.DoublePoint:
                    this.SetCrossOverMask(0, 0, 1);
                    break;
                default:
                    break;
            }
        }

        public void SetMutationMask(MutationMaskMethod aMutationMaskMethod)
        {
            switch (aMutationMaskMethod)
            {
                case MutationMaskMethod.Jump:
                    this.SetMutationMask(1, 0, 0);
                    break;
                case MutationMaskMethod.Creep:
                    this.SetMutationMask(0, 1, 0);
                    break;
                case MutationMaskMethod.Inverse:
                    this.SetMutationMask(0, 0, 1);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// With the Free effect the thresholds themselves are redrawn at random. Otherwise one
        /// index from 0 to 2 is drawn as floor(r * 3), cast to the method enum and made certain.
        /// </summary>
        public void RandomCrossOverMask()
        {
            if (this.crossOverRandomEffect == RandomEffect.Free)
            {
                this.SelectMaskRange(ref crossOverMaskRange);
            }
            else
            {
                this.SetCrossOverMask((CrossOverMaskMethod)(Convert.ToInt32(Math.Floor(this.GetRandomValue() * this.CrossOverMaskRange.Length))));
            }
        }

        public void RandomMutationMask()
        {
            if (this.mutationRandomEffect == RandomEffect.Free)
            {
                this.SelectMaskRange(ref mutationMaskRange);
            }
            else
            {
                this.SetMutationMask((MutationMaskMethod)(Convert.ToInt32(Math.Floor(this.GetRandomValue() * this.MutationMaskRange.Length))));
            }
        }

        /// <summary>
        /// Each generation costs two model calls per non-elite slot. With 60 members and 2 elites
        /// that is 116 calls per generation, on top of 60 calls for initialization.
        /// </summary>
        public ModelSample Calculation()
        {
            try
            {
                this.InitializePopulation();

                for (int i = 0; i < this.generationCount; i++)
                {
                    // Determine the random cross-over mask when random selection is applied at generation level.
                    if (this.crossOverRandomFrequency == RandomFrequency.Generation)
                    {
                        RandomCrossOverMask();
                    }
                    // Determine the random mutation mask when random selection is applied at generation level.
                    if (this.mutationRandomFrequency == RandomFrequency.Generation)
                    {
                        this.RandomMutationMask();
                    }

                    // Determine the performance of the current population, and alter the population by transferring bad performing elite members to the remaining population
                    for (int j = eliteCount; j < populationCount; j++)
                    {
                        for (int k = 0; k < eliteCount; k++)
                        {
                            if (population[j].ModelValue < population[k].ModelValue)
                            {
                                // transfer bad performing elite member to the remaining population
                                ModelSample genomeVector = population[j];
                                population[j] = population[k];
                                population[k] = genomeVector;

                                // register best ever solution
                                if (k == 0)
                                {
                                    this.DoBestResultProgress(genomeVector.ModelValue, genomeVector.Data);
                                }
                            }
                        }
                    }

                    // Register iteration
                    if (i == 0)
                    {
                        this.DoTextualProgress(ProgressType.Detailed, $"Initial population, SF = {population[0].ModelValue:F3}");
                    }
                    else
                    {
                        this.DoTextualProgress(ProgressType.Detailed, $"Iteration {i}, SF = {population[0].ModelValue:F3}");
                    }

                    // This new array holds the same members, so parents are drawn from this
                    // generation while the slots are overwritten below.
                    ModelSample[] oldPopulation = population.Select(p => p).ToArray();
                    for (int j = eliteCount; j < populationCount; j++)
                    {
                        ModelSample child1 = CreateChild(oldPopulation);
                        ModelSample child2 = CreateChild(oldPopulation);

                        //Compare the Safety factor of the newly derived population to the members of the old population, give new population a score, and copy members
                        if (child1.ModelValue < child2.ModelValue)
                        {
                            population[j] = child1;
                        }
                        else
                        {
                            population[j] = child2;
                        }
                    }

                    //Update the progressbar in every generation
                    this.DoProgress(i + 1, this.generationCount);
                }

                // Orders all members, elites included, so the lowest value is returned even when
                // slot 0 does not hold it.
                return population.OrderBy(p => p.ModelValue).FirstOrDefault();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public double[] GetInput(int populationIndex)
        {
            return this.population[populationIndex].Input;
        }

        /// <summary>
        /// Each gene spans MinValue to MaxValue, stored as Min plus the width as Inc. GenomeCount
        /// must be set before SetBounds because its setter reallocates the bounds array.
        /// </summary>
        public override ModelSample FindExtreme(SearchArea searchArea, GetModelValue myGetModelValue, DoProgress doProgress = null, DoTextualProgress doTextualProgress = null, DoBestResultProgress doBestResultProgress = null)
        {
            SetProgressDelegates(doProgress, doTextualProgress, doBestResultProgress);

            // start the calculation:
            this.getModelValue = myGetModelValue;
            this.GenomeCount = searchArea.Dimensions.Count;
            for (int i = 0; i < searchArea.Dimensions.Count; i++)
            {
                this.SetBounds(i, new ComputationalBoundaries(
                    searchArea.Dimensions[i].MinValue,
                    searchArea.Dimensions[i].MaxValue - searchArea.Dimensions[i].MinValue)
                );
            }
            return this.Calculation();
        }

        #region Private functions
        /// <summary>
        /// The generator is set in DefineOptions, so this is usable only once InitializePopulation
        /// has run.
        /// </summary>
        private double GetRandomValue()
        {
            return this.random.NextDouble();
        }

        /// <summary>
        /// Builds a parabola over gene positions, with its vertex at position A and value B there.
        /// C is scaled by the squared distance from A to the farther end, so that end lands on a
        /// fresh draw and every gene stays within [0, 1) before mapping to Min + value * Inc.
        /// Example: A = 0.25, B = 0.4 and a third draw of 0.8 give C = 0.4 / 0.5625 ≈ 0.711, so
        /// position 1 maps to 0.8 and position 0 to about 0.444.
        /// </summary>
        private void SpecifyParabolicGenome(ModelSample aGenome)
        {
            //Determine random value for both a and b
            double randomA = this.GetRandomValue();
            double randomB = this.GetRandomValue();

            double randomC;
            if (randomA < 0.5)
            {
                randomC = (this.GetRandomValue() - randomB) / Math.Pow(1 - randomA, 2);
            }
            else
            {
                randomC = (this.GetRandomValue() - randomB) / Math.Pow(randomA, 2);
            }

            for (int i = 0; i < genomeCount; i++)
            {
                // Relative position of gene i in [0, 1]; with one gene the position is 0.
                double xPrime = genomeCount > 1 ? Convert.ToDouble(i) / Convert.ToDouble(genomeCount - 1) : 0.0;
                double xPrimePrime = randomC * Math.Pow(xPrime - randomA, 2) + randomB;
                aGenome.Input[i] = this.GetBounds(i).Min + xPrimePrime * this.GetBounds(i).Inc;
            }
        }

        /// <summary>
        /// Reseeds before anything else draws, so runs with the same seed and options repeat.
        /// </summary>
        private void DefineOptions()
        {
            this.random = new System.Random(this.GeneticAlgorithmOptions.Seed);
            if (this.GeneticAlgorithmOptions != null)
            {
                ApplyOptions(this.GeneticAlgorithmOptions);
            }
        }

        /// <summary>
        /// Parent indices are floor(populationCount * r), which lies from 0 to populationCount − 1
        /// over the whole old population, elites included; both parents may be the same member.
        /// Fresh masks are chosen for every child, after an optional redraw of thresholds at child
        /// frequency. Each gene comes from the parent named in CrossOverMask, is replaced by the
        /// MutationMask value with probability mutationRate, and the child is then evaluated once.
        /// </summary>
        private ModelSample CreateChild(ModelSample[] aPopulation)
        {
            ModelSample[] parents= new ModelSample[2];
            ModelSample child = new ModelSample(genomeCount);

            //Get Positions of Random Parents (choice from all members)
            int randomMember0 = Convert.ToInt32(Math.Floor(this.populationCount * this.GetRandomValue()));
            int randomMember1 = Convert.ToInt32(Math.Floor(this.populationCount * this.GetRandomValue()));

            // Assign the actual parents to the parents, first
            parents[0] = aPopulation[randomMember0];
            parents[1] = aPopulation[randomMember1];

            // Determine the random cross-over mask when random selection is applied at child level.
            if (this.crossOverRandomFrequency == RandomFrequency.Child)
            {
                RandomCrossOverMask();
            }
            // Determine the random mutation mask when random selection is applied at child level.
            if (this.mutationRandomFrequency == RandomFrequency.Child)
            {
                this.RandomMutationMask();
            }

            this.DetermineCrossOverMask();
            this.DetermineMutationMask();

            for (int i = 0; i < this.genomeCount; i++)
            {
                child.Input[i] = parents[CrossOverMask[i]].Input[i];
                // chance that a child will inherit the mutated attribute
                if (this.GetRandomValue() < this.mutationRate)
                {
                    // Every mutated gene of this child takes its value from the single mask built
                    // above.
                    child.Input[i] = MutationMask[i];
                }
            }
            // Register the newly calculated nominal total circle safety factor of the child. and the circle derived from this child
            double childModelValue = getModelValue(child.Input, out object data);
            child.ModelValue = childModelValue;
            child.Data = data;
            return child;
        }

        /// <summary>
        /// Draws each gene uniformly in [Min, Min + Inc).
        /// </summary>
        private void SpecifyUniformGenome(ModelSample aGenome)
        {
            for (int i = 0; i < this.GenomeCount; i++)
            {
                aGenome.Input[i] = this.GetBounds(i).Min + this.GetRandomValue() * this.GetBounds(i).Inc;
            }
        }

        /// <summary>
        /// Convert.ToInt32 rounds to the nearest integer with ties to even, so r at or below 0.5
        /// gives parent 0 and r above 0.5 gives parent 1.
        /// </summary>
        private void SpecifyScatteredCrossOver()
        {
            for (int i = 0; i < this.GenomeCount; i++)
            {
                CrossOverMask[i] = Convert.ToInt32(this.GetRandomValue());
            }
        }

        /// <summary>
        /// The cut point lies in [0.5, genomeCount − 1.5), so gene 0 comes from parent 0 and the
        /// last gene from parent 1. Example: with 5 genes and r = 0.5 the cut is 2.0, so genes 0
        /// and 1 come from parent 0 and genes 2 to 4 from parent 1.
        /// </summary>
        private void SpecifySinglePointCrossOver()
        {
            double randomValue = GetRandomValue() * (this.genomeCount - 2) + 0.5;
            for (int i = 0; i < this.genomeCount; i++)
            {
                if (i < randomValue)
                {
                    CrossOverMask[i] = 0;
                }
                else
                {
                    CrossOverMask[i] = 1;
                }
            }
        }

        /// <summary>
        /// Draws two cut points in [0.5, genomeCount − 2.5), swaps them into order using v[0] as
        /// temporary space, and adds 1 to the upper one. Genes between the cuts come from parent 1.
        /// Example: with 6 genes, draws of 0.5 and 0.25 give 2.0 and 1.25, reordered and widened to
        /// 1.25 and 3.0. Genes 2 and 3 then come from parent 1, and the rest from parent 0.
        /// </summary>
        private void SpecifyDoublePointCrossOver()
        {
            double[] v = new double[3];
            v[1] = this.GetRandomValue() * (this.genomeCount - 3) + 0.5;
            v[2] = this.GetRandomValue() * (this.genomeCount - 3) + 0.5;
            if (v[1] > v[2])
            {
                v[0] = v[1];
                v[1] = v[2];
                v[2] = v[0];
            }
            v[2] = v[2] + 1;
            for (int i = 0; i < genomeCount; i++)
            {
                if (i < v[1] || i > v[2])
                {
                    CrossOverMask[i] = 0;
                }
                else
                {
                    CrossOverMask[i] = 1;
                }
            }
        }

        /// <summary>
        /// Draws a new uniform value per gene within its bounds, independent of any member.
        /// </summary>
        private void SpecifyJumpMutation()
        {
            for (int i = 0; i < genomeCount; i++)
            {
                this.MutationMask[i] = this.GetBounds(i).Min + this.GetRandomValue() * this.GetBounds(i).Inc;
            }
        }

        /// <summary>
        /// Moves slot 0's gene by up to ±MutationCreepReduction · Inc and clamps the result to
        /// [Min, Min + Inc]. Example: with Min 0, Inc 10, reduction 0.05, gene 9.8 and r = 0.9, the
        /// gene becomes 9.8 + 0.05 · 0.8 · 10 = 10.2, which is clamped to 10.
        /// </summary>
        private void SpecifyCreepMutation()
        {
            for (int i = 0; i < this.GenomeCount; i++)
            {
                this.MutationMask[i] = Math.Max(GetBounds(i).Min, Math.Min(GetBounds(i).Min + GetBounds(i).Inc, 
                    this.population[0].Input[i] + MutationCreepReduction *(2 * GetRandomValue() - 1) * GetBounds(i).Inc));
            }
        }

        /// <summary>
        /// Mirrors slot 0's gene about the middle of its range. For example, with Min 0 and Inc 10,
        /// a gene of 3 becomes 7.
        /// </summary>
        private void SpecifyInverseMutation()
        {
            for (int i = 0; i < this.genomeCount; i++)
            {
                this.MutationMask[i] = (2 * GetBounds(i).Min) + GetBounds(i).Inc - this.population[0].Input[i];
            }
        }

        /// <summary>
        /// Draws count − 1 random thresholds and sorts them ascending, using the last slot as swap
        /// space. It then sets the last slot to 1, which yields cumulative ranges. For three slots,
        /// draws of 0.8 and 0.3 become 0.3, 0.8 and 1.
        /// </summary>
        private void SelectMaskRange(ref double[] maskRange)
        {
            int count = maskRange.Length;

            // first, select a random value for every index in the mask range (except for the last position)
            for (int i = 0; i <= count - 2; i++)
            {
                maskRange[i] = this.GetRandomValue();
            }

            // sort the mask range
            for (int i = 0; i <= count - 3; i++)
            {
                for (int j = i + 1; j <= count - 2; j++)
                {
                    if (maskRange[i] > maskRange[j])
                    {
                        maskRange[count - 1] = maskRange[i];
                        maskRange[i] = maskRange[j];
                        maskRange[j] = maskRange[count - 1];
                    }
                }
            }

            // Add the number 1 to the mask range to express 100%.
            maskRange[count - 1] = 1;
        }

        /// <summary>
        /// Throws before changing any state when EliteCount is not below PopulationCount. Setting
        /// PopulationCount rebuilds the population, so this must run before any members are filled.
        /// </summary>
        private void ApplyOptions(GeneticAlgorithmOptions options)
        {
            if (options.EliteCount >= options.PopulationCount)
            {
                throw new GeneticAlgorithmException($"Elite count {options.EliteCount} should be less than Population count {options.PopulationCount}");
            }
            this.PopulationCount = options.PopulationCount;
            this.generationCount = options.GenerationCount;
            this.eliteCount = options.EliteCount;
            this.mutationRate = options.MutationRate;
            this.SetCrossOverMask(options.CrossOverScatterFraction, options.CrossOverSinglePointFraction, options.CrossOverDoublePointFraction);
            this.SetMutationMask(options.MutationJumpFraction, options.MutationCreepFraction, options.MutationInverseFraction);
            this.MutationCreepReduction = options.MutationCreepReduction;
            this.initializePopulationMethod = options.InitializePopulationMethod;
            this.crossOverRandomEffect = options.CrossOverRandomEffect;
            this.crossOverRandomFrequency = options.CrossOverRandomFrequency;
            this.mutationRandomEffect = options.MutationRandomEffect;
            this.mutationRandomFrequency = options.MutationRandomFrequency;
        }
        #endregion
    }
}
