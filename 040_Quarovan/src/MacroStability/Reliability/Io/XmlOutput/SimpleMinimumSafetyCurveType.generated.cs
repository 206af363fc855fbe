namespace Quarovan.MacroStability.Reliability.Io.XmlOutput {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SlidingPlaneMinimumSafetyCurveType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DualSlidingCircleMinimumSafetyCurveType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SlidingCircleMinimumSafetyCurveType))]
    public abstract partial class MinimumSafetyCurveBaseType {
        
        private SliceType[] slicesField;
        
        private double safetyFactorField;

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Slice", IsNullable=false)]
        public SliceType[] Slices {
            get {
                return this.slicesField;
            }
            set {
                this.slicesField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double SafetyFactor {
            get {
                return this.safetyFactorField;
            }
            set {
                this.safetyFactorField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class SlidingPlaneMinimumSafetyCurveType : MinimumSafetyCurveBaseType {
        
        private Point2DType[] spencerSlipPlaneField;

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("SlipPlanePoint", IsNullable=false)]
        public Point2DType[] SpencerSlipPlane {
            get {
                return this.spencerSlipPlaneField;
            }
            set {
                this.spencerSlipPlaneField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class DualSlidingCircleMinimumSafetyCurveType : MinimumSafetyCurveBaseType {
        
        private Point2DType activeCircleCenterField;
        
        private double activeCircleRadiusField;
        
        private Point2DType passiveCircleCenterField;
        
        private double passiveCircleRadiusField;
        
        private DualSlidingCircleMinimumSafetyCurveTypeNail[] nailsOutputField;
        
        private double nailMomentField;
        
        private bool nailMomentFieldSpecified;
        
        private double geoTextileMomentField;
        
        private bool geoTextileMomentFieldSpecified;
        
        private double resistingPassiveMomentField;
        
        private bool resistingPassiveMomentFieldSpecified;
        
        private double resistingActiveMomentField;
        
        private bool resistingActiveMomentFieldSpecified;
        
        private double drivingPassiveMomentField;
        
        private bool drivingPassiveMomentFieldSpecified;
        
        private double drivingActiveMomentField;
        
        private bool drivingActiveMomentFieldSpecified;
        
        private double iteratedPassiveForceField;
        
        private bool iteratedPassiveForceFieldSpecified;
        
        private double iteratedActiveForceField;
        
        private bool iteratedActiveForceFieldSpecified;
        
        private double iteratedHorizontalForceField;
        
        private bool iteratedHorizontalForceFieldSpecified;
        
        private double nonIteratedPassiveForceField;
        
        private bool nonIteratedPassiveForceFieldSpecified;
        
        private double nonIteratedActiveForceField;
        
        private bool nonIteratedActiveForceFieldSpecified;
        
        private double tangentLineField;
        
        private double nonIteratedHorizontalForceField;
        
        private bool nonIteratedHorizontalForceFieldSpecified;

        /// <remarks/>
        public Point2DType ActiveCircleCenter {
            get {
                return this.activeCircleCenterField;
            }
            set {
                this.activeCircleCenterField = value;
            }
        }

        /// <remarks/>
        public double ActiveCircleRadius {
            get {
                return this.activeCircleRadiusField;
            }
            set {
                this.activeCircleRadiusField = value;
            }
        }

        /// <remarks/>
        public Point2DType PassiveCircleCenter {
            get {
                return this.passiveCircleCenterField;
            }
            set {
                this.passiveCircleCenterField = value;
            }
        }

        /// <remarks/>
        public double PassiveCircleRadius {
            get {
                return this.passiveCircleRadiusField;
            }
            set {
                this.passiveCircleRadiusField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Nail", IsNullable=false)]
        public DualSlidingCircleMinimumSafetyCurveTypeNail[] NailsOutput {
            get {
                return this.nailsOutputField;
            }
            set {
                this.nailsOutputField = value;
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

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double ResistingPassiveMoment {
            get {
                return this.resistingPassiveMomentField;
            }
            set {
                this.resistingPassiveMomentField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ResistingPassiveMomentSpecified {
            get {
                return this.resistingPassiveMomentFieldSpecified;
            }
            set {
                this.resistingPassiveMomentFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double ResistingActiveMoment {
            get {
                return this.resistingActiveMomentField;
            }
            set {
                this.resistingActiveMomentField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ResistingActiveMomentSpecified {
            get {
                return this.resistingActiveMomentFieldSpecified;
            }
            set {
                this.resistingActiveMomentFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double DrivingPassiveMoment {
            get {
                return this.drivingPassiveMomentField;
            }
            set {
                this.drivingPassiveMomentField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DrivingPassiveMomentSpecified {
            get {
                return this.drivingPassiveMomentFieldSpecified;
            }
            set {
                this.drivingPassiveMomentFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double DrivingActiveMoment {
            get {
                return this.drivingActiveMomentField;
            }
            set {
                this.drivingActiveMomentField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DrivingActiveMomentSpecified {
            get {
                return this.drivingActiveMomentFieldSpecified;
            }
            set {
                this.drivingActiveMomentFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double IteratedPassiveForce {
            get {
                return this.iteratedPassiveForceField;
            }
            set {
                this.iteratedPassiveForceField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IteratedPassiveForceSpecified {
            get {
                return this.iteratedPassiveForceFieldSpecified;
            }
            set {
                this.iteratedPassiveForceFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double IteratedActiveForce {
            get {
                return this.iteratedActiveForceField;
            }
            set {
                this.iteratedActiveForceField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IteratedActiveForceSpecified {
            get {
                return this.iteratedActiveForceFieldSpecified;
            }
            set {
                this.iteratedActiveForceFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double IteratedHorizontalForce {
            get {
                return this.iteratedHorizontalForceField;
            }
            set {
                this.iteratedHorizontalForceField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IteratedHorizontalForceSpecified {
            get {
                return this.iteratedHorizontalForceFieldSpecified;
            }
            set {
                this.iteratedHorizontalForceFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double NonIteratedPassiveForce {
            get {
                return this.nonIteratedPassiveForceField;
            }
            set {
                this.nonIteratedPassiveForceField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NonIteratedPassiveForceSpecified {
            get {
                return this.nonIteratedPassiveForceFieldSpecified;
            }
            set {
                this.nonIteratedPassiveForceFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double NonIteratedActiveForce {
            get {
                return this.nonIteratedActiveForceField;
            }
            set {
                this.nonIteratedActiveForceField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NonIteratedActiveForceSpecified {
            get {
                return this.nonIteratedActiveForceFieldSpecified;
            }
            set {
                this.nonIteratedActiveForceFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double TangentLine {
            get {
                return this.tangentLineField;
            }
            set {
                this.tangentLineField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double NonIteratedHorizontalForce {
            get {
                return this.nonIteratedHorizontalForceField;
            }
            set {
                this.nonIteratedHorizontalForceField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NonIteratedHorizontalForceSpecified {
            get {
                return this.nonIteratedHorizontalForceFieldSpecified;
            }
            set {
                this.nonIteratedHorizontalForceFieldSpecified = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class DualSlidingCircleMinimumSafetyCurveTypeNail : NailOutputType {
    }
}
