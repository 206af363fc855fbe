namespace Quarovan.MacroStability.Reliability.Io.XmlOutput {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class AlphaType {
        
        private double alphaCorrelatedField;
        
        private bool alphaCorrelatedFieldSpecified;
        
        private double alphaUncorrelatedField;
        
        private bool alphaUncorrelatedFieldSpecified;
        
        private double physicalValueField;
        
        private bool physicalValueFieldSpecified;
        
        private int stochastField;
        
        private bool stochastFieldSpecified;
        
        private string valueField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double AlphaCorrelated {
            get {
                return this.alphaCorrelatedField;
            }
            set {
                this.alphaCorrelatedField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AlphaCorrelatedSpecified {
            get {
                return this.alphaCorrelatedFieldSpecified;
            }
            set {
                this.alphaCorrelatedFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double AlphaUncorrelated {
            get {
                return this.alphaUncorrelatedField;
            }
            set {
                this.alphaUncorrelatedField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AlphaUncorrelatedSpecified {
            get {
                return this.alphaUncorrelatedFieldSpecified;
            }
            set {
                this.alphaUncorrelatedFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double PhysicalValue {
            get {
                return this.physicalValueField;
            }
            set {
                this.physicalValueField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PhysicalValueSpecified {
            get {
                return this.physicalValueFieldSpecified;
            }
            set {
                this.physicalValueFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Stochast {
            get {
                return this.stochastField;
            }
            set {
                this.stochastField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StochastSpecified {
            get {
                return this.stochastFieldSpecified;
            }
            set {
                this.stochastFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
}
