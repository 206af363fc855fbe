namespace Quarovan.MacroStability.CSharpWrapper.Input
{
    /// <summary>
    /// Class that contains properties that are counted for uniform loads.
    /// </summary>
    public class UniformLoad
    {
        /// <summary>
        /// Gets or sets the name of the load.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the x start position of the uniform load.
        /// </summary>
        public double XStart { get; set; }

        /// <summary>
        /// Gets or sets the x end position of the uniform load.
        /// </summary>
        public double XEnd { get; set; }

        /// <summary>
        /// Gets or sets the amount of the uniform load.
        /// </summary>
        public double Pressure { get; set; }

        /// <summary>
        /// Gets or sets the angle of distribution.
        /// </summary>
        public double DistributionAngle { get; set; }
    }
}
