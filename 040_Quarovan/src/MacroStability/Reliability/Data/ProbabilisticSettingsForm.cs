namespace Quarovan.MacroStability.Reliability.Data
{
    /// <summary>
    /// A settings object that is used in both design point calculations (for <see cref="ProbabilisticMethodType.FOSM"/>
    /// and <see cref="ProbabilisticMethodType.FORM"/>.
    /// </summary>
    public class ProbabilisticSettingsForm
    {
        /// <summary>
        /// Gets or sets the maximum number of iterations.
        /// </summary>
        /// <remarks>Default is 100.</remarks>
        public int MaxIterations { get; set; } = 100;

        /// <summary>
        /// Gets or sets the maximum times the iteration loop is repeated when no convergence has been reached.
        /// </summary>
        /// <remarks>Default is 10.</remarks>
        public int RelaxationLoops { get; set; } = 10;

        /// <summary>
        /// Gets or sets the convergence criterium (in rounded beta).
        /// </summary>
        /// <remarks>Default is 0.01.</remarks>
        public double EpsilonBeta { get; set; } = 0.01;

        /// <summary>
        /// Gets or sets (the suppression factor) for the new point resulting from the iteration loop.
        /// </summary>
        /// <remarks>Default is 0.9.</remarks>
        public double RelaxationFactor { get; set; } = 0.9;

        /// <summary>
        /// Gets or sets the step size for the numerical forward or backward differentiation (which is used to compute the partial derivatives).
        /// </summary>
        /// <remarks>Default is 0.01.</remarks>
        public double StepSize { get; set; } = 0.01;
    }
}
