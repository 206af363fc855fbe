using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Quarovan.MacroStability.Reliability.Io.XmlOutput
{
    [GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    public class UpliftVanReliabilitySlipPlaneType
    {

        private Point2DType leftCenterField;

        private Point2DType rightCenterField;

        private double tangentHeightField;

        private double weightField;

        public Point2DType LeftCenter
        {
            get { return this.leftCenterField; }
            set { this.leftCenterField = value; }
        }

        public Point2DType RightCenter
        {
            get { return this.rightCenterField; }
            set { this.rightCenterField = value; }
        }

        [XmlAttributeAttribute()]
        public double TangentHeight
        {
            get { return this.tangentHeightField; }
            set { this.tangentHeightField = value; }
        }

        [XmlAttributeAttribute()]
        public double Weight
        {
            get { return this.weightField; }
            set { this.weightField = value; }
        }
    }
}
