namespace Quarovan.MacroStability.Reliability.Io.XmlOutput {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class SliceType {
        
        private Point2DType topLeftPointField;
        
        private Point2DType topRightPointField;
        
        private Point2DType bottomLeftPointField;
        
        private Point2DType bottomRightPointField;
        
        private string nameField;
        
        private double widthField;
        
        private double arcLengthField;
        
        private double topAngleField;
        
        private double bottomAngleField;
        
        private double cohesionInputField;
        
        private double cohesionOutputField;
        
        private double frictionAngleInputField;
        
        private double frictionAngleOutputField;
        
        private double yieldStressField;
        
        private double oCRField;
        
        private double pOPField;
        
        private double degreeOfConsolidationPorePressureField;
        
        private double porePressureDueToDegreeOfConsolidationLoadField;
        
        private double dilatancyInputField;
        
        private double externalLoadField;
        
        private double hydrostaticPorePressureField;
        
        private double leftForceField;
        
        private double leftForceAngleField;
        
        private double leftForceYField;
        
        private double rightForceField;
        
        private double rightForceAngleField;
        
        private double rightForceYField;
        
        private double loadStressField;
        
        private double normalStressField;
        
        private double porePressureField;
        
        private double horizontalPorePressureField;
        
        private double verticalPorePressureField;
        
        private double piezometricPorePressureField;
        
        private double effectiveStressField;
        
        private double excessPorePressureField;
        
        private double shearStressInputField;
        
        private double shearStressOutputField;
        
        private double soilStressField;
        
        private double totalPorePressureField;
        
        private double totalStressField;
        
        private double weightField;
        
        private double suInputField;
        
        private bool suInputFieldSpecified;
        
        private double suOutputField;
        
        private bool suOutputFieldSpecified;
        
        private ShearStrengthModelType shearStrengthModelField;
        
        private double horizontalSoilQuakeStressField;
        
        private bool horizontalSoilQuakeStressFieldSpecified;
        
        private double strengthIncreaseExponentField;
        
        private bool strengthIncreaseExponentFieldSpecified;
        
        private double upliftFactorField;
        
        private bool upliftFactorFieldSpecified;
        
        private double verticalSoilQuakeStressField;
        
        private bool verticalSoilQuakeStressFieldSpecified;
        
        private double waterQuakeStressField;
        
        private bool waterQuakeStressFieldSpecified;
        
        private double upliftReductionFactorField;
        
        private bool upliftReductionFactorFieldSpecified;
        
        private double ratioCuPcField;
        
        private bool ratioCuPcFieldSpecified;
        
        private double resultantForceField;
        
        private bool resultantForceFieldSpecified;
        
        private double resultantMomentField;
        
        private bool resultantMomentFieldSpecified;
        
        private double resultantAngleField;
        
        private bool resultantAngleFieldSpecified;

        /// <remarks/>
        public Point2DType TopLeftPoint {
            get {
                return this.topLeftPointField;
            }
            set {
                this.topLeftPointField = value;
            }
        }

        /// <remarks/>
        public Point2DType TopRightPoint {
            get {
                return this.topRightPointField;
            }
            set {
                this.topRightPointField = value;
            }
        }

        /// <remarks/>
        public Point2DType BottomLeftPoint {
            get {
                return this.bottomLeftPointField;
            }
            set {
                this.bottomLeftPointField = value;
            }
        }

