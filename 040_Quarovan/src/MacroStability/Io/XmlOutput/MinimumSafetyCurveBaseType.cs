namespace Quarovan.MacroStability.Io.XmlOutput
{
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SlidingPlaneMinimumSafetyCurveType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DualSlidingCircleMinimumSafetyCurveType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SlidingCircleMinimumSafetyCurveType))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    public abstract partial class MinimumSafetyCurveBaseType
    {
        [System.Xml.Serialization.XmlArrayItemAttribute("Slice", IsNullable = false)]
        public MinimumSafetyCurveBaseTypeSlice[] Slices { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double SafetyFactor { get; set; }
    }
}
