/*
 * Keeps one process-wide static list of log messages, filtered by a lowest severity and capped by
 * MaxMessages, and reports changes through DataEventPublisher. Add drops messages below
 * LowestLogMessageType. Once the list is full, messages of exactly the lowest type are dropped
 * while higher ones are still added, and one warning is added the first time a message is dropped.
 * Instance is the sender for the Messages property events.
 */
namespace Quarovan.Standard.Logging
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Text;
    using Attributes;
    using EventPublisher;

    public class LogManager
    {
        public static LogManager Instance { get; } = new LogManager();

        public static LogMessageType LowestLogMessageType { get; set; } = LogMessageType.Debug;

        public static int MaxMessages { get; set; } = 10000;

        /// <summary>
        /// Set when the overflow warning has been added, so it is added only once per overflow.
        /// </summary>
        private static bool upgradeMessageSent;
        private static List<LogMessage> messages = new List<LogMessage>();

        [Impact(Impact.None)]
        [ReadOnly(true)]
        public static List<LogMessage> Messages
        {
            get => messages;
            set
            {
                if (messages != value)
                {
                    DataEventPublisher.BeforeChange(Instance, "Messages");
                    messages = value;
                    DataEventPublisher.AfterChange(Instance, "Messages");
                }
            }
        }

        public static string Text()
        {
            var textBuilder = new StringBuilder();
            foreach (var logMessage in Messages)
            {
                textBuilder.Append(logMessage.Message);
            }
            return textBuilder.ToString();
        }

        /// <summary>
        /// Messages above the lowest type are always kept. Messages of the lowest type are dropped
        /// once MaxMessages is reached, and a single warning is added the first time this happens.
        /// </summary>
        /// <summary>
        /// Id of the running process, stored with the messages of processes it starts.
        /// </summary>
        public static int GetCurrentProcess()
        {
            return System.Diagnostics.Process.GetCurrentProcess().Id;
        }

        public static void Add(LogMessage message)
        {
            // When the list is below the cap again, for example after Clear, the flag resets and a
            // later overflow adds the warning again.
            if (upgradeMessageSent && messages.Count < MaxMessages)
            {
                upgradeMessageSent = false;
            }
            if (message.MessageType >= LowestLogMessageType)
            {
                DataEventPublisher.BeforeChange(messages);
                lock (messages)
                {
                    // Example: with MaxMessages 10000 and lowest type Debug, the 10001st Debug
                    // message is dropped but an Info message is kept. The count can therefore grow
                    // past the cap.
                    if (messages.Count < MaxMessages || message.MessageType > LowestLogMessageType)
                    {
                        messages.Add(message);
                    }
                    else
                    {
                        if (upgradeMessageSent == false)
                        {
                            upgradeMessageSent = true;
                            messages.Add(new LogMessage(
                                LogMessageType.Warning,
                                null,
                                string.Format("Too many messages. Messages of type {0} will not be sent any more",
                                              LowestLogMessageType)));
                        }
                    }
                }
                // Raised even when the message was dropped.
                DataEventPublisher.DataListModified(messages, message);
            }
        }

        public static void Clear()
        {
            DataEventPublisher.BeforeChange(messages);
            messages.Clear();
            DataEventPublisher.DataListModified(messages);
        }
    }
}
