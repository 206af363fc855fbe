/*
 * Turns each message of a validation output into a domain validation result, keeping the order and
 * count of the input messages. The message type is mapped to its domain equivalent through
 * ConversionValidationHelper.
 */
namespace Quarovan.MacroStability.Interface
{
    using Quarovan.Geo.Common.Standard;
    using Quarovan.MacroStability.Io.XmlValidationOutput;

    public static class FillDomainFromValidationOutput
    {
        /// <summary>
        /// Create the validation results
        /// </summary>
        /// <param name="validationOutput">The validation output</param>
        /// <returns>An array of validation results</returns>
        public static IValidationResult[] CreateValidationResults(ValidationOutputType validationOutput)
        {
            // The array is sized to Messages, so Messages must be non-null; an empty message array
            // yields an empty result array.
            var results = new IValidationResult[validationOutput.Messages.Length];
            for (var i = 0; i < validationOutput.Messages.Length; i++)
            {
                results[i] = new ValidationResult
                {
                    Text = validationOutput.Messages[i].Message,
                    MessageType = ConversionValidationHelper.ConvertToDomainType(validationOutput.Messages[i].MessageType)
                };
            }

            return results;
        }
    }
}
