namespace Quarovan.Geotechnics.Xsd {
    using System;
    using Quarovan.Standard.Attributes;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://quarovan.nl/2008/CPTDefinition")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://quarovan.nl/2008/CPTDefinition", IsNullable=false)]
    [TrackChangesAttribute()]
    public class CPTDefinition {
        
        private CPTAvailibleEntities availibleEntitiesField;
        
        private string nameField;

        private string projectnameField;
        
        private CPTTimeOrderType timeOrderTypeField;
        
        private bool isElectronicTypeField;
        
        private bool isQceEquivalentWantedField;

        private CPTXYCoordinateSystem xYCoordinateSystemField;

        private double xWorldField;
        
        private bool xWorldFieldSpecified;
        
        private double yWorldField;
        
        private bool yWorldFieldSpecified;
        
        private double xWorldAccuracyField;
        
        private bool xWorldAccuracyFieldSpecified;
        
        private double yWorldAccuracyField;
        
        private bool yWorldAccuracyFieldSpecified;
        
        private double groundLevelField;
        
        private bool groundLevelFieldSpecified;
        
        private double groundlevelAccuracyField;
        
        private bool groundlevelAccuracyFieldSpecified;
        
        private bool isGroundLevelMeasuredField;
        
        private bool isGroundLevelMeasuredFieldSpecified;
        
        private double xLocalField;
        
        private bool xLocalFieldSpecified;
        
        private double yLocalField;
        
        private bool yLocalFieldSpecified;
        
        private double preExcavationField;
        
        private bool preExcavationFieldSpecified;
        
        private double waterLevelField;
        
        private bool waterLevelFieldSpecified;
        
        private CPTInterpretationModel interpretationModelField;
        
        private double levelVoidField;
        
        private double qcVoidField;
        
        private double frictionVoidField;
        
        private double waterPressureVoidField;

        private double frictionNumberVoidField;
        
        private CPTLevelType levelTypeField;
        
        private bool levelTypeFieldSpecified;
        
        private string ownLevelTextField;
        
        private string fixedHorizontalLevelTextField;
        
        private bool isInterpretationModelStressDependentField;
        
        private bool isInterpretationModelStressDependentFieldSpecified;
        
        private Quarovan.Standard.Data.DelegatedList<CPTDatarow> measuredData = new Quarovan.Standard.Data.DelegatedList<CPTDatarow>();
        
        public CPTDefinition() {
            this.timeOrderTypeField = CPTTimeOrderType.CEI;
            this.isElectronicTypeField = true;
            this.isQceEquivalentWantedField = false;
            this.xYCoordinateSystemField = CPTXYCoordinateSystem.RD;
            this.interpretationModelField = CPTInterpretationModel.CUR;
            this.levelVoidField = 9.87E+08;
            this.qcVoidField = 9.87E+08;
            this.frictionVoidField = 9.87E+08;
            this.waterPressureVoidField = 9.87E+08;
            this.frictionNumberVoidField = 9.87E+08;
            measuredData.AddMethod = AddMethod;
        }
        
        public const double CptEpsilon = 1.0e-17;

        [System.Xml.Serialization.XmlArrayItemAttribute("Datarow", IsNullable=false)]
        public Quarovan.Standard.Data.DelegatedList<CPTDatarow> MeasuredData {
            get {
                return this.measuredData;
            }
            set {
                this.measuredData = value;
            }
        }
        
