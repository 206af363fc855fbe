/*
 * Maps message severities both ways between the domain's ValidationResultType and the XML
 * validation output's MessageType. Each call builds a small lookup table and indexes it, so a
 * value missing from the table throws KeyNotFoundException.
 */
using System.Collections.Generic;

using Quarovan.Geo.Common.Standard;
using Quarovan.MacroStability.Io.XmlValidationOutput;

namespace Quarovan.MacroStability.Interface
{
    public static class ConversionValidationHelper
    {
        #region Message Type

        /// <summary>
        /// Debug is sent out as Info, so converting out and back turns Debug into Info.
        /// </summary>
        public static MessageType ConvertToValidationOutputType(ValidationResultType validationResultType)
        {
            var convertor = new Dictionary<ValidationResultType, MessageType>
            {
                {ValidationResultType.Info, MessageType.Info},
                {ValidationResultType.Debug, MessageType.Info},
                {ValidationResultType.Warning, MessageType.Warning},
                {ValidationResultType.Error, MessageType.Error}
            };
            return convertor[validationResultType];
        }

        /// <summary>
        /// Only Info, Warning and Error are in this table; any other MessageType makes the indexer
        /// throw.
        /// </summary>
        public static ValidationResultType ConvertToDomainType(MessageType messageType)
        {
            var convertor = new Dictionary<MessageType, ValidationResultType>
            {
                {MessageType.Info, ValidationResultType.Info},
                {MessageType.Warning, ValidationResultType.Warning},
                {MessageType.Error, ValidationResultType.Error}
            };
            return convertor[messageType];
        }

        #endregion
    }
}
