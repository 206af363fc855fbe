namespace Quarovan.DamEngine.Io.XmlOutput {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class SlidingCircleMinimumSafetyCurveType : MinimumSafetyCurveBaseType {
        
        private Point2DType centerField;
        
        private double radiusField;
        
        private double drivingMomentField;
        
        private double loadMomentField;
        
        private bool loadMomentFieldSpecified;
        
        private double earthquakeMomentField;
        
        private bool earthquakeMomentFieldSpecified;
        
        private double horizontalEarthquakeMomentField;
        
        private bool horizontalEarthquakeMomentFieldSpecified;
        
        private double verticalEarthquakeMomentField;
        
        private bool verticalEarthquakeMomentFieldSpecified;
        
        private double freeWaterEarthquakeMomentField;
        
        private bool freeWaterEarthquakeMomentFieldSpecified;
        
        private double resistingMomentField;
        
        private double nonIteratedResistingMomentField;
        
        private bool nonIteratedResistingMomentFieldSpecified;
        
        private double soilMomentField;
        
        private bool soilMomentFieldSpecified;
        
        private double waterMomentField;
        
        private bool waterMomentFieldSpecified;
        
        private double nailMomentField;
        
        private bool nailMomentFieldSpecified;
        
        private double geoTextileMomentField;
        
        private bool geoTextileMomentFieldSpecified;
        
        /// <remarks/>
        public Point2DType Center {
            get {
                return this.centerField;
            }
            set {
                this.centerField = value;
            }
        }
        
        /// <remarks/>
        public double Radius {
            get {
                return this.radiusField;
            }
            set {
                this.radiusField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double DrivingMoment {
            get {
                return this.drivingMomentField;
            }
            set {
                this.drivingMomentField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double LoadMoment {
            get {
                return this.loadMomentField;
            }
            set {
                this.loadMomentField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LoadMomentSpecified {
            get {
                return this.loadMomentFieldSpecified;
            }
            set {
                this.loadMomentFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double EarthquakeMoment {
            get {
                return this.earthquakeMomentField;
            }
            set {
                this.earthquakeMomentField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EarthquakeMomentSpecified {
            get {
                return this.earthquakeMomentFieldSpecified;
            }
            set {
                this.earthquakeMomentFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double HorizontalEarthquakeMoment {
            get {
                return this.horizontalEarthquakeMomentField;
            }
            set {
                this.horizontalEarthquakeMomentField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HorizontalEarthquakeMomentSpecified {
            get {
                return this.horizontalEarthquakeMomentFieldSpecified;
            }
            set {
                this.horizontalEarthquakeMomentFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double VerticalEarthquakeMoment {
            get {
                return this.verticalEarthquakeMomentField;
            }
            set {
                this.verticalEarthquakeMomentField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool VerticalEarthquakeMomentSpecified {
            get {
                return this.verticalEarthquakeMomentFieldSpecified;
            }
            set {
                this.verticalEarthquakeMomentFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double FreeWaterEarthquakeMoment {
            get {
                return this.freeWaterEarthquakeMomentField;
            }
            set {
                this.freeWaterEarthquakeMomentField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeWaterEarthquakeMomentSpecified {
            get {
                return this.freeWaterEarthquakeMomentFieldSpecified;
            }
            set {
                this.freeWaterEarthquakeMomentFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double ResistingMoment {
            get {
                return this.resistingMomentField;
            }
            set {
                this.resistingMomentField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double NonIteratedResistingMoment {
            get {
                return this.nonIteratedResistingMomentField;
            }
            set {
                this.nonIteratedResistingMomentField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NonIteratedResistingMomentSpecified {
            get {
                return this.nonIteratedResistingMomentFieldSpecified;
            }
            set {
                this.nonIteratedResistingMomentFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double SoilMoment {
            get {
                return this.soilMomentField;
            }
            set {
                this.soilMomentField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SoilMomentSpecified {
            get {
                return this.soilMomentFieldSpecified;
            }
            set {
                this.soilMomentFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double WaterMoment {
            get {
                return this.waterMomentField;
            }
            set {
                this.waterMomentField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WaterMomentSpecified {
            get {
                return this.waterMomentFieldSpecified;
            }
            set {
                this.waterMomentFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double NailMoment {
            get {
                return this.nailMomentField;
            }
            set {
                this.nailMomentField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NailMomentSpecified {
            get {
                return this.nailMomentFieldSpecified;
            }
            set {
                this.nailMomentFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double GeoTextileMoment {
            get {
                return this.geoTextileMomentField;
            }
            set {
                this.geoTextileMomentField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GeoTextileMomentSpecified {
            get {
                return this.geoTextileMomentFieldSpecified;
            }
            set {
                this.geoTextileMomentFieldSpecified = value;
            }
        }
    }
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class SurfaceLine {
        
        private SurfaceLinePoint[] pointsField;
        
        private string nameField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Point", IsNullable=false)]
        public SurfaceLinePoint[] Points {
            get {
                return this.pointsField;
            }
            set {
                this.pointsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
    }
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class SurfaceLinePoint {
        
        private double xField;
        
        private double zField;
        
        private int pointTypeField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double X {
            get {
                return this.xField;
            }
            set {
                this.xField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Z {
            get {
                return this.zField;
            }
            set {
                this.zField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int PointType {
            get {
                return this.pointTypeField;
            }
            set {
                this.pointTypeField = value;
            }
        }
    }
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class DesignResultPipingDesignResults {
        
        private UpliftSituation upliftSituationField;
        
        private SurfaceLine redesignedSurfaceLineField;
        
        private string resultMessageField;
        
        private double upliftFactorField;
        
        private bool upliftFactorFieldSpecified;
        
        private double heaveFactorField;
        
        private bool heaveFactorFieldSpecified;
        
        private double blighFactorField;
        
        private bool blighFactorFieldSpecified;
        
        private double blighHcriticalField;
        
        private bool blighHcriticalFieldSpecified;
        
        private double wti2017BackwardErosionFactorField;
        
        private bool wti2017BackwardErosionFactorFieldSpecified;
        
        private double wti2017BackwardErosionHcriticalField;
        
        private bool wti2017BackwardErosionHcriticalFieldSpecified;
        
        private double exitPointXField;
        
        private bool exitPointXFieldSpecified;
        
        private double wti2017UpliftFactorField;
        
        private bool wti2017UpliftFactorFieldSpecified;
        
        private double wti2017UpliftHcriticalField;
        
        private bool wti2017UpliftHcriticalFieldSpecified;
        
        private double wti2017DeltaPhiCuField;
        
        private bool wti2017DeltaPhiCuFieldSpecified;
        
        private double wti2017HeaveFactorField;
        
        private bool wti2017HeaveFactorFieldSpecified;
        
        private double wti2017HeaveHcriticalField;
        
        private bool wti2017HeaveHcriticalFieldSpecified;
        
        private double wti2017GradientField;
        
        private bool wti2017GradientFieldSpecified;
        
        private double wti2017FactorOverallField;
        
        private bool wti2017FactorOverallFieldSpecified;
        
        private double wti2017HcriticalOverallField;
        
        private bool wti2017HcriticalOverallFieldSpecified;
        
        private double wti2017EffectiveStressField;
        
        private bool wti2017EffectiveStressFieldSpecified;
        
        private double wti2017BackwardErosionDeltaPhiCField;
        
        private bool wti2017BackwardErosionDeltaPhiCFieldSpecified;
        
        private double wti2017CCreepField;
        
        private bool wti2017CCreepFieldSpecified;
        
        private double wti2017BackwardErosionDeltaPhiReducedField;
        
        private bool wti2017BackwardErosionDeltaPhiReducedFieldSpecified;
        
        /// <remarks/>
        public UpliftSituation UpliftSituation {
            get {
                return this.upliftSituationField;
            }
            set {
                this.upliftSituationField = value;
            }
        }
        
        /// <remarks/>
        public SurfaceLine RedesignedSurfaceLine {
            get {
                return this.redesignedSurfaceLineField;
            }
            set {
                this.redesignedSurfaceLineField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ResultMessage {
            get {
                return this.resultMessageField;
            }
            set {
                this.resultMessageField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double UpliftFactor {
            get {
                return this.upliftFactorField;
            }
            set {
                this.upliftFactorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UpliftFactorSpecified {
            get {
                return this.upliftFactorFieldSpecified;
            }
            set {
                this.upliftFactorFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double HeaveFactor {
            get {
                return this.heaveFactorField;
            }
            set {
                this.heaveFactorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HeaveFactorSpecified {
            get {
                return this.heaveFactorFieldSpecified;
            }
            set {
                this.heaveFactorFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double BlighFactor {
            get {
                return this.blighFactorField;
            }
            set {
                this.blighFactorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BlighFactorSpecified {
            get {
                return this.blighFactorFieldSpecified;
            }
            set {
                this.blighFactorFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double BlighHcritical {
            get {
                return this.blighHcriticalField;
            }
            set {
                this.blighHcriticalField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BlighHcriticalSpecified {
            get {
                return this.blighHcriticalFieldSpecified;
            }
            set {
                this.blighHcriticalFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Wti2017BackwardErosionFactor {
            get {
                return this.wti2017BackwardErosionFactorField;
            }
            set {
                this.wti2017BackwardErosionFactorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Wti2017BackwardErosionFactorSpecified {
            get {
                return this.wti2017BackwardErosionFactorFieldSpecified;
            }
            set {
                this.wti2017BackwardErosionFactorFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Wti2017BackwardErosionHcritical {
            get {
                return this.wti2017BackwardErosionHcriticalField;
            }
            set {
                this.wti2017BackwardErosionHcriticalField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Wti2017BackwardErosionHcriticalSpecified {
            get {
                return this.wti2017BackwardErosionHcriticalFieldSpecified;
            }
            set {
                this.wti2017BackwardErosionHcriticalFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double ExitPointX {
            get {
                return this.exitPointXField;
            }
            set {
                this.exitPointXField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ExitPointXSpecified {
            get {
                return this.exitPointXFieldSpecified;
            }
            set {
                this.exitPointXFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Wti2017UpliftFactor {
            get {
                return this.wti2017UpliftFactorField;
            }
            set {
                this.wti2017UpliftFactorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Wti2017UpliftFactorSpecified {
            get {
                return this.wti2017UpliftFactorFieldSpecified;
            }
            set {
                this.wti2017UpliftFactorFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Wti2017UpliftHcritical {
            get {
                return this.wti2017UpliftHcriticalField;
            }
            set {
                this.wti2017UpliftHcriticalField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Wti2017UpliftHcriticalSpecified {
            get {
                return this.wti2017UpliftHcriticalFieldSpecified;
            }
            set {
                this.wti2017UpliftHcriticalFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Wti2017DeltaPhiCu {
            get {
                return this.wti2017DeltaPhiCuField;
            }
            set {
                this.wti2017DeltaPhiCuField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Wti2017DeltaPhiCuSpecified {
            get {
                return this.wti2017DeltaPhiCuFieldSpecified;
            }
            set {
                this.wti2017DeltaPhiCuFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Wti2017HeaveFactor {
            get {
                return this.wti2017HeaveFactorField;
            }
            set {
                this.wti2017HeaveFactorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Wti2017HeaveFactorSpecified {
            get {
                return this.wti2017HeaveFactorFieldSpecified;
            }
            set {
                this.wti2017HeaveFactorFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Wti2017HeaveHcritical {
            get {
                return this.wti2017HeaveHcriticalField;
            }
            set {
                this.wti2017HeaveHcriticalField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Wti2017HeaveHcriticalSpecified {
            get {
                return this.wti2017HeaveHcriticalFieldSpecified;
            }
            set {
                this.wti2017HeaveHcriticalFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Wti2017Gradient {
            get {
                return this.wti2017GradientField;
            }
            set {
                this.wti2017GradientField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Wti2017GradientSpecified {
            get {
                return this.wti2017GradientFieldSpecified;
            }
            set {
                this.wti2017GradientFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Wti2017FactorOverall {
            get {
                return this.wti2017FactorOverallField;
            }
            set {
                this.wti2017FactorOverallField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Wti2017FactorOverallSpecified {
            get {
                return this.wti2017FactorOverallFieldSpecified;
            }
            set {
                this.wti2017FactorOverallFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Wti2017HcriticalOverall {
            get {
                return this.wti2017HcriticalOverallField;
            }
            set {
                this.wti2017HcriticalOverallField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Wti2017HcriticalOverallSpecified {
            get {
                return this.wti2017HcriticalOverallFieldSpecified;
            }
            set {
                this.wti2017HcriticalOverallFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Wti2017EffectiveStress {
            get {
                return this.wti2017EffectiveStressField;
            }
            set {
                this.wti2017EffectiveStressField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Wti2017EffectiveStressSpecified {
            get {
                return this.wti2017EffectiveStressFieldSpecified;
            }
            set {
                this.wti2017EffectiveStressFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Wti2017BackwardErosionDeltaPhiC {
            get {
                return this.wti2017BackwardErosionDeltaPhiCField;
            }
            set {
                this.wti2017BackwardErosionDeltaPhiCField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Wti2017BackwardErosionDeltaPhiCSpecified {
            get {
                return this.wti2017BackwardErosionDeltaPhiCFieldSpecified;
            }
            set {
                this.wti2017BackwardErosionDeltaPhiCFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Wti2017CCreep {
            get {
                return this.wti2017CCreepField;
            }
            set {
                this.wti2017CCreepField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Wti2017CCreepSpecified {
            get {
                return this.wti2017CCreepFieldSpecified;
            }
            set {
                this.wti2017CCreepFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Wti2017BackwardErosionDeltaPhiReduced {
            get {
                return this.wti2017BackwardErosionDeltaPhiReducedField;
            }
            set {
                this.wti2017BackwardErosionDeltaPhiReducedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Wti2017BackwardErosionDeltaPhiReducedSpecified {
            get {
                return this.wti2017BackwardErosionDeltaPhiReducedFieldSpecified;
            }
            set {
                this.wti2017BackwardErosionDeltaPhiReducedFieldSpecified = value;
            }
        }
    }
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class OutputResultsOperationalLocationsStaticData {
        
        private OutputResultsOperationalLocationsStaticDataOperationalLocationStaticData[] operationalLocationStaticDataField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("OperationalLocationStaticData")]
        public OutputResultsOperationalLocationsStaticDataOperationalLocationStaticData[] OperationalLocationStaticData {
            get {
                return this.operationalLocationStaticDataField;
            }
            set {
                this.operationalLocationStaticDataField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class OutputResultsOperationalLocationsStaticDataOperationalLocationStaticData {
        
        private TrafficLoadTypeTrafficLoad[] trafficLoadField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("TrafficLoad", IsNullable=false)]
        public TrafficLoadTypeTrafficLoad[] TrafficLoad {
            get {
                return this.trafficLoadField;
            }
            set {
                this.trafficLoadField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class TrafficLoadTypeTrafficLoad {
        
        private int keyField;
        
        private double magnitudeField;
        
        private double distributionAngleField;
        
        private string loadTypeField;
        
        private double xStartField;
        
        private double xEndField;
        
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
        public double Magnitude {
            get {
                return this.magnitudeField;
            }
            set {
                this.magnitudeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double DistributionAngle {
            get {
                return this.distributionAngleField;
            }
            set {
                this.distributionAngleField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string LoadType {
            get {
                return this.loadTypeField;
            }
            set {
                this.loadTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double XStart {
            get {
                return this.xStartField;
            }
            set {
                this.xStartField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double XEnd {
            get {
                return this.xEndField;
            }
            set {
                this.xEndField = value;
            }
        }
    }
}
