namespace Quarovan.MacroStability.Io.XmlInput
{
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
    public partial class WaterMeshType
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double UnitWeightWater { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UnitWeightWaterSpecified { get; set; }

        public WaternetLineType PhreaticLine { get; set; }

        public MeshPointType[] MeshPoints { get; set; }

        public MeshElementType[] MeshElements { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    public partial class MeshPointType
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Key { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double X { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Z { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double TotalPorePressure { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    public partial class MeshElementType
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Node1Index { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Node2Index { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Node3Index { get; set; }
    }
}
