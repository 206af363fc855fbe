namespace Quarovan.SearchAlgorithms
{
    /// <summary>
    /// Determines how new random numbers will be generated.
    /// </summary>
    public enum RandomEffect
    {
        /// <summary>
        /// No random numbers will be used.
        /// </summary>
        Unity,
        /// <summary>
        /// Random numbers will be generated.
        /// </summary>
        Free
    }

    /// <summary>
    /// Determines how search values are represented.
    /// </summary>
    public enum SearchValuesType
    {
        /// <summary>
        /// Values are on a interval between minimum to maximum value.
        /// </summary>
        Interval,
        /// <summary>
        /// Values are enumerated.
        /// </summary>
        Enumerated
    }

    /// <summary>
    /// Represents the delegate for reporting progress
    /// </summary>
    /// <param name="current">The current.</param>
    /// <param name="total">The total.</param>
    public delegate void DoProgress(int current, int total);

    /// <summary>
    /// Represents the delegate for reporting textual progress.
    /// </summary>
    /// <param name="textualProgress">The textual progress.</param>
    public delegate void DoTextualProgress(string textualProgress);

    /// <summary>
    /// Represents the delegate for reporting best result progress
    /// </summary>
    /// <param name="modelValue">The model value.</param>
    /// <param name="modelData">The model data.</param>
    public delegate void DoBestResultProgress(double modelValue, object modelData);

    /// <summary>
    /// Represents the delegate for requesting a model value based on a sample.
    /// </summary>
    /// <param name="parameters">The parameters.</param>
    /// <param name="data">The data.</param>
    public delegate double GetModelValue(double[] parameters, out object data);

    /// <summary>
    /// Represents the interface for a class that implements ExtremeCalculation
    /// </summary>
    public interface IExtremeCalculation
    {
        /// <summary>
        /// Computes the extreme result.
        /// </summary>
        /// <param name="genome">The genome.</param>
        /// <param name="data">The data.</param>
        /// <returns>The sum of squared deltas for the current sample.</returns>
        double ComputeExtremeResult(double[] genome, out object data);
    }

    /// <summary>
    /// Represents the interface for a class that implements FittingCalculation
    /// </summary>
    public interface IFittingCalculation
    {
        /// <summary>
        /// Computes the fitting result.
        /// </summary>
        /// <param name="aParameters">The parameters</param>
        /// <returns>Computes the fitting result</returns>
        double[] ComputeFittingResult(double[] aParameters);
    }
}
