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
    public class BishopReliabilitySlipPlaneType
    {

        private Point2DType centerField;

        private double radiusField;

        private double weightField;

        public Point2DType Center
        {
            get { return this.centerField; }
            set { this.centerField = value; }
        }

        [XmlAttributeAttribute()]
        public double Radius
        {
            get { return this.radiusField; }
            set { this.radiusField = value; }
        }

        [XmlAttributeAttribute()]
        public double Weight
        {
            get { return this.weightField; }
            set { this.weightField = value; }
        }
    }
}
