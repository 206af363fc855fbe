namespace Quarovan.MacroStability.CSharpWrapper.Input
{
    /// <summary>
    /// Search algorithm for the critical slip plane.
    /// </summary>
    public enum SearchAlgorithm
    {
        Single,
        Grid,
        Genetic,
        Beeswarm,
        LevenbergMarquardt,
        GridAndLevenbergMarquardt,
        GeneticAndLevenbergMarquardt,
        BeeswarmAndLevenbergMarquardt
    }
}
