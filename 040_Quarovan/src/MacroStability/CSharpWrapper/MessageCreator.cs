/*
 * Turns a message from any of three XML schemas, the calculation output, the validation output and
 * the waternet creator output, into the single wrapper Message type. The three overloads differ
 * only in their source type; each copies the text into Content and maps the severity through the
 * matching MessageTypeCreator overload.
 */
using MessagesTypeMessage = Quarovan.MacroStability.Io.XmlOutput.MessagesTypeMessage;
using MessageValidationTypeMessage = Quarovan.MacroStability.Io.XmlValidationOutput.MessagesTypeMessage;
using MessageWaternetTypeMessage = Quarovan.MacroStability.Io.XmlWaternetCreatorOutput.MessagesTypeMessage;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class MessageCreator
    {
        public static Output.Message Create(MessagesTypeMessage message)
        {
            // A null message gives null rather than an empty Message.
            if (message == null)
            {
                return null;
            }
            else
            {
                return new Output.Message
                {
                    Content = message.Message,
                    MessageType = MessageTypeCreator.Create(message.MessageType)
                };
            }
        }

        /// <summary>
        /// Same conversion for validation messages; the aliases above keep the three same-named
        /// MessagesTypeMessage classes apart.
        /// </summary>
        public static Output.Message Create(MessageValidationTypeMessage message)
        {
            if (message == null)
            {
                return null;
            }
            else
            {
                return new Output.Message
                {
                    Content = message.Message,
                    MessageType = MessageTypeCreator.Create(message.MessageType)
                };
            }
        }

        /// <summary>
        /// Same conversion for waternet creator messages.
        /// </summary>
        public static Output.Message Create(MessageWaternetTypeMessage message)
        {
            if (message == null)
            {
                return null;
            }
            else
            {
                return new Output.Message
                {
                    Content = message.Message,
                    MessageType = MessageTypeCreator.Create(message.MessageType)
                };
            }
        }
    }
}
