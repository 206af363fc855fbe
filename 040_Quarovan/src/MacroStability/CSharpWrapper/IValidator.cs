using Quarovan.MacroStability.CSharpWrapper.Output;

namespace Quarovan.MacroStability.CSharpWrapper
{
    /// <summary>
    /// Validates a macro stability input.
    /// </summary>
    public interface IValidator
    {
        /// <summary>
        /// Validates the input of the stability calculation.
        /// </summary>
        ValidationOutput Validate();

        /// <summary>
        /// Validates the input of the waternet creator.
        /// </summary>
        ValidationOutput ValidateWaternetCreator();
    }
}
