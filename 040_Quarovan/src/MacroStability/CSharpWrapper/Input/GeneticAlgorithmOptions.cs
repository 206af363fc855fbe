namespace Quarovan.MacroStability.CSharpWrapper.Input
{
    /// <summary>
    /// Type that is used to change Genetic calculation options from the default values.
    /// </summary>
    public class GeneticAlgorithmOptions : AlgorithmOptionsBase
    {
        /// <summary>
        /// Investigated and translated for a mutation rate between 0.0 and 1.0.
        /// The mutation rate describes how the distance between parents and children are defined. Default is set to 0.1.
        /// </summary>
        /// <defaultValue>0.1</defaultValue>
        public double MutationRate { get; set; }

        /// <summary>
        /// CrossOverScatterFraction + CrossOverDoublePointFraction + CrossOverSinglePointFraction = 1.0
        /// Describes the Scatter Optimization method among Scatter, DoublePoint, SinglePoint. Default is 0.8.
        /// </summary>
        /// <defaultValue>0.8</defaultValue>
        public double CrossOverScatterFraction { get; set; }

        /// <summary>
        /// CrossOverScatterFraction + CrossOverDoublePointFraction + CrossOverSinglePointFraction = 1.0
        /// Describes the SinglePoint Optimization method among Scatter, DoublePoint, SinglePoint. Default is 0.1.
        /// </summary>
        /// <defaultValue>0.1</defaultValue>
        public double CrossOverSinglePointFraction { get; set; }

        /// <summary>
        /// CrossOverScatterFraction + CrossOverDoublePointFraction + CrossOverSinglePointFraction = 1.0
        /// Describes the DoublePoint Optimization method among Scatter, DoublePoint, SinglePoint. Default is 0.1.
        /// </summary>
        /// <defaultValue>0.1</defaultValue>
        public double CrossOverDoublePointFraction { get; set; }

        /// <summary>
        /// MutationJumpFraction + MutationCreepFraction + MutationInverseFraction = 1.0
        /// Describes the Jump Optimization method among Jump, Creep, Inverse. Default is 0.8.
        /// </summary>
        /// <defaultValue>0.8</defaultValue>
        public double MutationJumpFraction { get; set; }

        /// <summary>
        /// MutationJumpFraction + MutationCreepFraction + MutationInverseFraction = 1.0
        /// Describes the Creep Optimization method among Jump, Creep, Inverse. Default is 0.1.
        /// </summary>
        /// <defaultValue>0.1</defaultValue>
        public double MutationCreepFraction { get; set; }

        /// <summary>
        /// MutationJumpFraction + MutationCreepFraction + MutationInverseFraction = 1.0
        /// Describes the Inverse Optimization method among Jump, Creep, Inverse. Default is 0.1.
        /// </summary>
        /// <defaultValue>0.1</defaultValue>
        public double MutationInverseFraction { get; set; }

        /// <summary>
        /// Mutation reduction is one of the key parameters to control speed of convergence.
        /// This parameter affects the speed of convergence: the higher this parameter is set, the faster the optimization procedure terminates but the higher chance of finding local optimum.
        /// Hence, this parameter should be set carefully. This MStab default value which is set to 0.5 which is an ideal number regarding to our experience
        /// </summary>
        /// <defaultValue>0.5</defaultValue>
        public double MutationCreepReduction { get; set; }

        /// <summary>
        /// Investigated and translated for various choices of InitPopulation method.
        /// </summary>
        public InitializePopulationMethod InitializePopulationMethod { get; set; }

        /// <summary>
        /// The population count is a parameter with direct impact on accuracy and the CPU time: 
        /// The higher the population count the wider the area explored and also the longer the CPU time. MStab default is set to 50.
        /// </summary>
        /// <defaultValue>50</defaultValue>
        public int PopulationCount { get; set; }

        /// <summary>
        /// The number of generations that should be calculated. 
        /// In case of both MaxAgeMutant and GenerationCount set to 0, no calculation will be performed.
        /// The default value for GenerationCount is 30.
        /// </summary>
        /// <defaultValue>30</defaultValue>
        public int GenerationCount { get; set; }
    }
}
