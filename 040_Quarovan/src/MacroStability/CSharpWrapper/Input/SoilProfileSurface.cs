namespace Quarovan.MacroStability.CSharpWrapper.Input
{
    /// <summary>
    /// Class that describes a soil surface.
    /// </summary>
    public class SoilProfileSurface
    {
        /// <summary>
        /// Gets or sets the soil of the soil surface.
        /// </summary>
        public Soil Soil { get; set; }

        /// <summary>
        /// Gets or sets the geometry of the soil surface.
        /// </summary>
        public Surface Surface { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the soil is an aquifer.
        /// </summary>
        public bool IsAquifer { get; set; }

        /// <summary>
        /// Gets or sets the water pressure interpolation model of the soil surface.
        /// </summary>
        public WaterPressureInterpolationModel WaterPressureInterpolationModel { get; set; }

        /// <summary>
        /// Gets or sets the name of the soil surface.
        /// </summary>
        public string Name { get; set; }
    }
}
