namespace Quarovan.MacroStability.Io.XmlOutput {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class BishopCalculatedSlipPlaneType {
        private Point2DType centerField;

        private double radiusField;

        private double safetyFactorField;

        public Point2DType Center {
            get { return this.centerField; }
            set { this.centerField = value; }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Radius {
            get { return this.radiusField; }
            set { this.radiusField = value; }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double SafetyFactor {
            get { return this.safetyFactorField; }
            set { this.safetyFactorField = value; }
        }
    }
}
