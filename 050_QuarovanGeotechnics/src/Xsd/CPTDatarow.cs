namespace Quarovan.Geotechnics.Xsd {
    using System;
    using System.ComponentModel;
    using Quarovan.Standard;
    using Quarovan.Standard.Attributes;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://quarovan.nl/2008/CPTDefinition")]
    [TrackChangesAttribute()]
    public class CPTDatarow : IVisibleEnabled {
        
        private double levelField;
        
        private double qcField;
        
        private double frictionField;
        
        private bool frictionFieldSpecified;
        
        private double waterPressureField;
        
        private bool waterPressureFieldSpecified;
        
        private double frictionNumberField;
        
        private bool frictionNumberFieldSpecified;
        
        public CPTDatarow() {
            this.levelField = 0;
        }
        
        [PropertyOrderAttribute(1,0)]
        [Quarovan.Standard.Units.UnitAttribute(Quarovan.Standard.Units.UnitType.Length)]
        [FormatAttribute("F3")]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Level {
            get {
                return this.levelField;
            }
            set {
                Quarovan.Standard.EventPublisher.DataEventPublisher.BeforeChange(this, "Level");
                this.levelField = value;
                Quarovan.Standard.EventPublisher.DataEventPublisher.AfterChange(this, "Level");
            }
        }
        
        [PropertyOrderAttribute(1,1)]
        [Quarovan.Standard.Units.UnitAttribute(Quarovan.Standard.Units.UnitType.LargePressure)]
        [FormatAttribute("F3")]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double qc {
            get {
                return this.qcField;
            }
            set {
                Quarovan.Standard.EventPublisher.DataEventPublisher.BeforeChange(this, "qc");
                this.qcField = value;
                Quarovan.Standard.EventPublisher.DataEventPublisher.AfterChange(this, "qc");
            }
        }
        
        [PropertyOrderAttribute(1,2)]
        [Quarovan.Standard.Units.UnitAttribute(Quarovan.Standard.Units.UnitType.LargePressure)]
        [FormatAttribute("F3")]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double friction {
            get {
                return this.frictionField;
            }
            set {
                Quarovan.Standard.EventPublisher.DataEventPublisher.BeforeChange(this, "friction");
                this.frictionField = value;
                this.frictionFieldSpecified = true;
                Quarovan.Standard.EventPublisher.DataEventPublisher.AfterChange(this, "friction");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [Browsable(false)]
        public bool frictionSpecified {
            get {
                return this.frictionFieldSpecified;
            }
            set {
                this.frictionFieldSpecified = value;
            }
        }
        
        [PropertyOrderAttribute(1, 3)]
        [Quarovan.Standard.Units.UnitAttribute(Quarovan.Standard.Units.UnitType.LargePressure)]
        [FormatAttribute("F3")]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double WaterPressure {
            get {
                return this.waterPressureField;
            }
            set {
                Quarovan.Standard.EventPublisher.DataEventPublisher.BeforeChange(this, "WaterPressure");
                this.waterPressureField = value;
                this.waterPressureFieldSpecified = true;
                Quarovan.Standard.EventPublisher.DataEventPublisher.AfterChange(this, "WaterPressure");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [Browsable(false)]
        public bool WaterPressureSpecified {
            get {
                return this.waterPressureFieldSpecified;
            }
            set {
                this.waterPressureFieldSpecified = value;
            }
        }
        
        [PropertyOrderAttribute(1, 4)]
        [Quarovan.Standard.Units.UnitAttribute(Quarovan.Standard.Units.UnitType.None)]
        [FormatAttribute("F3")]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double FrictionNumber {
            get {
                return this.frictionNumberField;
            }
            set {
                Quarovan.Standard.EventPublisher.DataEventPublisher.BeforeChange(this, "FrictionNumber");
                this.frictionNumberField = value;
                this.frictionNumberFieldSpecified = true;
                Quarovan.Standard.EventPublisher.DataEventPublisher.AfterChange(this, "FrictionNumber");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [Browsable(false)]
        public bool FrictionNumberSpecified {
            get {
                return this.frictionNumberFieldSpecified;
            }
            set {
                this.frictionNumberFieldSpecified = value;
            }
        }

        /// <inheritdoc />
        public bool IsEnabled(string property)
        {
            return false;
        }

        /// <inheritdoc />
        public bool IsVisible(string property)
        {
            switch (property)
            {
                case "friction":
                    return frictionFieldSpecified;
                case "WaterPressure":
                    return waterPressureFieldSpecified;
                case "FrictionNumber":
                    return frictionNumberFieldSpecified;
            }
            return true;
        }
    }
}
