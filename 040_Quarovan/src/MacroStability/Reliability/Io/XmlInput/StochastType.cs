using System.Xml.Serialization;

namespace Quarovan.MacroStability.Reliability.Io.XmlInput {

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class StochastType {
        
        private int keyField;
        
        private DistributionType distributionField;
        
        private double meanField;
        
        private double standardDeviationField;
        
        private bool standardDeviationFieldSpecified;
        
        private double shiftField;
        
        private double partialFactorField;
        
        private double percentileField;
        
        private int associatedObjectField;
        
        private string propertyNameField;
        
        private double variationCoefficientField;
        
        private bool variationCoefficientFieldSpecified;
        
        private bool isVariationCoefficientUsedField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Key {
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public DistributionType Distribution {
            get {
                return this.distributionField;
            }
            set {
                this.distributionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Mean {
            get {
                return this.meanField;
            }
            set {
                this.meanField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double StandardDeviation {
            get {
                return this.standardDeviationField;
            }
            set {
                this.standardDeviationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StandardDeviationSpecified {
            get {
                return this.standardDeviationFieldSpecified;
            }
            set {
                this.standardDeviationFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Shift {
            get {
                return this.shiftField;
            }
            set {
                this.shiftField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double PartialFactor {
            get {
                return this.partialFactorField;
            }
            set {
                this.partialFactorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Percentile {
            get {
                return this.percentileField;
            }
            set {
                this.percentileField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int AssociatedObject {
            get {
                return this.associatedObjectField;
            }
            set {
                this.associatedObjectField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string PropertyName {
            get {
                return this.propertyNameField;
            }
            set {
                this.propertyNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double VariationCoefficient {
            get {
                return this.variationCoefficientField;
            }
            set {
                this.variationCoefficientField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool VariationCoefficientSpecified {
            get {
                return this.variationCoefficientFieldSpecified;
            }
            set {
                this.variationCoefficientFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsVariationCoefficientUsed {
            get {
                return this.isVariationCoefficientUsedField;
            }
            set {
                this.isVariationCoefficientUsedField = value;
            }
        }
    }
}
