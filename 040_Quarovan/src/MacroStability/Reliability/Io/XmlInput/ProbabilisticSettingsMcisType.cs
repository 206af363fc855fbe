using System.Xml.Serialization;

namespace Quarovan.MacroStability.Reliability.Io.XmlInput {

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ProbabilisticSettingsMcisType {
        
        private int seedPrngField;
        
        private int minimumSamplesField;
        
        private int maximumSamplesField;
        
        private int minimumVarianceLoopsField;
        
        private int maximumVarianceLoopsField;
        
        private double variationCoefficientFailureField;
        
        private double varianceFactorField;
        
        private double maximumBetaField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int SeedPrng {
            get {
                return this.seedPrngField;
            }
            set {
                this.seedPrngField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int MinimumSamples {
            get {
                return this.minimumSamplesField;
            }
            set {
                this.minimumSamplesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int MaximumSamples {
            get {
                return this.maximumSamplesField;
            }
            set {
                this.maximumSamplesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int MinimumVarianceLoops {
            get {
                return this.minimumVarianceLoopsField;
            }
            set {
                this.minimumVarianceLoopsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int MaximumVarianceLoops {
            get {
                return this.maximumVarianceLoopsField;
            }
            set {
                this.maximumVarianceLoopsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double VariationCoefficientFailure {
            get {
                return this.variationCoefficientFailureField;
            }
            set {
                this.variationCoefficientFailureField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double VarianceFactor {
            get {
                return this.varianceFactorField;
            }
            set {
                this.varianceFactorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double MaximumBeta {
            get {
                return this.maximumBetaField;
            }
            set {
                this.maximumBetaField = value;
            }
        }
    }
}
