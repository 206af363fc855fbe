/*
 * Turns the messages of a validation output into domain validation results, one per message in the
 * same order, with each type converted by ConversionValidationHelper.ConvertToDomainType.
 */
using Quarovan.Geo.Common.Standard;
using Quarovan.MacroStability.Io.XmlValidationOutput;

namespace Quarovan.MacroStability.Interface
{
    public static class FillDomainFromValidationOutput
    {
        public static IValidationResult[] CreateValidationResults(ValidationOutputType validationOutput)
        {
            // Messages is read without a null check, so a null array throws; an empty array gives
            // an empty result.
            var validationResults = new IValidationResult[validationOutput.Messages.Length];
            for (int i = 0; i < validationOutput.Messages.Length; i++)
            {
                validationResults[i] = new ValidationResult
                {
                    Text = validationOutput.Messages[i].Message,
                    MessageType = ConversionValidationHelper.ConvertToDomainType(validationOutput.Messages[i].MessageType),
                };
            }

            return validationResults;
        }
    }
}
