/*
 * Turns domain validation results into the XML validation output type, one message per result,
 * keeping its text and converted message type.
 */
using System.Linq;
using Quarovan.Geo.Common.Standard;
using Quarovan.MacroStability.Io.XmlValidationOutput;

namespace Quarovan.MacroStability.Interface
{
    public static class FillValidationOutputFromDomain
    {
        public static ValidationOutputType CreateValidationOutput(IValidationResult[] validationResults)
        {
            
            var output = new ValidationOutputType();
            
            // Keeps input order; an empty array gives an empty Messages array.
            output.Messages = validationResults.Select(ve => new MessagesTypeMessage()
            {
                Message = ve.Text,
                MessageType = ConversionValidationHelper.ConvertToValidationOutputType(ve.MessageType)
            }).ToArray();

            

            return output;
        }
    }
}
