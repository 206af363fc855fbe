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
    public class Point2DType
    {

        private double xField;

        private double zField;

        [XmlAttributeAttribute()]
        public double X
        {
            get { return this.xField; }
            set { this.xField = value; }
        }

        [XmlAttributeAttribute()]
        public double Z
        {
            get { return this.zField; }
            set { this.zField = value; }
        }
    }
}
