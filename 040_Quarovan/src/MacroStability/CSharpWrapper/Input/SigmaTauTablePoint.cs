namespace Quarovan.MacroStability.CSharpWrapper.Input
{
    /// <summary>
    /// Class that describes the a point in the Sigma/Tau table.
    /// </summary>
    public class SigmaTauTablePoint
    {
        /// <summary>
        /// Gets or sets the sigma value.
        /// </summary>
        public double Sigma { get; set; }

        /// <summary>
        /// Gets or sets the tau value.
        /// </summary>
        public double Tau { get; set; }
    }
}
