namespace Quarovan.DamEngine.Data.Standard.Logging
{
    /// <summary>
    /// Kind of a message of the engine; ConversionHelper maps them to the output's three kinds.
    /// </summary>
    public enum LogMessageType
    {
        InformationMessage,
        WarningMessage,
        ErrorMessage,
        ExceptionMessage,
        Error = ErrorMessage
    }

    /// <summary>
    /// A message of the engine about a subject (location, scenario, ...), which may be null.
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
    }
}
