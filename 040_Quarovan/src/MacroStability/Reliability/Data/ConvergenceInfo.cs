namespace Quarovan.MacroStability.Reliability.Data
{
    /// <summary>
    /// This class represents the base convergence info of a design point.
    /// </summary>
    public class ConvergenceInfo
    {
        /// <summary>
        /// Gets or sets an indicator whether the calculations have converged or not.
        /// </summary>
        public bool IsConverged { get; set; }

        /// <summary>
        /// Gets or sets the first convergence criterium value (which is usually the one used in the iteration process).
        /// It should be smaller than <see cref="DesignPoint.Beta"/> times the EpsilonBeta (criterium for convergence).
        /// </summary>
        public double RelativeConvergence1 { get; set; }

        /// <summary>
        /// Gets or sets the second convergence criterium value (which is ony added for information purposes).
        /// It should be smaller than the convergence criterium for Beta (usually: 0.01).
        /// </summary>
        public double RelativeConvergence2 { get; set; }

        /// <summary>
        /// Gets or sets the total number of iterations performed.
        /// </summary>
        public int Count { get; set; }

        /// <summary>
        /// Gets or sets the number of failed iterations (yielding unreliable sliding curves) that might have occurred during the reliability analysis .
        /// </summary>
        public int FailedCount { get; set; }
    }
}
