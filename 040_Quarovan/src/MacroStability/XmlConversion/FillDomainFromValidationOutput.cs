/*
 * Turns the messages of an XML validation output into domain validation results, translating each
 * severity through ConversionValidationHelper.
 */
using Quarovan.Geo.Common.Standard;
using Quarovan.MacroStability.Io.XmlValidationOutput;

namespace Quarovan.MacroStability.XmlConversion
{
    public static class FillDomainFromValidationOutput
    {
        public static IValidationResult[] CreateValidationResults(ValidationOutputType validationOutput)
        {
            // Messages must not be null, because its Length is read directly; the result has the
            // same length and order as Messages, and an empty array gives an empty result.
            IValidationResult[] results = new IValidationResult[validationOutput.Messages.Length];
            for (int i = 0; i < results.Length; i++)
            {

                IValidationResult validationResult = new ValidationResult
                {
                    Text = validationOutput.Messages[i].Message,
                    MessageType = ConversionValidationHelper.ConvertToDomainType(validationOutput.Messages[i].MessageType)
                };

                results[i] = validationResult;
            }

            return results;
        }
    }
}
