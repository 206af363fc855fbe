namespace Quarovan.DamEngine.Io.XmlInput {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class Input {
        
        private Location[] locationsField;
        
        private SurfaceLine[] surfaceLinesField;
        
        private Soil[] soilsField;
        
        private Segment[] segmentsField;
        
        private SoilProfile1D[] soilProfiles1DField;
        
        private SoilProfile2D[] soilProfiles2DField;
        
        private StabilityParameters stabilityParametersField;
        
        private InputTrafficLoadDegreeOfConsolidation[] trafficLoadDegreeOfConsolidationsField;
        
        private TimeSerie[] operationalInputTimeSeriesField;
        
        private InputSensorData sensorDataField;
        
        private InputDamProjectType damProjectTypeField;
        
        private InputFailureMechanismSystemType failureMechanismSystemTypeField;
        
        private InputPipingModelType pipingModelTypeField;
        
        private bool pipingModelTypeFieldSpecified;
        
        private InputStabilityModelType stabilityModelTypeField;
        
        private bool stabilityModelTypeFieldSpecified;
        
        private InputAnalysisType analysisTypeField;
        
        private bool analysisTypeFieldSpecified;
        
        private string projectPathField;
        
        private string calculationMapField;
        
        private int maxCalculationCoresField;
        
        private bool maxCalculationCoresFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public Location[] Locations {
            get {
                return this.locationsField;
            }
            set {
                this.locationsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public SurfaceLine[] SurfaceLines {
            get {
                return this.surfaceLinesField;
            }
            set {
                this.surfaceLinesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public Soil[] Soils {
            get {
                return this.soilsField;
            }
            set {
                this.soilsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public Segment[] Segments {
            get {
                return this.segmentsField;
            }
            set {
                this.segmentsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public SoilProfile1D[] SoilProfiles1D {
            get {
                return this.soilProfiles1DField;
            }
            set {
                this.soilProfiles1DField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public SoilProfile2D[] SoilProfiles2D {
            get {
                return this.soilProfiles2DField;
            }
            set {
                this.soilProfiles2DField = value;
            }
        }
        
        /// <remarks/>
        public StabilityParameters StabilityParameters {
            get {
                return this.stabilityParametersField;
            }
            set {
                this.stabilityParametersField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute("TrafficLoadDegreeOfConsolidation", IsNullable=false)]
        public InputTrafficLoadDegreeOfConsolidation[] TrafficLoadDegreeOfConsolidations {
            get {
                return this.trafficLoadDegreeOfConsolidationsField;
            }
            set {
                this.trafficLoadDegreeOfConsolidationsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public TimeSerie[] OperationalInputTimeSeries {
            get {
                return this.operationalInputTimeSeriesField;
            }
            set {
                this.operationalInputTimeSeriesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public InputSensorData SensorData {
            get {
                return this.sensorDataField;
            }
            set {
                this.sensorDataField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public InputDamProjectType DamProjectType {
            get {
                return this.damProjectTypeField;
            }
            set {
                this.damProjectTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public InputFailureMechanismSystemType FailureMechanismSystemType {
            get {
                return this.failureMechanismSystemTypeField;
            }
            set {
                this.failureMechanismSystemTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public InputPipingModelType PipingModelType {
            get {
                return this.pipingModelTypeField;
            }
            set {
                this.pipingModelTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PipingModelTypeSpecified {
            get {
                return this.pipingModelTypeFieldSpecified;
            }
            set {
                this.pipingModelTypeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public InputStabilityModelType StabilityModelType {
            get {
                return this.stabilityModelTypeField;
            }
            set {
                this.stabilityModelTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StabilityModelTypeSpecified {
            get {
                return this.stabilityModelTypeFieldSpecified;
            }
            set {
                this.stabilityModelTypeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public InputAnalysisType AnalysisType {
            get {
                return this.analysisTypeField;
            }
            set {
                this.analysisTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AnalysisTypeSpecified {
            get {
                return this.analysisTypeFieldSpecified;
            }
            set {
                this.analysisTypeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ProjectPath {
            get {
                return this.projectPathField;
            }
            set {
                this.projectPathField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CalculationMap {
            get {
                return this.calculationMapField;
            }
            set {
                this.calculationMapField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int MaxCalculationCores {
            get {
                return this.maxCalculationCoresField;
            }
            set {
                this.maxCalculationCoresField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MaxCalculationCoresSpecified {
            get {
                return this.maxCalculationCoresFieldSpecified;
            }
            set {
                this.maxCalculationCoresFieldSpecified = value;
            }
        }
    }
}
