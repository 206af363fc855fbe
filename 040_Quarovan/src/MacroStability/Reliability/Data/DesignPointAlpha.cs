namespace Quarovan.MacroStability.Reliability.Data
{
    /// <summary>
    /// Represents an alpha.
    /// </summary>
    public class DesignPointAlpha
    {
        /// <summary>
        /// Gets or sets the physical value of <see cref="Stochast"/>.
        /// </summary>
        /// <value>
        /// The physical value.
        /// </value>
        public double PhysicalValue { get; set; }

        /// <summary>
        /// Gets or sets the correlated alpha.
        /// </summary>
        /// <value>
        /// The correlated alpha.
        /// </value>
        public double AlphaCorrelated { get; set; }

        /// <summary>
        /// Gets or sets the uncorrelated alpha.
        /// </summary>
        /// <value>
        /// The uncorrelated alpha.
        /// </value>
        public double AlphaUncorrelated { get; set; }

        /// <summary>
        /// Gets the stochast.
        /// </summary>
        public Stochast Stochast { get; internal set; } 
    } 
}
