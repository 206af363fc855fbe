namespace Quarovan.MacroStability.Io.XmlOutput {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class UpliftVanCalculatedSlipPlaneType {
        private Point2DType leftCenterField;

        private Point2DType rightCenterField;

        private double tangentHeightField;

        private double safetyFactorField;

        public Point2DType LeftCenter {
            get { return this.leftCenterField; }
            set { this.leftCenterField = value; }
        }
        public Point2DType RightCenter {
            get { return this.rightCenterField; }
            set { this.rightCenterField = value; }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double TangentHeight {
            get { return this.tangentHeightField; }
            set { this.tangentHeightField = value; }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double SafetyFactor {
            get { return this.safetyFactorField; }
            set { this.safetyFactorField = value; }
        }
    }
}
