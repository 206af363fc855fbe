namespace Quarovan.MacroStability.Io.XmlInput
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    public partial class EarthquakeType
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Key { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double HorizontalFactor { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double VerticalFactor { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double FreeWaterFactor { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    public partial class FixedSoilStressType
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Soil { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double POP { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    public partial class GeotextileType
    {
        public Point2DType BeginPoint { get; set; }

        public Point2DType EndPoint { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double EffectiveTensileStrength { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double LengthOfReductionZone { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    public partial class LineLoadType
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double XCentre { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double YCentre { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Force { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double DirectionAngle { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double DistributionAngle { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    public partial class TreeOnSlopeType
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double X { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Z { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double WindForce { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double WidthOfRootZone { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double AngleOfDistribution { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    public partial class UniformLoadType
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Key { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double XStart { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double XEnd { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Pressure { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double DistributionAngle { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    public partial class NailType
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Key { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double X { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Z { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Direction { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Length { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double DiameterNail { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double DiameterGrout { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double HorizontalSpacing { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double CriticalAngle { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double MaxPullForce { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double PlasticMoment { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double BendingStiffness { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool UseFacing { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool UseLateralStress { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool UseShearStress { get; set; }

        public ShearStressCurveType ShearStressCurve { get; set; }

        public ShearStressCurveType LateralStressCurve { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    public partial class ShearStressCurveType
    {
        public ShearStressType[] ShearStresses { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    public partial class ShearStressType
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Distance { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double AverageStress { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    public partial class YieldStressField
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public StressValueType InterpolationType { get; set; }

        public YieldStressLineType[] YieldStressLines { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    public partial class YieldStressLineType
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public YieldStressLinePriority Priority { get; set; }

        public Point2DType[] LinePoints { get; set; }

        public YieldStressPointType[] StressPoints { get; set; }
    }
}
