using Quarovan.Geo.Common.Standard;
using Quarovan.MacroStability.Io.XmlValidationOutput;

namespace Quarovan.MacroStability.Interface
{
    /// <summary>
    /// The <see cref="FillValidationOutputFromDomain"/> class fills the
    /// <see cref="ValidationOutputType"/> with the domain data.
    /// </summary>
    public static class FillValidationOutputFromDomain
    {
        /// <summary>
        /// Creates a <see cref="ValidationOutputType"/> from the input <see cref="IValidationResult"/> 
        /// collection.
        /// </summary>
        /// <param name="validationResults">The validation results from the analysis.</param>
        /// <returns>A <see cref="ValidationOutputType"/> with the validation output.</returns>
        public static ValidationOutputType CreateValidationOutput(IValidationResult[] validationResults)
        {
            // The array has one message per validation result, in the same order. An empty input
            // gives an empty array, and a null input throws.
            var validationOutput = new ValidationOutputType { Messages = new MessagesTypeMessage[validationResults.Length]};

            for (int index = 0; index < validationResults.Length; index++)
            {
                // Only the text and message type are carried over. The message type is mapped to
                // the validation output enumeration.
                validationOutput.Messages[index] = new MessagesTypeMessage
                    { Message = validationResults[index].Text, MessageType = ConversionValidationHelper.ConvertToValidationOutputType(validationResults[index].MessageType) };
            }

            return validationOutput;
        }
    }
}
