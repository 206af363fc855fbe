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
    public partial class MultiplicationFactorsCPhiForUpliftTypeMultiplicationFactorCPhiForUplift {
        
        private double upliftFactorField;
        
        private double multiplicationFactorField;

        /// <remarks/>
        [XmlAttribute()]
        public double UpliftFactor {
            get {
                return this.upliftFactorField;
            }
            set {
                this.upliftFactorField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        public double MultiplicationFactor {
            get {
                return this.multiplicationFactorField;
            }
            set {
                this.multiplicationFactorField = value;
            }
        }
    }
}
