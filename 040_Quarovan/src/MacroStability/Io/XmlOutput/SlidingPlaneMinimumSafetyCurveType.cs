namespace Quarovan.MacroStability.Io.XmlOutput {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class SlidingPlaneMinimumSafetyCurveType : MinimumSafetyCurveBaseType {

        private Point2DType[] spencerSlipPlaneField;

        [System.Xml.Serialization.XmlArrayItemAttribute("SlipPlanePoint", IsNullable=false)]
        public Point2DType[] SpencerSlipPlane {
            get { return this.spencerSlipPlaneField; }
            set { this.spencerSlipPlaneField = value; }
        }
    }
}
