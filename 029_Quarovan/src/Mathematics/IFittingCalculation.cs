namespace Quarovan.Mathematics
{
    /// <summary>
    /// Definition of a calculation used for fitting.
    /// </summary>
    public interface IFittingCalculation
    {
        /// <summary>
        /// Computes the results for the given parameters.
        /// </summary>
        /// <param name="parameters">The parameters</param>
        /// <returns>The results</returns>
        double[] ComputeFittingResult(double[] parameters);
    }
}
