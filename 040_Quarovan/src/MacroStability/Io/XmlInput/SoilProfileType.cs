namespace Quarovan.MacroStability.Io.XmlInput
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    public partial class SoilProfileType
    {
        public GeometryType Geometry { get; set; }

        public SoilSurfaceType[] SoilSurfaces { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    public partial class GeometryType
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Left { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Right { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Bottom { get; set; }

        public PointType[] Points { get; set; }

        public CurveType[] Curves { get; set; }

        public LoopType[] Loops { get; set; }

        public GeometrySurfaceType[] GeometrySurfaces { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    public partial class PointType
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Key { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double X { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Z { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    public partial class CurveType
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Key { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int HeadPoint { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int EndPoint { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    public partial class LoopType
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Key { get; set; }

        public LoopTypeCurve[] Curves { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    public partial class LoopTypeCurve
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Curve { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    public partial class GeometrySurfaceType
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Key { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int OuterLoop { get; set; }

        public GeometrySurfaceTypeInnerLoop[] InnerLoops { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    public partial class GeometrySurfaceTypeInnerLoop
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Loop { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    public partial class SoilSurfaceType
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Key { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Soil { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int GeometrySurface { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsAquifer { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public WaterPressureInterpolationModelType WaterPressureInterpolationModel { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WaterPressureInterpolationModelSpecified { get; set; }
    }
}
