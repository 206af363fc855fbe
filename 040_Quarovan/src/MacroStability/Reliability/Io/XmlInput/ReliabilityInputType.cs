using System.Xml.Serialization;

namespace Quarovan.MacroStability.Reliability.Io.XmlInput {

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute("ReliabilityInput", Namespace="", IsNullable=false)]
    public partial class ReliabilityInputType {
        
        private VersionInfoType versionInfoField;
        
        private StochastType[] stochastsField;
        
        private CorrelationType[] correlationsField;
        
        private ProbabilisticSettingsFormType probabilisticSettingsFormField;
        
        private ProbabilisticSettingsMcisType probabilisticSettingsMcisField;
        
        private int keyField;
        
        private ProbabilisticRunType probabilisticRunField;
        
        private ProbabilisticMethodType probabilisticMethodField;
        
        private double modelFactorField;
        
        private double waterLevelDecimationHeightField;
        
        private double waterLevelMeanHeightField;
        
        private int maxNumberOfCoresField;
        
        private bool maxNumberOfCoresFieldSpecified;

        /// <remarks/>
        public VersionInfoType VersionInfo {
            get {
                return this.versionInfoField;
            }
            set {
                this.versionInfoField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Stochast", IsNullable=false)]
        public StochastType[] Stochasts {
            get {
                return this.stochastsField;
            }
            set {
                this.stochastsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Correlation", IsNullable=false)]
        public CorrelationType[] Correlations {
            get {
                return this.correlationsField;
            }
            set {
                this.correlationsField = value;
            }
        }
        
        /// <remarks/>
        public ProbabilisticSettingsFormType ProbabilisticSettingsForm {
            get {
                return this.probabilisticSettingsFormField;
            }
            set {
                this.probabilisticSettingsFormField = value;
            }
        }
        
        /// <remarks/>
        public ProbabilisticSettingsMcisType ProbabilisticSettingsMcis {
            get {
                return this.probabilisticSettingsMcisField;
            }
            set {
                this.probabilisticSettingsMcisField = value;
            }
        }
        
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
        public ProbabilisticRunType ProbabilisticRun {
            get {
                return this.probabilisticRunField;
            }
            set {
                this.probabilisticRunField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ProbabilisticMethodType ProbabilisticMethod {
            get {
                return this.probabilisticMethodField;
            }
            set {
                this.probabilisticMethodField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double ModelFactor {
            get {
                return this.modelFactorField;
            }
            set {
                this.modelFactorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double WaterLevelDecimationHeight {
            get {
                return this.waterLevelDecimationHeightField;
            }
            set {
                this.waterLevelDecimationHeightField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double WaterLevelMeanHeight {
            get {
                return this.waterLevelMeanHeightField;
            }
            set {
                this.waterLevelMeanHeightField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int MaxNumberOfCores {
            get {
                return this.maxNumberOfCoresField;
            }
            set {
                this.maxNumberOfCoresField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MaxNumberOfCoresSpecified {
            get {
                return this.maxNumberOfCoresFieldSpecified;
            }
            set {
                this.maxNumberOfCoresFieldSpecified = value;
            }
        }
    }
}
