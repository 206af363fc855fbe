namespace Quarovan.MacroStability.Io.XmlOutput
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    public enum ShearStrengthModelType
    {
        MohrCoulomb,
        Shansep,
        SuTable,
        SigmaTauTable,
        // Names of the engine's older XML interface (005's OutputConversionHelper)
        Cpphi,
        Cpphic,
        Tauphi,
        Sutable
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    public enum StabilityModelOption
    {
        Bishop,
        Spencer,
        UpliftVan,
        Fellenius,
        // Names of the engine's older XML interface (005's OutputConversionHelper)
        Uplift_VanSimplified,
        UpliftVanModified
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
