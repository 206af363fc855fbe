namespace Quarovan.MacroStability.CSharpWrapper.Input
{
    /// <summary>
    /// Class that describes the preconsolidation stress.
    /// </summary>
    public class PreconsolidationStress
    {
        /// <summary>
        /// Gets or sets the point defining the preconsolidation.
        /// </summary>
        public Point2D Point { get; set; }

        /// <summary>
        /// Gets or sets the stress value belonging to the point.
        /// </summary>
        public double StressValue { get; set; }
    }
}
