/*
 * Maps the message severity enums of the three XML schemas, output, validation and waternet
 * creator, onto the wrapper's single Output.MessageType. Each overload accepts only Error, Info
 * and Warning and throws InvalidEnumArgumentException for any other value, so a severity added to
 * one schema fails here until it is mapped.
 */
using System.ComponentModel;
using MessageType = Quarovan.MacroStability.Io.XmlOutput.MessageType;
using MessageValidationType = Quarovan.MacroStability.Io.XmlValidationOutput.MessageType;
using MessageWaternetType = Quarovan.MacroStability.Io.XmlWaternetCreatorOutput.MessageType;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class MessageTypeCreator
    {
        public static Output.MessageType Create(MessageType messageType)
        {
            switch (messageType)
            {
                // Names match one to one, so the mapping doesn't depend on the enums' underlying
                // numbers.
                case MessageType.Error:
                    return Output.MessageType.Error;
                case MessageType.Info:
                    return Output.MessageType.Info;
                case MessageType.Warning:
                    return Output.MessageType.Warning;
                // An undefined value, such as (MessageType)7, throws with 7 as the reported
                // number.
                default:
                    throw new InvalidEnumArgumentException(nameof(messageType), (int) messageType, typeof(MessageType));
            }
        }

        /// <summary>
        /// Validation severities map by name to the same three wrapper values.
        /// </summary>
        public static Output.MessageType Create(MessageValidationType messageType)
        {
            switch (messageType)
            {
                case MessageValidationType.Error:
                    return Output.MessageType.Error;
                case MessageValidationType.Info:
                    return Output.MessageType.Info;
                case MessageValidationType.Warning:
                    return Output.MessageType.Warning;
                default:
                    throw new InvalidEnumArgumentException(nameof(messageType), (int)messageType, typeof(MessageType));
            }
        }

        /// <summary>
        /// Waternet creator severities map the same way.
        /// </summary>
        public static Output.MessageType Create(MessageWaternetType messageType)
        {
            switch (messageType)
            {
                case MessageWaternetType.Error:
                    return Output.MessageType.Error;
                case MessageWaternetType.Info:
                    return Output.MessageType.Info;
                case MessageWaternetType.Warning:
                    return Output.MessageType.Warning;
                default:
                    throw new InvalidEnumArgumentException(nameof(messageType), (int)messageType, typeof(MessageWaternetType));
            }
        }
    }
}
