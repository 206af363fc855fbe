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
    public partial class SpencerSlipPlanesType {
        
        private Point2DType[] upperSlipPlaneField;
        
        private Point2DType[] lowerSlipPlaneField;

        /// <remarks/>
        [XmlArrayItemAttribute("Point", IsNullable=false)]
        public Point2DType[] UpperSlipPlane {
            get {
                return this.upperSlipPlaneField;
            }
            set {
                this.upperSlipPlaneField = value;
            }
        }

        /// <remarks/>
        [XmlArrayItemAttribute("Point", IsNullable=false)]
        public Point2DType[] LowerSlipPlane {
            get {
                return this.lowerSlipPlaneField;
            }
            set {
                this.lowerSlipPlaneField = value;
            }
        }
    }
}
