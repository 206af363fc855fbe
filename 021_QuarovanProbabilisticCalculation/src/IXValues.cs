namespace Quarovan.Probabilistic.Calculation
{
    /// <summary>
    /// A task that offers its full input vector to a model that prepares runs.
    /// </summary>
    public interface IXValues
    {
        double[] GetFullX();
        bool ShouldPrepare();
    }
}
