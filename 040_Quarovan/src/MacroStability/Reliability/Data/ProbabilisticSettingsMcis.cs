namespace Quarovan.MacroStability.Reliability.Data
{
    /// <summary>
    /// These settings are used only for the <see cref="Quarovan.MacroStability.Reliability.ProbabilisticMethodType.McIs"/>
    /// method.
    /// </summary>
    public class ProbabilisticSettingsMcis
    {
        /// <summary>
        /// Gets or sets the seed for the pseudo random number generator.
        /// </summary>
        /// <remarks>Default is 1234.</remarks>
        public int SeedPrng { get; set; } = 1234;

        /// <summary>
        /// Gets or sets the minimum number of iterations.
        /// </summary>
        /// <remarks>Default is 50.</remarks>
        public int MinimumSamples { get; set; } = 50;

        /// <summary>
        /// Gets or sets the maximum number of iterations.
        /// </summary>
        /// <remarks>Default is 1000.</remarks>
        public int MaximumSamples { get; set; } = 1000;

        /// <summary>
        /// Gets or sets the required accuracy for <see cref="DesignPoint.ProbabilityFailure"/> in this method.
        /// </summary>
        /// <remarks>Default is 0.2.</remarks>
        public double VariationCoefficientFailure { get; set; } = 0.2;

        /// <summary>
        /// Gets or sets the variance factor.
        /// </summary>
        /// <remarks>Default is 1.0.</remarks>
        public double VarianceFactor { get; set; } = 1;

        /// <summary>
        /// Gets or sets the start vector is used (which is the design point for <see cref="ProbabilisticRunType.ReliabilityWaterLevel"/>
        /// and the mean point in other cases).
        /// </summary>
        /// <remarks>Default is <c>true</c>.</remarks>
        public bool IsStartMethodUsed { get; set; } = true;

        /// <summary>
        /// Gets or sets the minimum number of variance loops in the Monte Carlo simulations.
        /// This parameter is used to perform the required computations to obtain the requested
        /// accuracy.
        /// </summary>
        /// <remarks>Default is 1.</remarks>
        public int MinimumVarianceLoops { get; set; } = 1;

        /// <summary>
        /// Gets or sets the maximum number of variance loops in the Monte Carlo simulations.
        /// This parameter is used to perform the required computations to obtain the requested
        /// accuracy.
        /// </summary>
        /// <remarks>Default is 3.</remarks>
        public int MaximumVarianceLoops { get; set; } = 3;

        /// <summary>
        /// Gets or sets the maximum allowed <see cref="DesignPoint.Beta"/> in MCIS.
        /// </summary>
        /// <remarks>Default is 8.0.</remarks>
        public double MaxBeta { get; set; } = 8.0;
    }
}
