namespace Quarovan.MacroStability.Io.XmlWaternetCreatorOutput
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    public partial class WaternetCreatorOutputType
    {
        public WaternetType Waternet { get; set; }

        public MessagesTypeMessage[] Messages { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    public partial class WaternetType
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double UnitWeightWater { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UnitWeightWaterSpecified { get; set; }

        public HeadLineType PhreaticLine { get; set; }

        public HeadLineType[] HeadLines { get; set; }

        public WaternetTypeWaternetLine[] WaternetLines { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    public partial class WaternetLineType
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name { get; set; }

        public Point2DType[] Points { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    public partial class HeadLineType
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Key { get; set; }

        public WaternetLineType WaternetLine { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    public partial class WaternetTypeWaternetLine : WaternetLineType
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int AssociatedHeadLine { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AssociatedHeadLineSpecified { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    public partial class Point2DType
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double X { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Z { get; set; }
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
