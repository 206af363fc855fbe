namespace Quarovan.MacroStability.CSharpWrapper.Input
{
    /// <summary>
    /// Class that contains the slip plane constraints.
    /// </summary>
    public class SlipPlaneConstraints
    {
        /// <summary>
        /// Gets or sets the slip entry minimum.
        /// </summary>
        public double XEntryMin { get; set; } = double.NaN;

        /// <summary>
        /// Gets or sets the slip entry maximum.
        /// </summary>
        public double XEntryMax { get; set; } = double.NaN;

        /// <summary>
        /// Gets or sets the slip exit minimum.
        /// </summary>
        public double XExitMin { get; set; } = double.NaN;

        /// <summary>
        /// Gets or sets the slip exit maximum.
        /// </summary>
        public double XExitMax { get; set; } = double.NaN;

        /// <summary>
        /// Gets or sets the slip minimum.
        /// </summary>
        public double SlipPlaneMinDepth { get; set; }

        /// <summary>
        /// Gets or sets the minimal slip plane length.
        /// </summary>
        public double SlipPlaneMinLength { get; set; }
    }
}
