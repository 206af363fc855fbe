namespace Quarovan.MacroStability.CSharpWrapper.Input
{
    /// <summary>
    /// A represenation of the tau/sigma table in a soil.
    /// </summary>
    public class SoilBondStress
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
