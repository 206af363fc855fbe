using System.Xml.Serialization;

namespace Quarovan.MacroStability.Reliability.Io.XmlInput {

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ProbabilisticSettingsFormType {
        
        private int maxIterationsField;
        
        private int relaxationLoopsField;
        
        private double epsilonBetaField;
        
        private double relaxationFactorField;
        
        private double stepSizeField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int MaxIterations {
            get {
                return this.maxIterationsField;
            }
            set {
                this.maxIterationsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int RelaxationLoops {
            get {
                return this.relaxationLoopsField;
            }
            set {
                this.relaxationLoopsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double EpsilonBeta {
            get {
                return this.epsilonBetaField;
            }
            set {
                this.epsilonBetaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double RelaxationFactor {
            get {
                return this.relaxationFactorField;
            }
            set {
                this.relaxationFactorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double StepSize {
            get {
                return this.stepSizeField;
            }
            set {
                this.stepSizeField = value;
            }
        }
    }
}
