namespace Quarovan.Probabilistic.Calculation
{
    /// <summary>
    /// A model that computes the responses (solicitation) for a set of input values and the limit
    /// state value of a response.
    /// </summary>
    public interface IModel
    {
        string[] GetInputParameters();
        string[] GetResponseParameters();
        Solicitation ComputeSolicitation(double[] x);
        double ComputeLSF(LimitStateFunction responseLimitStateFunction, Solicitation solicitation, double[] x);
        int GetMaxParallelThreads();
    }
}
