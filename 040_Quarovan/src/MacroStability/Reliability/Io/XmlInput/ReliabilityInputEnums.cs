namespace Quarovan.MacroStability.Reliability.Io.XmlInput
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    public enum ProbabilisticRunType
    {
        Deterministic,
        Probabilistic,
        Design,
        ReliabilityWaterLevel
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    public enum ProbabilisticMethodType
    {
        FORM,
        MCIS
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    public enum DistributionType
    {
        Deterministic,
        Normal,
        LogNormal
    }
}
