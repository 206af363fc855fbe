namespace Quarovan.MacroStability.CSharpWrapper.Input
{
    /// <summary>
    /// The <see cref="PreConstructionStage"/> defines the preprocessing input for a <see cref="ConstructionStage"/>. 
    /// </summary>
    public class PreConstructionStage
    {
        /// <summary>
        /// Define a <see cref="SurfaceLine"/> that is used during a <see cref="PreConstructionStage"/>. 
        /// </summary>
        public SurfaceLine SurfaceLine { get; set; } = new SurfaceLine();

        /// <summary>
        /// The input used to create the waternet when <see cref="CreateWaternet"/> is true.
        /// </summary>
        public WaternetCreatorInput WaternetCreatorInput { get; set; }

        /// <summary>
        /// Indicates whether the waternet is to be created from the <see cref="WaternetCreatorInput"/>.
        /// </summary>
        public bool CreateWaternet { get; set; }

    }
}
