using System.Xml.Serialization;

namespace Quarovan.MacroStability.Reliability.Io.XmlInput {

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class CorrelationType {
        
        private int stochast1Field;
        
        private int stochast2Field;
        
        private double valueField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Stochast1 {
            get {
                return this.stochast1Field;
            }
            set {
                this.stochast1Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Stochast2 {
            get {
                return this.stochast2Field;
            }
            set {
                this.stochast2Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
}
