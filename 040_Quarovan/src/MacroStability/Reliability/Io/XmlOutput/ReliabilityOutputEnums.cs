namespace Quarovan.MacroStability.Reliability.Io.XmlOutput
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    public enum ShearStrengthModelType
    {
        MohrCoulomb,
        Shansep,
        SuTable,
        SigmaTauTable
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
