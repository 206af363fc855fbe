namespace Quarovan.MacroStability.Io.XmlOutput {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class MessagesTypeMessage {
        private MessageType messageTypeField;

        private string messageField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public MessageType MessageType {
            get { return this.messageTypeField; }
            set { this.messageTypeField = value; }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Message {
            get { return this.messageField; }
            set { this.messageField = value; }
        }
    }
}
