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
    public class SpencerReliabilitySlipPlaneType
    {

        private SpencerReliabilitySlipPlaneTypeSlipPlane slipPlaneField;

        private double weightField;

        public SpencerReliabilitySlipPlaneTypeSlipPlane SlipPlane
        {
            get { return this.slipPlaneField; }
            set { this.slipPlaneField = value; }
        }

        [XmlAttributeAttribute()]
        public double Weight
        {
            get { return this.weightField; }
            set { this.weightField = value; }
        }
    }
}
