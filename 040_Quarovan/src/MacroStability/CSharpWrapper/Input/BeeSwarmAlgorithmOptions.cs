namespace Quarovan.MacroStability.CSharpWrapper.Input
{
    /// <summary>
    /// Type that can be used to overwrite the default values for the Bee Swarm calculation
    /// </summary>
    public class BeeSwarmAlgorithmOptions : AlgorithmOptionsBase
    {
        /// <summary>
        /// The cross over probability defines the number of bees selected for crossing over compared to the 
        /// number of employed bees left after selecting the elites.
        /// The default value for CrossOver probability is 0.2.
        /// </summary>
        public double CrossOver { get; set; }
        
        /// <summary>
        /// The Golden search radius describes somehow the radius around a food source in which a golden search is applied.
        /// The Greek keyword beta is used in the MStab input to keep it somehow recognizable to the algorithm behind it. 
        /// The factor beta scales the golden search radius.
        /// The default value for the Golden search radius is 0.05.
        /// </summary>
        public double Beta { get; set; }

        /// <summary>
        /// The abandon probability depends of the search radius.
        /// The factor delta scales the firm-up parameter which defines the margin around a food source in which it is not considered as abandoned.
        /// The Greek keyword delta is used in the MStab input to keep it somehow recognizable to the algorithm behind it. 
        /// The firm-up parameter scales the abandon probability.
        /// Hence, the abandon probability to abandon a food source is influenced by the parameters delta, gamma and beta.
        /// The default value for delta is 1.
        /// </summary>
        public double Delta { get; set; }

        /// <summary>
        /// The Differential Weight, also known as Mutation Factor, is a key parameter in control 
        /// of the diversity of the population. It affects the amount of variations between two (for instance two children) solutions. 
        /// As this parameters gets higher,  the diversity of the optimization process is larger. This increases the chance of finding a global optimum.
        /// The default value for Differential Weight is 0.7.
        /// </summary>
        public double DifferentialWeight { get; set; }

        /// <summary>
        /// The algorithm terminates if there is no improvement in the global optimum for a specified number of cycles. 
        /// After the specified number of cycles the optimum is considered to be global and the algorithm terminates.
        /// The default value for maximum non improving generation is 50. When a value of 0 is specified:
        /// - in the serial execution variant: the calculation continues until the generation count is reached
        /// - in the parallel execution variant: the calculation is concluded directly when the first global optimum is found
        /// </summary>
        public int MaximumNonImprovingGenerations { get; set; }

        /// <summary>
        /// This parameter describes the size of the population
        /// The default value for the population count is 80.
        /// </summary>
        public int PopulationCount { get; set; }

        /// <summary>
        /// The number of generations that at least should be calculated. 
        /// In case of both: <see cref="MaximumNonImprovingGenerations"/> and <see cref="GenerationCount"/> set to 0, no calculation would be performed.
        /// The default value for <see cref="GenerationCount"/> is 30.
        /// </summary>
        public  int GenerationCount { get; set; }
    }
}
