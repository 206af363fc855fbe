namespace Quarovan.MacroStability.Io.XmlOutput {
    using System.Xml.Serialization;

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

        public Point2DType ActiveCircleCenter {
            get { return this.activeCircleCenterField; }
            set { this.activeCircleCenterField = value; }
        }
        public double ActiveCircleRadius {
            get { return this.activeCircleRadiusField; }
            set { this.activeCircleRadiusField = value; }
        }
        public Point2DType PassiveCircleCenter {
            get { return this.passiveCircleCenterField; }
            set { this.passiveCircleCenterField = value; }
        }
        public double PassiveCircleRadius {
            get { return this.passiveCircleRadiusField; }
            set { this.passiveCircleRadiusField = value; }
        }
        [System.Xml.Serialization.XmlArrayItemAttribute("Nail", IsNullable=false)]
        public DualSlidingCircleMinimumSafetyCurveTypeNail[] NailsOutput {
            get { return this.nailsOutputField; }
            set { this.nailsOutputField = value; }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double NailMoment {
            get { return this.nailMomentField; }
            set { this.nailMomentField = value; }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NailMomentSpecified {
            get { return this.nailMomentFieldSpecified; }
            set { this.nailMomentFieldSpecified = value; }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double GeoTextileMoment {
            get { return this.geoTextileMomentField; }
            set { this.geoTextileMomentField = value; }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GeoTextileMomentSpecified {
            get { return this.geoTextileMomentFieldSpecified; }
            set { this.geoTextileMomentFieldSpecified = value; }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double ResistingPassiveMoment {
            get { return this.resistingPassiveMomentField; }
            set { this.resistingPassiveMomentField = value; }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ResistingPassiveMomentSpecified {
            get { return this.resistingPassiveMomentFieldSpecified; }
            set { this.resistingPassiveMomentFieldSpecified = value; }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double ResistingActiveMoment {
            get { return this.resistingActiveMomentField; }
            set { this.resistingActiveMomentField = value; }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ResistingActiveMomentSpecified {
            get { return this.resistingActiveMomentFieldSpecified; }
            set { this.resistingActiveMomentFieldSpecified = value; }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double DrivingPassiveMoment {
            get { return this.drivingPassiveMomentField; }
            set { this.drivingPassiveMomentField = value; }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DrivingPassiveMomentSpecified {
            get { return this.drivingPassiveMomentFieldSpecified; }
            set { this.drivingPassiveMomentFieldSpecified = value; }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double DrivingActiveMoment {
            get { return this.drivingActiveMomentField; }
            set { this.drivingActiveMomentField = value; }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DrivingActiveMomentSpecified {
            get { return this.drivingActiveMomentFieldSpecified; }
            set { this.drivingActiveMomentFieldSpecified = value; }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double IteratedPassiveForce {
            get { return this.iteratedPassiveForceField; }
            set { this.iteratedPassiveForceField = value; }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IteratedPassiveForceSpecified {
            get { return this.iteratedPassiveForceFieldSpecified; }
            set { this.iteratedPassiveForceFieldSpecified = value; }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double IteratedActiveForce {
            get { return this.iteratedActiveForceField; }
            set { this.iteratedActiveForceField = value; }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IteratedActiveForceSpecified {
            get { return this.iteratedActiveForceFieldSpecified; }
            set { this.iteratedActiveForceFieldSpecified = value; }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double IteratedHorizontalForce {
            get { return this.iteratedHorizontalForceField; }
            set { this.iteratedHorizontalForceField = value; }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IteratedHorizontalForceSpecified {
            get { return this.iteratedHorizontalForceFieldSpecified; }
            set { this.iteratedHorizontalForceFieldSpecified = value; }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double NonIteratedPassiveForce {
            get { return this.nonIteratedPassiveForceField; }
            set { this.nonIteratedPassiveForceField = value; }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NonIteratedPassiveForceSpecified {
            get { return this.nonIteratedPassiveForceFieldSpecified; }
            set { this.nonIteratedPassiveForceFieldSpecified = value; }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double NonIteratedActiveForce {
            get { return this.nonIteratedActiveForceField; }
            set { this.nonIteratedActiveForceField = value; }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NonIteratedActiveForceSpecified {
            get { return this.nonIteratedActiveForceFieldSpecified; }
            set { this.nonIteratedActiveForceFieldSpecified = value; }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double TangentLine {
            get { return this.tangentLineField; }
            set { this.tangentLineField = value; }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double NonIteratedHorizontalForce {
            get { return this.nonIteratedHorizontalForceField; }
            set { this.nonIteratedHorizontalForceField = value; }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NonIteratedHorizontalForceSpecified {
            get { return this.nonIteratedHorizontalForceFieldSpecified; }
            set { this.nonIteratedHorizontalForceFieldSpecified = value; }
        }
    }
}
