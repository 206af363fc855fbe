namespace Quarovan.MacroStability.Io.XmlOutput
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    public partial class StabilityOutputType
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public StabilityModelOption ModelOption { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Succeeded { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double SafetyFactor { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double ZValue { get; set; }

        public MinimumSafetyCurveBaseType MinimumSafetyCurve { get; set; }

        public BishopCalculatedSlipPlaneType[] BishopCalculatedSlipPlanes { get; set; }

        public UpliftVanCalculatedSlipPlaneType[] UpliftVanCalculatedSlipPlanes { get; set; }

        public SpencerCalculatedSlipPlaneType[] SpencerCalculatedSlipPlanes { get; set; }

        public MessagesTypeMessage[] Messages { get; set; }
    }
}
