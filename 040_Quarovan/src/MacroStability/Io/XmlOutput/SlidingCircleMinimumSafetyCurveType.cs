namespace Quarovan.MacroStability.Io.XmlOutput {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class SlidingCircleMinimumSafetyCurveType : MinimumSafetyCurveBaseType {

        private Point2DType centerField;

        private double radiusField;

        private SlidingCircleMinimumSafetyCurveTypeNail[] nailsOutputField;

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

        public Point2DType Center {
            get { return this.centerField; }
            set { this.centerField = value; }
        }
        public double Radius {
            get { return this.radiusField; }
            set { this.radiusField = value; }
        }
        [System.Xml.Serialization.XmlArrayItemAttribute("Nail", IsNullable=false)]
        public SlidingCircleMinimumSafetyCurveTypeNail[] NailsOutput {
            get { return this.nailsOutputField; }
            set { this.nailsOutputField = value; }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double DrivingMoment {
            get { return this.drivingMomentField; }
            set { this.drivingMomentField = value; }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double LoadMoment {
            get { return this.loadMomentField; }
            set { this.loadMomentField = value; }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LoadMomentSpecified {
            get { return this.loadMomentFieldSpecified; }
            set { this.loadMomentFieldSpecified = value; }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double EarthquakeMoment {
            get { return this.earthquakeMomentField; }
            set { this.earthquakeMomentField = value; }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EarthquakeMomentSpecified {
            get { return this.earthquakeMomentFieldSpecified; }
            set { this.earthquakeMomentFieldSpecified = value; }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double HorizontalEarthquakeMoment {
            get { return this.horizontalEarthquakeMomentField; }
            set { this.horizontalEarthquakeMomentField = value; }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HorizontalEarthquakeMomentSpecified {
            get { return this.horizontalEarthquakeMomentFieldSpecified; }
            set { this.horizontalEarthquakeMomentFieldSpecified = value; }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double VerticalEarthquakeMoment {
            get { return this.verticalEarthquakeMomentField; }
            set { this.verticalEarthquakeMomentField = value; }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool VerticalEarthquakeMomentSpecified {
            get { return this.verticalEarthquakeMomentFieldSpecified; }
            set { this.verticalEarthquakeMomentFieldSpecified = value; }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double FreeWaterEarthquakeMoment {
            get { return this.freeWaterEarthquakeMomentField; }
            set { this.freeWaterEarthquakeMomentField = value; }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeWaterEarthquakeMomentSpecified {
            get { return this.freeWaterEarthquakeMomentFieldSpecified; }
            set { this.freeWaterEarthquakeMomentFieldSpecified = value; }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double ResistingMoment {
            get { return this.resistingMomentField; }
            set { this.resistingMomentField = value; }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double NonIteratedResistingMoment {
            get { return this.nonIteratedResistingMomentField; }
            set { this.nonIteratedResistingMomentField = value; }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NonIteratedResistingMomentSpecified {
            get { return this.nonIteratedResistingMomentFieldSpecified; }
            set { this.nonIteratedResistingMomentFieldSpecified = value; }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double SoilMoment {
            get { return this.soilMomentField; }
            set { this.soilMomentField = value; }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SoilMomentSpecified {
            get { return this.soilMomentFieldSpecified; }
            set { this.soilMomentFieldSpecified = value; }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double WaterMoment {
            get { return this.waterMomentField; }
            set { this.waterMomentField = value; }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WaterMomentSpecified {
            get { return this.waterMomentFieldSpecified; }
            set { this.waterMomentFieldSpecified = value; }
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
    }
}
