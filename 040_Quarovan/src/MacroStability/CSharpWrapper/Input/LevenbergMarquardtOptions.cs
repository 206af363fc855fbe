namespace Quarovan.MacroStability.CSharpWrapper.Input
{
    /// <summary>
    /// Type that holds the options for a Levenberg-Marquardt optimization.
    /// </summary>
    public class LevenbergMarquardtOptions
    {
        /// <summary>
        /// The number of iterations.
        /// </summary>
        public int IterationCount { get; set; }

        /// <summary>
        /// The shift.
        /// </summary>
        public double Shift { get; set; }

        /// <summary>
        /// The drift grant.
        /// </summary>
        public double DriftGrant { get; set; }

        /// <summary>
        /// The number of parameters.
        /// </summary>
        public int ParameterCount { get; set; }

        /// <summary>
        /// The number of variables.
        /// </summary>
        public int VariableCount { get; set; }
    }
}
