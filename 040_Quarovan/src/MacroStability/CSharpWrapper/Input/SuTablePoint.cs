namespace Quarovan.MacroStability.CSharpWrapper.Input
{
    /// <summary>
    /// Class that defines a point in the Su table.
    /// </summary>
    public class SuTablePoint
    {
        /// <summary>
        /// Gets or sets the actual effective stress.
        /// </summary>
        public double EffectiveStress { get; set; }

        /// <summary>
        /// Gets or sets the cohesion increase belonging to the actual effective stress.
        /// </summary>
        public double Su { get; set; }
    }
}
