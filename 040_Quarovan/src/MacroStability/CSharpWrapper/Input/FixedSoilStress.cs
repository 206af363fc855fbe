namespace Quarovan.MacroStability.CSharpWrapper.Input
{
    /// <summary>
    /// Class that describes a fixed stress tensor in a soil.
    /// </summary>
    public class FixedSoilStress
    {
        /// <summary>
        /// Gets or sets the POP stress value of the stress tensor.
        /// </summary>
        public double POP { get; set; }

        /// <summary>
        /// Gets or sets the soil of the fixed stress tensor.
        /// </summary>
        public Soil Soil { get; set; }
    }
}
