namespace Quarovan.Stability
{
    /// <summary>
    /// The algorithm that is used to search for circle.
    /// </summary>
    public enum SearchAlgorithm
    {
        /// <summary>
        /// Members have implicit values; insert new ones at the end only.
        /// </summary>
        Grid,
        Genetic,
        LevenbergMarquardt,
        GeneticAndLevenbergMarquardt
    }
}
