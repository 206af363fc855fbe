namespace Quarovan.MacroStability.Io.XmlValidationOutput
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    public partial class ValidationOutputType
    {
        public MessagesTypeMessage[] Messages { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    public partial class MessagesTypeMessage
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public MessageType MessageType { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Message { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    public enum MessageType
    {
        Error,
        Warning,
        Info
    }
}
