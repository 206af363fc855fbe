namespace Quarovan.Dam.Data
{
    /// <summary>
    /// The search method of the stability calculation.
    /// </summary>
    public enum MStabSearchMethod
    {
        Grid,
        GeneticAlgorithm,
        BeeSwarm,
    }
}
