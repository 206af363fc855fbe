/*
 * Converts severity levels between the domain validation results and the XML validation messages,
 * in both directions, using a lookup table built on each call. Ok becomes Information, so
 * converting back can never yield Ok.
 */
using System.Collections.Generic;
using Quarovan.Geo.Common.Standard;
using Quarovan.MacroStability.Io.XmlValidationOutput;

namespace Quarovan.MacroStability.Interface
{
    public static class ConversionValidationHelper
    {
        public static MessageType ConvertToValidationOutputType(ValidationResultType validationResultType)
        {
            var validationResultTypeDictionary = new Dictionary<ValidationResultType, MessageType>()
            {
                {ValidationResultType.Information, MessageType.Information},
                {ValidationResultType.Ok, MessageType.Information},
                {ValidationResultType.Warning, MessageType.Warning},
                {ValidationResultType.Error, MessageType.Error},
            };

            // A value with no entry in the table makes the dictionary indexer throw
            // KeyNotFoundException.
            return validationResultTypeDictionary[validationResultType];
        }
        
        public static ValidationResultType ConvertToDomainType(MessageType messageType)
        {
            var messageTypeDictionary = new Dictionary<MessageType, ValidationResultType>()
            {
                {MessageType.Information, ValidationResultType.Information},
                {MessageType.Warning, ValidationResultType.Warning},
                {MessageType.Error, ValidationResultType.Error},
            };

            // Only three message kinds are mapped back. Any other value throws
            // KeyNotFoundException.
            return messageTypeDictionary[messageType];
        }        
    }
}