        /// <remarks/>
        public Point2DType BottomRightPoint {
            get {
                return this.bottomRightPointField;
            }
            set {
                this.bottomRightPointField = value;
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

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Width {
            get {
                return this.widthField;
            }
            set {
                this.widthField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double ArcLength {
            get {
                return this.arcLengthField;
            }
            set {
                this.arcLengthField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double TopAngle {
            get {
                return this.topAngleField;
            }
            set {
                this.topAngleField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double BottomAngle {
            get {
                return this.bottomAngleField;
            }
            set {
                this.bottomAngleField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double CohesionInput {
            get {
                return this.cohesionInputField;
            }
            set {
                this.cohesionInputField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double CohesionOutput {
            get {
                return this.cohesionOutputField;
            }
            set {
                this.cohesionOutputField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double FrictionAngleInput {
            get {
                return this.frictionAngleInputField;
            }
            set {
                this.frictionAngleInputField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double FrictionAngleOutput {
            get {
                return this.frictionAngleOutputField;
            }
            set {
                this.frictionAngleOutputField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double YieldStress {
            get {
                return this.yieldStressField;
            }
            set {
                this.yieldStressField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double OCR {
            get {
                return this.oCRField;
            }
            set {
                this.oCRField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double POP {
            get {
                return this.pOPField;
            }
            set {
                this.pOPField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double DegreeOfConsolidationPorePressure {
            get {
                return this.degreeOfConsolidationPorePressureField;
            }
            set {
                this.degreeOfConsolidationPorePressureField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double PorePressureDueToDegreeOfConsolidationLoad {
            get {
                return this.porePressureDueToDegreeOfConsolidationLoadField;
            }
            set {
                this.porePressureDueToDegreeOfConsolidationLoadField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double DilatancyInput {
            get {
                return this.dilatancyInputField;
            }
            set {
                this.dilatancyInputField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double ExternalLoad {
            get {
                return this.externalLoadField;
            }
            set {
                this.externalLoadField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double HydrostaticPorePressure {
            get {
                return this.hydrostaticPorePressureField;
            }
            set {
                this.hydrostaticPorePressureField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double LeftForce {
            get {
                return this.leftForceField;
            }
            set {
                this.leftForceField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double LeftForceAngle {
            get {
                return this.leftForceAngleField;
            }
            set {
                this.leftForceAngleField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double LeftForceY {
            get {
                return this.leftForceYField;
            }
            set {
                this.leftForceYField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double RightForce {
            get {
                return this.rightForceField;
            }
            set {
                this.rightForceField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double RightForceAngle {
            get {
                return this.rightForceAngleField;
            }
            set {
                this.rightForceAngleField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double RightForceY {
            get {
                return this.rightForceYField;
            }
            set {
                this.rightForceYField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double LoadStress {
            get {
                return this.loadStressField;
            }
            set {
                this.loadStressField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double NormalStress {
            get {
                return this.normalStressField;
            }
            set {
                this.normalStressField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double PorePressure {
            get {
                return this.porePressureField;
            }
            set {
                this.porePressureField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double HorizontalPorePressure {
            get {
                return this.horizontalPorePressureField;
            }
            set {
                this.horizontalPorePressureField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double VerticalPorePressure {
            get {
                return this.verticalPorePressureField;
            }
            set {
                this.verticalPorePressureField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double PiezometricPorePressure {
            get {
                return this.piezometricPorePressureField;
            }
            set {
                this.piezometricPorePressureField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double EffectiveStress {
            get {
                return this.effectiveStressField;
            }
            set {
                this.effectiveStressField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double ExcessPorePressure {
            get {
                return this.excessPorePressureField;
            }
            set {
                this.excessPorePressureField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double ShearStressInput {
            get {
                return this.shearStressInputField;
            }
            set {
                this.shearStressInputField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double ShearStressOutput {
            get {
                return this.shearStressOutputField;
            }
            set {
                this.shearStressOutputField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double SoilStress {
            get {
                return this.soilStressField;
            }
            set {
                this.soilStressField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double TotalPorePressure {
            get {
                return this.totalPorePressureField;
            }
            set {
                this.totalPorePressureField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double TotalStress {
            get {
                return this.totalStressField;
            }
            set {
                this.totalStressField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Weight {
            get {
                return this.weightField;
            }
            set {
                this.weightField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double SuInput {
            get {
                return this.suInputField;
            }
            set {
                this.suInputField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SuInputSpecified {
            get {
                return this.suInputFieldSpecified;
            }
            set {
                this.suInputFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double SuOutput {
            get {
                return this.suOutputField;
            }
            set {
                this.suOutputField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SuOutputSpecified {
            get {
                return this.suOutputFieldSpecified;
            }
            set {
                this.suOutputFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ShearStrengthModelType ShearStrengthModel {
            get {
                return this.shearStrengthModelField;
            }
            set {
                this.shearStrengthModelField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double HorizontalSoilQuakeStress {
            get {
                return this.horizontalSoilQuakeStressField;
            }
            set {
                this.horizontalSoilQuakeStressField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HorizontalSoilQuakeStressSpecified {
            get {
                return this.horizontalSoilQuakeStressFieldSpecified;
            }
            set {
                this.horizontalSoilQuakeStressFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double StrengthIncreaseExponent {
            get {
                return this.strengthIncreaseExponentField;
            }
            set {
                this.strengthIncreaseExponentField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StrengthIncreaseExponentSpecified {
            get {
                return this.strengthIncreaseExponentFieldSpecified;
            }
            set {
                this.strengthIncreaseExponentFieldSpecified = value;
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
        public double VerticalSoilQuakeStress {
            get {
                return this.verticalSoilQuakeStressField;
            }
            set {
                this.verticalSoilQuakeStressField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool VerticalSoilQuakeStressSpecified {
            get {
                return this.verticalSoilQuakeStressFieldSpecified;
            }
            set {
                this.verticalSoilQuakeStressFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double WaterQuakeStress {
            get {
                return this.waterQuakeStressField;
            }
            set {
                this.waterQuakeStressField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WaterQuakeStressSpecified {
            get {
                return this.waterQuakeStressFieldSpecified;
            }
            set {
                this.waterQuakeStressFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double UpliftReductionFactor {
            get {
                return this.upliftReductionFactorField;
            }
            set {
                this.upliftReductionFactorField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UpliftReductionFactorSpecified {
            get {
                return this.upliftReductionFactorFieldSpecified;
            }
            set {
                this.upliftReductionFactorFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double RatioCuPc {
            get {
                return this.ratioCuPcField;
            }
            set {
                this.ratioCuPcField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RatioCuPcSpecified {
            get {
                return this.ratioCuPcFieldSpecified;
            }
            set {
                this.ratioCuPcFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double ResultantForce {
            get {
                return this.resultantForceField;
            }
            set {
                this.resultantForceField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ResultantForceSpecified {
            get {
                return this.resultantForceFieldSpecified;
            }
            set {
                this.resultantForceFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double ResultantMoment {
            get {
                return this.resultantMomentField;
            }
            set {
                this.resultantMomentField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ResultantMomentSpecified {
            get {
                return this.resultantMomentFieldSpecified;
            }
            set {
                this.resultantMomentFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double ResultantAngle {
            get {
                return this.resultantAngleField;
            }
            set {
                this.resultantAngleField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ResultantAngleSpecified {
            get {
                return this.resultantAngleFieldSpecified;
            }
            set {
                this.resultantAngleFieldSpecified = value;
            }
        }
    }
}
