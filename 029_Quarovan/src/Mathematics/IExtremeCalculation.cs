namespace Quarovan.Mathematics
{
    /// <summary>
    /// Definition of a calculation of which the extreme is searched.
    /// </summary>
    public interface IExtremeCalculation
    {
        /// <summary>
        /// Computes the result for the given parameters.
        /// </summary>
        /// <param name="parameters">The parameters</param>
        /// <returns>The result</returns>
        double ComputeExtremeResult(double[] parameters);
    }
}
