namespace Quarovan.Geo.Common.Standard
{
    /// <summary>
    /// A message of a calculation, with its kind and the object it is about.
    /// </summary>
    public class LogMessage
    {
        public LogMessage()
        {
        }

        public LogMessage(LogMessageType messageType, object subject, string message)
        {
            MessageType = messageType;
            Subject = subject;
            Message = message;
        }

        public LogMessageType MessageType { get; set; }

        public object Subject { get; set; }

        public string Message { get; set; }

        public override string ToString()
        {
            return MessageType + ": " + Message;
        }
    }

    /// <summary>
    /// Kinds of log messages; the order matters: kinds up to <see cref="SearchAreaEntryError"/> are not written
    /// as output messages.
    /// </summary>
    public enum LogMessageType
    {
        Trace,
        Debug,
        SearchAreaEntryError,
        Info,
        Warning,
        Error,
        FatalError
    }
}
