namespace Quarovan.DamEngine.Io.XmlInput
{
    

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class LocationAssesmentRegionalOptions
    {
        private int dikeSoilTypeField;

        private bool dikeSoilTypeFieldSpecified;

        private double boezemLevelLbpField;

        private double boezemLevelTpField;

        private double boezemLevelHbpField;

        private double detrimentFactorField;

        private double dredgingDepthField;

        private double regionalBankProtectionBottomLevelField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int DikeSoilType
        {
            get { return this.dikeSoilTypeField; }
            set { this.dikeSoilTypeField = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DikeSoilTypeSpecified
        {
            get { return this.dikeSoilTypeFieldSpecified; }
            set { this.dikeSoilTypeFieldSpecified = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double BoezemLevelLbp
        {
            get { return this.boezemLevelLbpField; }
            set { this.boezemLevelLbpField = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double BoezemLevelTp
        {
            get { return this.boezemLevelTpField; }
            set { this.boezemLevelTpField = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double BoezemLevelHbp
        {
            get { return this.boezemLevelHbpField; }
            set { this.boezemLevelHbpField = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double DetrimentFactor
        {
            get { return this.detrimentFactorField; }
            set { this.detrimentFactorField = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double DredgingDepth
        {
            get { return this.dredgingDepthField; }
            set { this.dredgingDepthField = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double RegionalBankProtectionBottomLevel
        {
            get { return this.regionalBankProtectionBottomLevelField; }
            set { this.regionalBankProtectionBottomLevelField = value; }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class LocationModelFactors
    {
        private double requiredSafetyFactorStabilityInnerSlopeField;

        private bool requiredSafetyFactorStabilityInnerSlopeFieldSpecified;

        private double requiredSafetyFactorStabilityOuterSlopeField;

        private bool requiredSafetyFactorStabilityOuterSlopeFieldSpecified;

        private double requiredSafetyFactorPipingField;

        private bool requiredSafetyFactorPipingFieldSpecified;

        private double upliftCriterionPipingField;

        private bool upliftCriterionPipingFieldSpecified;

        private double upliftCriterionStabilityField;

        private bool upliftCriterionStabilityFieldSpecified;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double RequiredSafetyFactorStabilityInnerSlope
        {
            get { return this.requiredSafetyFactorStabilityInnerSlopeField; }
            set { this.requiredSafetyFactorStabilityInnerSlopeField = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RequiredSafetyFactorStabilityInnerSlopeSpecified
        {
            get { return this.requiredSafetyFactorStabilityInnerSlopeFieldSpecified; }
            set { this.requiredSafetyFactorStabilityInnerSlopeFieldSpecified = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double RequiredSafetyFactorStabilityOuterSlope
        {
            get { return this.requiredSafetyFactorStabilityOuterSlopeField; }
            set { this.requiredSafetyFactorStabilityOuterSlopeField = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RequiredSafetyFactorStabilityOuterSlopeSpecified
        {
            get { return this.requiredSafetyFactorStabilityOuterSlopeFieldSpecified; }
            set { this.requiredSafetyFactorStabilityOuterSlopeFieldSpecified = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double RequiredSafetyFactorPiping
        {
            get { return this.requiredSafetyFactorPipingField; }
            set { this.requiredSafetyFactorPipingField = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RequiredSafetyFactorPipingSpecified
        {
            get { return this.requiredSafetyFactorPipingFieldSpecified; }
            set { this.requiredSafetyFactorPipingFieldSpecified = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double UpliftCriterionPiping
        {
            get { return this.upliftCriterionPipingField; }
            set { this.upliftCriterionPipingField = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UpliftCriterionPipingSpecified
        {
            get { return this.upliftCriterionPipingFieldSpecified; }
            set { this.upliftCriterionPipingFieldSpecified = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double UpliftCriterionStability
        {
            get { return this.upliftCriterionStabilityField; }
            set { this.upliftCriterionStabilityField = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UpliftCriterionStabilitySpecified
        {
            get { return this.upliftCriterionStabilityFieldSpecified; }
            set { this.upliftCriterionStabilityFieldSpecified = value; }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public enum LocationGeneralDamType
    {
        /// <remarks/>
        Primary,

        /// <remarks/>
        Regional,
    }
}
