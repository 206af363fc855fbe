using System;
using System.Diagnostics;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Quarovan.MacroStability.Io.XmlInput
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlTypeAttribute(AnonymousType=true)]
    public partial class ForbiddenLinesTypeForbiddenLine {
        
        private Point2DType startPointField;
        
        private Point2DType endPointField;

        /// <remarks/>
        public Point2DType StartPoint {
            get {
                return this.startPointField;
            }
            set {
                this.startPointField = value;
            }
        }

        /// <remarks/>
        public Point2DType EndPoint {
            get {
                return this.endPointField;
            }
            set {
                this.endPointField = value;
            }
        }
    }
}
