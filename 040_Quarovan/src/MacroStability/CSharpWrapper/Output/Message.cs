namespace Quarovan.MacroStability.CSharpWrapper.Output
{
    /// <summary>
    /// Type that can be returned in case Macro-Stability has errors/warnings/infos. 
    /// </summary>
    public class Message
    {
        /// <summary>
        /// The type of message: Warning, Error or Info.
        /// </summary>
        public MessageType MessageType { get; set; }
        
        /// <summary>
        /// The actual content of the message.
        /// </summary>
        public string Content { get; set; }
    }
}
