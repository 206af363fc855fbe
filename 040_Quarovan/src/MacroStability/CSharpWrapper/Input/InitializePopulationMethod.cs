namespace Quarovan.MacroStability.CSharpWrapper.Input
{
    /// <summary>
    /// How the genetic algorithm fills its first population.
    /// </summary>
    public enum InitializePopulationMethod
    {
        Parabolic,
        Uniform
    }
}