        public CPTAvailibleEntities AvailibleEntities {
            get {
                return this.availibleEntitiesField;
            }
            set {
                this.availibleEntitiesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Projectname {
            get {
                return this.projectnameField;
            }
            set {
                this.projectnameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(CPTTimeOrderType.CEI)]
        public CPTTimeOrderType TimeOrderType {
            get {
                return this.timeOrderTypeField;
            }
            set {
                this.timeOrderTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool IsElectronicType {
            get {
                return this.isElectronicTypeField;
            }
            set {
                this.isElectronicTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool IsQceEquivalentWanted {
            get {
                return this.isQceEquivalentWantedField;
            }
            set {
                this.isQceEquivalentWantedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(CPTXYCoordinateSystem.RD)]
        public CPTXYCoordinateSystem XYCoordinateSystem {
            get {
                return this.xYCoordinateSystemField;
            }
            set {
                this.xYCoordinateSystemField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double XWorld {
            get {
                return this.xWorldField;
            }
            set {
                this.xWorldField = value;
                this.xWorldFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool XWorldSpecified {
            get {
                return this.xWorldFieldSpecified;
            }
            set {
                this.xWorldFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double YWorld {
            get {
                return this.yWorldField;
            }
            set {
                this.yWorldField = value;
                this.yWorldFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool YWorldSpecified {
            get {
                return this.yWorldFieldSpecified;
            }
            set {
                this.yWorldFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double XWorldAccuracy {
            get {
                return this.xWorldAccuracyField;
            }
            set {
                this.xWorldAccuracyField = value;
                this.xWorldAccuracyFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool XWorldAccuracySpecified {
            get {
                return this.xWorldAccuracyFieldSpecified;
            }
            set {
                this.xWorldAccuracyFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double YWorldAccuracy {
            get {
                return this.yWorldAccuracyField;
            }
            set {
                this.yWorldAccuracyField = value;
                this.yWorldAccuracyFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool YWorldAccuracySpecified {
            get {
                return this.yWorldAccuracyFieldSpecified;
            }
            set {
                this.yWorldAccuracyFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double GroundLevel {
            get {
                return this.groundLevelField;
            }
            set {
                this.groundLevelField = value;
                this.groundLevelFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GroundLevelSpecified {
            get {
                return this.groundLevelFieldSpecified;
            }
            set {
                this.groundLevelFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double GroundlevelAccuracy {
            get {
                return this.groundlevelAccuracyField;
            }
            set {
                this.groundlevelAccuracyField = value;
                this.groundlevelAccuracyFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GroundlevelAccuracySpecified {
            get {
                return this.groundlevelAccuracyFieldSpecified;
            }
            set {
                this.groundlevelAccuracyFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsGroundLevelMeasured {
            get {
                return this.isGroundLevelMeasuredField;
            }
            set {
                this.isGroundLevelMeasuredField = value;
                this.isGroundLevelMeasuredFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsGroundLevelMeasuredSpecified {
            get {
                return this.isGroundLevelMeasuredFieldSpecified;
            }
            set {
                this.isGroundLevelMeasuredFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double XLocal {
            get {
                return this.xLocalField;
            }
            set {
                this.xLocalField = value;
                this.xLocalFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool XLocalSpecified {
            get {
                return this.xLocalFieldSpecified;
            }
            set {
                this.xLocalFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double YLocal {
            get {
                return this.yLocalField;
            }
            set {
                this.yLocalField = value;
                this.yLocalFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool YLocalSpecified {
            get {
                return this.yLocalFieldSpecified;
            }
            set {
                this.yLocalFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double PreExcavation {
            get {
                return this.preExcavationField;
            }
            set {
                this.preExcavationField = value;
                this.preExcavationFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PreExcavationSpecified {
            get {
                return this.preExcavationFieldSpecified;
            }
            set {
                this.preExcavationFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double WaterLevel {
            get {
                return this.waterLevelField;
            }
            set {
                this.waterLevelField = value;
                this.waterLevelFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WaterLevelSpecified {
            get {
                return this.waterLevelFieldSpecified;
            }
            set {
                this.waterLevelFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(CPTInterpretationModel.CUR)]
        public CPTInterpretationModel InterpretationModel {
            get {
                return this.interpretationModelField;
            }
            set {
                this.interpretationModelField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(9.87E+08)]
        public double LevelVoid {
            get {
                return this.levelVoidField;
            }
            set {
                this.levelVoidField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(9.87E+08)]
        public double qcVoid {
            get {
                return this.qcVoidField;
            }
            set {
                this.qcVoidField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(9.87E+08)]
        public double FrictionVoid {
            get {
                return this.frictionVoidField;
            }
            set {
                this.frictionVoidField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(9.87E+08)]
        public double WaterPressureVoid {
            get {
                return this.waterPressureVoidField;
            }
            set {
                this.waterPressureVoidField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(9.87E+08)]
        public double FrictionNumberVoid {
            get {
                return this.frictionNumberVoidField;
            }
            set {
                this.frictionNumberVoidField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public CPTLevelType LevelType {
            get {
                return this.levelTypeField;
            }
            set {
                this.levelTypeField = value;
                this.levelTypeFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LevelTypeSpecified {
            get {
                return this.levelTypeFieldSpecified;
            }
            set {
                this.levelTypeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string OwnLevelText {
            get {
                return this.ownLevelTextField;
            }
            set {
                this.ownLevelTextField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string FixedHorizontalLevelText {
            get {
                return this.fixedHorizontalLevelTextField;
            }
            set {
                this.fixedHorizontalLevelTextField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsInterpretationModelStressDependent {
            get {
                return this.isInterpretationModelStressDependentField;
            }
            set {
                this.isInterpretationModelStressDependentField = value;
                this.isInterpretationModelStressDependentFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsInterpretationModelStressDependentSpecified {
            get {
                return this.isInterpretationModelStressDependentFieldSpecified;
            }
            set {
                this.isInterpretationModelStressDependentFieldSpecified = value;
            }
        }

        private void AddMethod(CPTDatarow row)
        {
            if (measuredData.Count == 1 && IsRowInitial(row))
            {
                row.WaterPressure = 0;
                row.friction = 0;

                row.FrictionNumber = 0;
                row.WaterPressure = 0;
            }
        }

        private bool IsRowInitial(CPTDatarow row)
        {
            return Math.Abs(row.Level) < CptEpsilon && Math.Abs(row.qc) < CptEpsilon && Math.Abs(row.friction) < CptEpsilon &&
                   Math.Abs(row.FrictionNumber) < CptEpsilon && Math.Abs(row.WaterPressure) < CptEpsilon;
        }
    }
}
