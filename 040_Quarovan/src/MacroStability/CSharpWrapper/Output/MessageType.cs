namespace Quarovan.MacroStability.CSharpWrapper.Output
{
    /// <summary>
    /// Kind of a message.
    /// </summary>
    public enum MessageType
    {
        Error,
        Warning,
        Info
    }
}
