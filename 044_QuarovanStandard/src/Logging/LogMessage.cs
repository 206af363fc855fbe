/*
 * A log entry with severity, message text, optional detail, subject, and the id of its source
 * process. Only MessageType and Message are written as XML attributes; Detail, Subject,
 * SubjectName and Process are XmlIgnore.
 */
namespace Quarovan.Standard.Logging
{
    using System.ComponentModel;
    using System.Xml.Serialization;
    using Attributes;

    [XmlNoKey]
    public class LogMessage
    {
        [Label("Severity")]
        [ReadOnly(true)]
        [PropertyOrder(1, 0)]
        [XmlAttribute]
        [Browsable(false)]
        public LogMessageType MessageType { get; set; } = LogMessageType.Info;

        [Label("Message")]
        [ReadOnly(true)]
        [PropertyOrder(1, 2)]
        [XmlAttribute]
        [Format("memo")]
        public string Message { get; set; } = "";

        [Label("Detail")]
        [ReadOnly(true)]
        [PropertyOrder(1, 4)]
        [XmlIgnore]
        [Format("memo")]
        [Browsable(false)]
        public string Detail { get; set; } = "";

        /// <summary>
        /// XmlSerializer needs a parameterless constructor; the defaults are Info and empty texts.
        /// </summary>
        public LogMessage()
        {
        }

        public LogMessage(LogMessageType messageType, object subject, string message)
        {
            MessageType = messageType;
            Subject = subject;
            Message = message;
        }

        public LogMessage(LogMessageType messageType, object subject, string message, string detail)
        {
            MessageType = messageType;
            Subject = subject;
            Message = message;
            Detail = detail;
        }

        /// <summary>
        /// Severity defaults to Info.
        /// </summary>
        public LogMessage(object subject, string message) : this(LogMessageType.Info, subject, message)
        {
        }

        /// <summary>
        /// An error message for the exception; its stack trace is the detail.
        /// </summary>
        public LogMessage(object subject, System.Exception exception)
            : this(LogMessageType.Error, subject, exception.Message, exception.ToString())
        {
        }

        /// <summary>
        /// Id of the process the message came from.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public int Process { get; set; }


        [Label("Subject")]
        [Browsable(false)]
        [ReadOnly(true)]
        [XmlIgnore]
        public object Subject { get; set; }

        /// <summary>
        /// Shows the subject as text, because Subject itself is not browsable. An absent subject
        /// shows as an empty string.
        /// </summary>
        [Label("Subject")]
        [ReadOnly(true)]
        [PropertyOrder(1, 3)]
        [XmlIgnore]
        public string SubjectName => Subject != null ? Subject.ToString() : "";

        /// <summary>
        /// The message text alone, without severity or detail.
        /// </summary>
        public override string ToString()
        {
            return Message;
        }
    }
}
