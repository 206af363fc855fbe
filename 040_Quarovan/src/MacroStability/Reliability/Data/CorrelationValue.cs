namespace Quarovan.MacroStability.Reliability.Data
{
    /// <summary>
    /// Correlation value between two parameters.
    /// </summary>
    public class CorrelationValue
    {
        /// <summary>
        /// Gets or sets the parameter 1.
        /// </summary>
        /// <value>
        /// The parameter 1.
        /// </value>
        public Stochast Parameter1 { get; set; }

        /// <summary>
        /// Gets or sets the parameter 2.
        /// </summary>
        /// <value>
        /// The parameter 2.
        /// </value>
        public Stochast Parameter2 { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public double Value { get; set; }
    }
}
