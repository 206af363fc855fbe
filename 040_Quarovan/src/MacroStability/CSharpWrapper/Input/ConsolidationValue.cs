namespace Quarovan.MacroStability.CSharpWrapper.Input
{
    /// <summary>
    /// Type that imposes a limit on the excess pore pressure change over the specified <see cref="Consolidator"/> <see cref="Consolidated"/>
    /// </summary>
    public class ConsolidationValue
    {
        /// <summary>
        /// The <see cref="Consolidator"/> is a <see cref="UniformLoad"/> or a <see cref="LineLoad"/>. The degree of consolidation is determined over the stage.
        /// Other values than a <see cref="UniformLoad"/> or a <see cref="LineLoad"/> are considered invalid
        /// </summary>
        public object Consolidator { get; set; }

        /// <summary>
        /// The <see cref="Consolidated"/> is the <see cref="SoilLayer"/> Plexus determines how much excess pore pressure dissipates to hydrostatic pressure.
        /// Other values than a <see cref="SoilLayer"/>  are considered invalid
        /// </summary>
        public object Consolidated { get; set; }

        /// <summary>
        /// Gets/sets the value of the ratio deltaU/deltaP as upper limit.
        /// </summary>
        public double Value { get; set; }
    }
}
