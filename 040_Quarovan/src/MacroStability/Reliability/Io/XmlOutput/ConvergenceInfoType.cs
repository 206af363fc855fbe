namespace Quarovan.MacroStability.Reliability.Io.XmlOutput {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ConvergenceInfoType {
        
        private bool isConvergedField;
        
        private double relativeConvergence1Field;
        
        private double relativeConvergence2Field;

        private int countField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsConverged {
            get {
                return this.isConvergedField;
            }
            set {
                this.isConvergedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double RelativeConvergence1 {
            get {
                return this.relativeConvergence1Field;
            }
            set {
                this.relativeConvergence1Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double RelativeConvergence2 {
            get {
                return this.relativeConvergence2Field;
            }
            set {
                this.relativeConvergence2Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Count {
            get {
                return this.countField;
            }
            set {
                this.countField = value;
            }
        }
    }
}
