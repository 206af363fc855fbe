namespace Quarovan.Geotechnics
{
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using Quarovan.Standard.Attributes;
    using Quarovan.Standard.Validation;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://geotechnics.example/2008/BoringDefinition")]
    [TrackChangesAttribute()]
    public class BoringDatarow : Quarovan.Standard.IVisibleEnabled, Quarovan.Standard.IDomain
    {

        private double topLevelField;

        private double bottomLevelField;

        private string soilNameField;

        private string gEFMaterialNameField;

        private string gEFMaterialCodeField;

        private double gammaSatField;

        private bool gammaSatFieldSpecified;

        private double gammaUnsatField;

        private bool gammaUnsatFieldSpecified;

        private double sandMedianField;

        private bool sandMedianFieldSpecified;

        private int soilColorAsIntField;

     
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [PropertyOrder(1, 0)]
        [Validate()]
        [Quarovan.Standard.Attributes.Format("F3")]
        [Quarovan.Standard.Units.Unit(Quarovan.Standard.Units.UnitType.Length)]
        public double TopLevel
        {
            get
            {
                return this.topLevelField;
            }
            set
            {
                Quarovan.Standard.EventPublisher.DataEventPublisher.BeforeChange(this, new object[] {
                            "TopLevel"});
                this.topLevelField = value;
                Quarovan.Standard.EventPublisher.DataEventPublisher.AfterChange(this, new object[] {
                            "TopLevel"});
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [PropertyOrder(1, 1)]
        [Validate()]
        [Quarovan.Standard.Attributes.Format("F3")]
        [Quarovan.Standard.Units.Unit(Quarovan.Standard.Units.UnitType.Length)]
        public double BottomLevel
        {
            get
            {
                return this.bottomLevelField;
            }
            set
            {
                Quarovan.Standard.EventPublisher.DataEventPublisher.BeforeChange(this, new object[] {
                            "BottomLevel"});
                this.bottomLevelField = value;
                Quarovan.Standard.EventPublisher.DataEventPublisher.AfterChange(this, new object[] {
                            "BottomLevel"});
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [PropertyOrder(1, 2)]
        public string SoilName
        {
            get
            {
                return this.soilNameField;
            }
            set
            {
                Quarovan.Standard.EventPublisher.DataEventPublisher.BeforeChange(this, new object[] {
                            "SoilName"});
                this.soilNameField = value;
                Quarovan.Standard.EventPublisher.DataEventPublisher.AfterChange(this, new object[] {
                            "SoilName"});
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [PropertyOrder(1, 7)]
        [Quarovan.Standard.Attributes.Format("F3")]
        [Quarovan.Standard.Units.Unit(Quarovan.Standard.Units.UnitType.None)]
        public double SandMedian
        {
            get
            {
                return this.sandMedianField;
            }
            set
            {
                Quarovan.Standard.EventPublisher.DataEventPublisher.BeforeChange(this, new object[] {
                            "SandMedian"});
                this.sandMedianField = value;
                this.sandMedianFieldSpecified = true;
                Quarovan.Standard.EventPublisher.DataEventPublisher.AfterChange(this, new object[] {
                            "SandMedian"});
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [Browsable(false)]
        public bool SandMedianSpecified
        {
            get
            {
                return this.sandMedianFieldSpecified;
            }
            set
            {
                this.sandMedianFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [PropertyOrder(1, 5)]
        [Quarovan.Standard.Units.Unit(Quarovan.Standard.Units.UnitType.Weight)]
        [Quarovan.Standard.Attributes.Format("F3")]
        public double GammaSat
        {
            get
            {
                return this.gammaSatField;
            }
            set
            {
                Quarovan.Standard.EventPublisher.DataEventPublisher.BeforeChange(this, new object[] {
                            "GammaSat"});
                this.gammaSatField = value;
                this.gammaSatFieldSpecified = true;
                Quarovan.Standard.EventPublisher.DataEventPublisher.AfterChange(this, new object[] {
                            "GammaSat"});
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [Browsable(false)]
        public bool GammaSatSpecified
        {
            get
            {
                return this.gammaSatFieldSpecified;
            }
            set
            {
                this.gammaSatFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [PropertyOrder(1, 6)]
        [Quarovan.Standard.Units.Unit(Quarovan.Standard.Units.UnitType.Weight)]
        [Quarovan.Standard.Attributes.Format("F3")]
        public double GammaUnsat
        {
            get
            {
                return this.gammaUnsatField;
            }
            set
            {
                Quarovan.Standard.EventPublisher.DataEventPublisher.BeforeChange(this, new object[] {
                            "GammaUnsat"});
                this.gammaUnsatField = value;
                this.gammaUnsatFieldSpecified = true;
                Quarovan.Standard.EventPublisher.DataEventPublisher.AfterChange(this, new object[] {
                            "GammaUnsat"});
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [Browsable(false)]
        public bool GammaUnsatSpecified
        {
            get
            {
                return this.gammaUnsatFieldSpecified;
            }
            set
            {
                this.gammaUnsatFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [PropertyOrder(1, 4)]
        public string GEFMaterialCode
        {
            get
            {
                return this.gEFMaterialCodeField;
            }
            set
            {
                Quarovan.Standard.EventPublisher.DataEventPublisher.BeforeChange(this, new object[] {
                            "GEFMaterialCode"});
                this.gEFMaterialCodeField = value;
                Quarovan.Standard.EventPublisher.DataEventPublisher.AfterChange(this, new object[] {
                            "GEFMaterialCode"});
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [PropertyOrder(1, 3)]
        public string GEFMaterialName
        {
            get
            {
                return this.gEFMaterialNameField;
            }
            set
            {
                Quarovan.Standard.EventPublisher.DataEventPublisher.BeforeChange(this, new object[] {
                            "GEFMaterialName"});
                this.gEFMaterialNameField = value;
                Quarovan.Standard.EventPublisher.DataEventPublisher.AfterChange(this, new object[] {
                            "GEFMaterialName"});
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [Browsable(false)]
        public System.Drawing.Color SoilColor
        {
            get
            {
                return System.Drawing.Color.FromArgb(this.soilColorAsIntField);
            }
            set
            {
                Quarovan.Standard.EventPublisher.DataEventPublisher.BeforeChange(this, new object[]
                {
                    "SoilColor"
                });
                this.soilColorAsIntField = value.ToArgb();
                Quarovan.Standard.EventPublisher.DataEventPublisher.AfterChange(this, new object[]
                {
                    "SoilColor"
                });
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [Browsable(false)]
        public int SoilColorAsInt
        {
            get
            {
                return this.soilColorAsIntField;
            }
            set
            {
                Quarovan.Standard.EventPublisher.DataEventPublisher.BeforeChange(this, new object[] {
                            "SoilColorAsInt"});
                this.soilColorAsIntField = value;
                Quarovan.Standard.EventPublisher.DataEventPublisher.AfterChange(this, new object[] {
                            "SoilColorAsInt"});
            }
        }

        /// <summary>
        /// Validates the levels.
        /// </summary>
        [Quarovan.Standard.Validation.Validate()]
        public ValidationResult[] ValidateLevels()
        {
            if (BottomLevel >= TopLevel)
            {
                string message = string.Format(Quarovan.Standard.Language.LocalizationManager.GetTranslatedText(this, "BoringLayerBottomNotLowerThanTop"), TopLevel, BottomLevel);
                var validationResult = new ValidationResult(ValidationResultType.Error,
                    message,
                    this);
                return new ValidationResult[]
                {
                    validationResult
                };
            }

            return new ValidationResult[0];
        }

        #region Constructors

        public BoringDatarow() { }
        #region Domain constrained properties

        public System.Collections.ICollection GetDomain(string property)
        {
            if (property == "SoilName")
            {
                return GetPossibleSoilNames();
            }
            return null;
        }
        #endregion
        #region IVisibleEnabled members

        public bool IsEnabled(string property)
        {
            return true;
        }

        public bool IsVisible(string property)
        {
            switch (property)
            {
                case "SandMedian":
                    return this.SandMedianSpecified;
                case "GammaUnsat":
                    return this.GammaUnsatSpecified;
                case "GammaSat":
                    return this.GammaSatSpecified;
                default:
                    return true;
            }
        }
        #endregion
        #region Possible soil names
        private System.Collections.Generic.List<string> GetPossibleSoilNames()
        {
            return new System.Collections.Generic.List<string>()
            {
                "Test1",
                "Test2"
            };
        }
        #endregion
        #endregion
    }
}
