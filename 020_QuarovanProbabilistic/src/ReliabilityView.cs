namespace Quarovan.Probabilistic
{
    /// <summary>
    /// This class is used in situations where simple writing to a table is desired
    /// without using expensive automation.
    /// </summary>
    public static class ReliabilityView
    {
        /// <summary>
        /// Determines whether the realization is reliability or probability.
        /// </summary>
        /// <value><c>true</c> if realization is reliability; otherwise, <c>false</c> (i.e. probability).</value>
        public static bool IsReliability { get; set; }

        /// <summary>
        /// Determines whether to include design realizations or only the reliability realizations.
        /// </summary>
        /// <value><c>true</c> if design realization; otherwise, <c>false</c>.</value>
        public static bool IsDesign { get; set; }

        /// <summary>
        /// Determines whether to display the correlated parameters in a separate column.
        /// </summary>
        /// <value><c>true</c> if correlated; otherwise, <c>false</c>.</value>
        public static bool IsCorrelated { get; set; }
    }
}
