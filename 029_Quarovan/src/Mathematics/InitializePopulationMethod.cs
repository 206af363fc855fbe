namespace Quarovan.Mathematics
{
    /// <summary>
    /// Method used to initialize a population.
    /// </summary>
    public enum InitializePopulationMethod
    {
        /// <summary>
        /// Values for how a population is first filled.
        /// </summary>
        Uniform,

        Parabolic
    }
}
