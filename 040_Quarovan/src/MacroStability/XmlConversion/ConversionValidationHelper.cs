/*
 * Maps validation severities in both directions between the domain result type and the XML
 * validation-output message type. Each method builds a fresh lookup table on every call and
 * indexes it directly, so an enum value missing from the table throws KeyNotFoundException instead
 * of falling back to a default.
 */
using System.Collections.Generic;
using Quarovan.Geo.Common.Standard;
using Quarovan.MacroStability.Io.XmlValidationOutput;

namespace Quarovan.MacroStability.XmlConversion
{
    public static class ConversionValidationHelper
    {
        /// <summary>
        /// Debug has no XML counterpart and is folded into Info, so a Debug result round-tripped
        /// through ConvertToDomainType comes back as Info.
        /// </summary>
        public static MessageType ConvertToValidationOutputType(ValidationResultType validationResultType)
        {
            MessageType messageType;
            Dictionary<ValidationResultType, MessageType> mapValidationResultTypeToMessageType = new Dictionary<ValidationResultType, MessageType>
            {
                {ValidationResultType.Info, MessageType.Info},
                {ValidationResultType.Debug, MessageType.Info},
                {ValidationResultType.Warning, MessageType.Warning},
                {ValidationResultType.Error, MessageType.Error}
            };
            messageType = mapValidationResultTypeToMessageType[validationResultType];

            return messageType;
        }

        /// <summary>
        /// The XML side has no Debug value, so only Info, Warning and Error can come back from this
        /// conversion.
        /// </summary>
        public static ValidationResultType ConvertToDomainType(MessageType messageType)
        {
            ValidationResultType validationResultType;
            Dictionary<MessageType, ValidationResultType> mapMessageTypeToValidationResultType = new Dictionary<MessageType, ValidationResultType>
            {
                {MessageType.Info, ValidationResultType.Info},
                {MessageType.Warning, ValidationResultType.Warning},
                {MessageType.Error, ValidationResultType.Error}
            };
            validationResultType = mapMessageTypeToValidationResultType[messageType];

            return validationResultType;
        }
    }
}
