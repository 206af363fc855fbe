using System.IO;
using System.Text;

namespace Quarovan.Standard.Logging
{
    /// <summary>
    /// Text writer that uses the <see cref="LogManager"/> to add log messages.
    /// </summary>
    public class LogManagerWriter : TextWriter
    {
        private LogMessageType logMessageType = LogMessageType.Info;

        /// <summary>
        /// Initializes a new instance of the <see cref="LogManagerWriter"/> class.
        /// </summary>
        public LogManagerWriter() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="LogManagerWriter"/> class.
        /// </summary>
        /// <param name="logMessageType">All messages should be added with this log message type.</param>
        public LogManagerWriter(LogMessageType logMessageType)
        {
            this.logMessageType = logMessageType;
        }

        public override void Write(char value)
        {
            LogMessage(value.ToString());
        }

        public override void Write(string value)
        {
            LogMessage(value);
        }

        public override void WriteLine(string value)
        {
            LogMessage(value);
        }

        public override void WriteLine(string format, params object[] arg)
        {
            LogMessage(string.Format(format, arg));
        }

        public override void WriteLine(string format, object arg0)
        {
            LogMessage(string.Format(format, arg0));
        }

        public override void WriteLine(string format, object arg0, object arg1)
        {
            LogMessage(string.Format(format, arg0, arg1));
        }

        public override void WriteLine(string format, object arg0, object arg1, object arg2)
        {
            LogMessage(string.Format(format, arg0, arg1, arg2));
        }

        public override Encoding Encoding
        {
            // Reports ASCII although messages go to LogManager as strings and are never encoded by
            // this writer.
            get { return System.Text.Encoding.ASCII; }
        }

        /// <summary>
        /// Each Write call becomes its own log message, so writing character by character produces
        /// one message per character.
        /// </summary>
        private void LogMessage(string message)
        {
            LogManager.Add(new LogMessage(logMessageType, null, message));
        }
    }
}
