namespace Quarovan.Geotechnics
{
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://geotechnics.example/2008/BoringDefinition")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://geotechnics.example/2008/BoringDefinition", IsNullable=false)]
    [Quarovan.Standard.Attributes.TrackChanges()]
    public class BoringDefinition {
        
        private System.Collections.Generic.List<BoringDatarow> measuredDataField = new System.Collections.Generic.List<BoringDatarow>();

        private BoringAvailableEntities availableEntitiesField;

        private string nameField;

        private string projectLeaderField;

        private string identification1Field;

        private string identification2Field;

        private string dateField;

        private string drawDateField;

        private string annexNumberField;

        private double xworldField;

        private double yworldField;

        private double groundLevelField;

        private bool noRealLevelField;

        private double groundWaterLevelField;

        private bool groundWaterLevelFieldSpecified;

        private string boringTypeField;

        private BoringBoringMethod boringMethodField;

        private bool boringMethodFieldSpecified;

        private BoringMeasurementCodeType measurementCodeTypeField;

        private string fileDateField;

        private string levelTextField;

        private string xYCoordinateSystemField;

        private double preExcavationField;

        private bool preExcavationFieldSpecified;

        private double boringDiameterField;

        private bool boringDiameterFieldSpecified;

        private double topVoidField;

        private double bottomVoidField;

        private double medianVoidField;

        private double gammaSatVoidField;

        private double gammaUnsatVoidField;

        private string fixedHorizontalLevelField;

        private string companyIdField;

        public BoringDefinition()
        {
            this.measurementCodeTypeField = BoringMeasurementCodeType.mctNone;
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("Datarow", IsNullable=false)]
        [Quarovan.Standard.Validation.Validate()]
        public System.Collections.Generic.List<BoringDatarow> MeasuredData
        {
            get
            {
                return this.measuredDataField;
            }
            set
            {
                this.measuredDataField = value;
            }
        }

        public BoringAvailableEntities AvailableEntities
        {
            get
            {
                return this.availableEntitiesField;
            }
            set
            {
                this.availableEntitiesField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ProjectLeader
        {
            get
            {
                return this.projectLeaderField;
            }
            set
            {
                this.projectLeaderField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Identification1
        {
            get
            {
                return this.identification1Field;
            }
            set
            {
                this.identification1Field = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Identification2
        {
            get
            {
                return this.identification2Field;
            }
            set
            {
                this.identification2Field = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Date
        {
            get
            {
                return this.dateField;
            }
            set
            {
                this.dateField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DrawDate
        {
            get
            {
                return this.drawDateField;
            }
            set
            {
                this.drawDateField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string AnnexNumber
        {
            get
            {
                return this.annexNumberField;
            }
            set
            {
                this.annexNumberField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Xworld
        {
            get
            {
                return this.xworldField;
            }
            set
            {
                this.xworldField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Yworld
        {
            get
            {
                return this.yworldField;
            }
            set
            {
                this.yworldField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double GroundLevel
        {
            get
            {
                return this.groundLevelField;
            }
            set
            {
                this.groundLevelField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool NoRealLevel
        {
            get
            {
                return this.noRealLevelField;
            }
            set
            {
                this.noRealLevelField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double GroundWaterLevel
        {
            get
            {
                return this.groundWaterLevelField;
            }
            set
            {
                this.groundWaterLevelField = value;
                this.groundWaterLevelFieldSpecified = true;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GroundWaterLevelSpecified
        {
            get
            {
                return this.groundWaterLevelFieldSpecified;
            }
            set
            {
                this.groundWaterLevelFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string BoringType
        {
            get
            {
                return this.boringTypeField;
            }
            set
            {
                this.boringTypeField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public BoringBoringMethod BoringMethod
        {
            get
            {
                return this.boringMethodField;
            }
            set
            {
                this.boringMethodField = value;
                this.boringMethodFieldSpecified = true;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BoringMethodSpecified
        {
            get
            {
                return this.boringMethodFieldSpecified;
            }
            set
            {
                this.boringMethodFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(BoringMeasurementCodeType.mctNone)]
        public BoringMeasurementCodeType MeasurementCodeType
        {
            get
            {
                return this.measurementCodeTypeField;
            }
            set
            {
                this.measurementCodeTypeField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string FileDate
        {
            get
            {
                return this.fileDateField;
            }
            set
            {
                this.fileDateField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string LevelText
        {
            get
            {
                return this.levelTextField;
            }
            set
            {
                this.levelTextField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string XYCoordinateSystem
        {
            get
            {
                return this.xYCoordinateSystemField;
            }
            set
            {
                this.xYCoordinateSystemField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double PreExcavation
        {
            get
            {
                return this.preExcavationField;
            }
            set
            {
                this.preExcavationField = value;
                this.preExcavationFieldSpecified = true;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PreExcavationSpecified
        {
            get
            {
                return this.preExcavationFieldSpecified;
            }
            set
            {
                this.preExcavationFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double BoringDiameter
        {
            get
            {
                return this.boringDiameterField;
            }
            set
            {
                this.boringDiameterField = value;
                this.boringDiameterFieldSpecified = true;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BoringDiameterSpecified
        {
            get
            {
                return this.boringDiameterFieldSpecified;
            }
            set
            {
                this.boringDiameterFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double TopVoid
        {
            get
            {
                return this.topVoidField;
            }
            set
            {
                this.topVoidField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double BottomVoid
        {
            get
            {
                return this.bottomVoidField;
            }
            set
            {
                this.bottomVoidField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double MedianVoid
        {
            get
            {
                return this.medianVoidField;
            }
            set
            {
                this.medianVoidField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double GammaSatVoid
        {
            get
            {
                return this.gammaSatVoidField;
            }
            set
            {
                this.gammaSatVoidField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double GammaUnsatVoid
        {
            get
            {
                return this.gammaUnsatVoidField;
            }
            set
            {
                this.gammaUnsatVoidField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string FixedHorizontalLevel
        {
            get
            {
                return this.fixedHorizontalLevelField;
            }
            set
            {
                this.fixedHorizontalLevelField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CompanyId
        {
            get
            {
                return this.companyIdField;
            }
            set
            {
                this.companyIdField = value;
            }
        }
    }
}
