namespace Quarovan.MacroStability.CSharpWrapper.Input
{
    /// <summary>
    /// The complete input for a Macro Stability calculation.
    /// </summary>
    public class MacroStabilityInput
    {
        /// <summary>
        /// Input for the stability calculation part.
        /// </summary>
        public StabilityInput StabilityModel { get; set; } = new StabilityInput();

        /// <summary>
        /// Input for the preprocessing part.
        /// </summary>
        public PreprocessingInput PreprocessingInput { get; set; } = new PreprocessingInput();
    }
}
