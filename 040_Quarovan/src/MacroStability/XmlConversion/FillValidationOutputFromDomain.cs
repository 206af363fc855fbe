/*
 * Converts domain validation results into an XML validation output object: one message per result,
 * in the same order, with each message type mapped through ConversionValidationHelper.
 */
using Quarovan.Geo.Common.Standard;
using Quarovan.MacroStability.Io;
using Quarovan.MacroStability.Io.XmlValidationOutput;

namespace Quarovan.MacroStability.XmlConversion
{
	public static class FillValidationOutputFromDomain
	{
		public static ValidationOutputType CreateValidationOutput(IValidationResult[] validationResults)
		{
			// The message array has the input's length, so an empty input gives an empty array.
			var validationOutputType = new ValidationOutputType
			{
				Messages = new MessagesTypeMessage[validationResults.Length]
			};

			for (int i = 0; i < validationResults.Length; i++)
			{
				validationOutputType.Messages[i] = new MessagesTypeMessage
				{
					Message = validationResults[i].Text,
					MessageType = ConversionValidationHelper.ConvertToValidationOutputType(validationResults[i].MessageType)
				};
			}
			return validationOutputType;
		}
	}
}
