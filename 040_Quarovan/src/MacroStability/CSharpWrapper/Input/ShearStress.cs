namespace Quarovan.MacroStability.CSharpWrapper.Input
{
    /// <summary>
    /// Class that contains shear stress properties.
    /// </summary>
    public class ShearStress
    {
        /// <summary>
        /// Gets or sets the distance over which the shear stress acts.
        /// </summary>
        public double Distance { get; set; }

        /// <summary>
        /// Gets or sets the average shear stress over the given distance.
        /// </summary>
        public double AverageStress { get; set; }
    }
}
