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
    [XmlTypeAttribute(AnonymousType = true)]
    public class SpencerReliabilitySlipPlaneTypeSlipPlane
    {

        private Point2DType[] pointsField;

        [XmlElementAttribute("Points")]
        public Point2DType[] Points
        {
            get { return this.pointsField; }
            set { this.pointsField = value; }
        }
    }
}
