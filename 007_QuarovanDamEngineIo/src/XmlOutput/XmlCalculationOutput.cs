namespace Quarovan.DamEngine.Io.XmlOutput
{
    

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class CalculationResults
    {
        private CalculationResultsLocationResult[] locationResultsField;

        private DesignResult[] designResultsField;

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("LocationResult", IsNullable = false)]
        public CalculationResultsLocationResult[] LocationResults
        {
            get { return this.locationResultsField; }
            set { this.locationResultsField = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("DesignResults")]
        public DesignResult[] DesignResults
        {
            get { return this.designResultsField; }
            set { this.designResultsField = value; }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class CalculationResultsLocationResult
    {
        private CalculationResultsLocationResultRegionalScenariosResult regionalScenariosResultField;

        private CalculationResultsLocationResultRegionalSchematizationFactorsResult regionalSchematizationFactorsResultField;

        /// <remarks/>
        public CalculationResultsLocationResultRegionalScenariosResult RegionalScenariosResult
        {
            get { return this.regionalScenariosResultField; }
            set { this.regionalScenariosResultField = value; }
        }

        /// <remarks/>
        public CalculationResultsLocationResultRegionalSchematizationFactorsResult RegionalSchematizationFactorsResult
        {
            get { return this.regionalSchematizationFactorsResultField; }
            set { this.regionalSchematizationFactorsResultField = value; }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class CalculationResultsLocationResultRegionalScenariosResult
    {
        private RegionalScenarioResult[] regionalScenarioResultField;

        private int calculationResultField;

        private double safetyFactorField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("RegionalScenarioResult")]
        public RegionalScenarioResult[] RegionalScenarioResult
        {
            get { return this.regionalScenarioResultField; }
            set { this.regionalScenarioResultField = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int CalculationResult
        {
            get { return this.calculationResultField; }
            set { this.calculationResultField = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double SafetyFactor
        {
            get { return this.safetyFactorField; }
            set { this.safetyFactorField = value; }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class RegionalScenarioResult
    {
        private RegionalScenarioResultRegionalScenarioProfileResult[] regionalScenarioProfileResultsField;

        private int loadSituationField;

        private int dikeDrySensitivityField;

        private int hydraulicShortcutTypeField;

        private int upliftTypeField;

        private int modelOptionField;

        private int scenarioTypeField;

        private int calculationResultField;

        private double safetyFactorField;

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("RegionalScenarioProfileResult", IsNullable = false)]
        public RegionalScenarioResultRegionalScenarioProfileResult[] RegionalScenarioProfileResults
        {
            get { return this.regionalScenarioProfileResultsField; }
            set { this.regionalScenarioProfileResultsField = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int LoadSituation
        {
            get { return this.loadSituationField; }
            set { this.loadSituationField = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int DikeDrySensitivity
        {
            get { return this.dikeDrySensitivityField; }
            set { this.dikeDrySensitivityField = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int HydraulicShortcutType
        {
            get { return this.hydraulicShortcutTypeField; }
            set { this.hydraulicShortcutTypeField = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int UpliftType
        {
            get { return this.upliftTypeField; }
            set { this.upliftTypeField = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int ModelOption
        {
            get { return this.modelOptionField; }
            set { this.modelOptionField = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int ScenarioType
        {
            get { return this.scenarioTypeField; }
            set { this.scenarioTypeField = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int CalculationResult
        {
            get { return this.calculationResultField; }
            set { this.calculationResultField = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double SafetyFactor
        {
            get { return this.safetyFactorField; }
            set { this.safetyFactorField = value; }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class RegionalScenarioResultRegionalScenarioProfileResult
    {
        private RegionalResult regionalResultField;

        private string locationNameField;

        private int loadSituationField;

        private int dikeDrySensitivityField;

        private int hydraulicShortcutTypeField;

        private int upliftTypeField;

        private int mStabModelOptionField;

        private int pipingModelOptionField;

        private int scenarioTypeField;

        private string soilProfileNameField;

        private double soilProfileProbabilityField;

        private int failureMechanismTypeField;

        private string baseFileNameField;

        /// <remarks/>
        public RegionalResult RegionalResult
        {
            get { return this.regionalResultField; }
            set { this.regionalResultField = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string LocationName
        {
            get { return this.locationNameField; }
            set { this.locationNameField = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int LoadSituation
        {
            get { return this.loadSituationField; }
            set { this.loadSituationField = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int DikeDrySensitivity
        {
            get { return this.dikeDrySensitivityField; }
            set { this.dikeDrySensitivityField = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int HydraulicShortcutType
        {
            get { return this.hydraulicShortcutTypeField; }
            set { this.hydraulicShortcutTypeField = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int UpliftType
        {
            get { return this.upliftTypeField; }
            set { this.upliftTypeField = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int MStabModelOption
        {
            get { return this.mStabModelOptionField; }
            set { this.mStabModelOptionField = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int PipingModelOption
        {
            get { return this.pipingModelOptionField; }
            set { this.pipingModelOptionField = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int ScenarioType
        {
            get { return this.scenarioTypeField; }
            set { this.scenarioTypeField = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SoilProfileName
        {
            get { return this.soilProfileNameField; }
            set { this.soilProfileNameField = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double SoilProfileProbability
        {
            get { return this.soilProfileProbabilityField; }
            set { this.soilProfileProbabilityField = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int FailureMechanismType
        {
            get { return this.failureMechanismTypeField; }
            set { this.failureMechanismTypeField = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string BaseFileName
        {
            get { return this.baseFileNameField; }
            set { this.baseFileNameField = value; }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class RegionalResult
    {
        private int regionalResultTypeField;

        private double safetyFactorField;

        private double probabilityOfFailureField;

        private int calculationResultField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int RegionalResultType
        {
            get { return this.regionalResultTypeField; }
            set { this.regionalResultTypeField = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double SafetyFactor
        {
            get { return this.safetyFactorField; }
            set { this.safetyFactorField = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double ProbabilityOfFailure
        {
            get { return this.probabilityOfFailureField; }
            set { this.probabilityOfFailureField = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int CalculationResult
        {
            get { return this.calculationResultField; }
            set { this.calculationResultField = value; }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class CalculationResultsLocationResultRegionalSchematizationFactorsResult
    {
        private CalculationResultsLocationResultRegionalSchematizationFactorsResultRegionalSchematizationFactorResult[] regionalSchematizationFactorResultField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("RegionalSchematizationFactorResult")]
        public CalculationResultsLocationResultRegionalSchematizationFactorsResultRegionalSchematizationFactorResult[] RegionalSchematizationFactorResult
        {
            get { return this.regionalSchematizationFactorResultField; }
            set { this.regionalSchematizationFactorResultField = value; }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class CalculationResultsLocationResultRegionalSchematizationFactorsResultRegionalSchematizationFactorResult
    {
        private string locationNameField;

        private CalculationResultsLocationResultRegionalSchematizationFactorsResultRegionalSchematizationFactorResultSchematizationType schematizationTypeField;

        private string soilProfileNameField;

        private string originalDecisiveSoilProfileNameField;

        private double schematizationFactorField;

        private double summedProfileProbabilityField;

        private string decisiveRegionalScenarioNameField;

        private double detrimentFactorField;

        private double safetyFactorField;

        private CalculationResultsLocationResultRegionalSchematizationFactorsResultRegionalSchematizationFactorResultCalculationResult calculationResultField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string LocationName
        {
            get { return this.locationNameField; }
            set { this.locationNameField = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public CalculationResultsLocationResultRegionalSchematizationFactorsResultRegionalSchematizationFactorResultSchematizationType SchematizationType
        {
            get { return this.schematizationTypeField; }
            set { this.schematizationTypeField = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SoilProfileName
        {
            get { return this.soilProfileNameField; }
            set { this.soilProfileNameField = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string OriginalDecisiveSoilProfileName
        {
            get { return this.originalDecisiveSoilProfileNameField; }
            set { this.originalDecisiveSoilProfileNameField = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double SchematizationFactor
        {
            get { return this.schematizationFactorField; }
            set { this.schematizationFactorField = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double SummedProfileProbability
        {
            get { return this.summedProfileProbabilityField; }
            set { this.summedProfileProbabilityField = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DecisiveRegionalScenarioName
        {
            get { return this.decisiveRegionalScenarioNameField; }
            set { this.decisiveRegionalScenarioNameField = value; }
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
        public double SafetyFactor
        {
            get { return this.safetyFactorField; }
            set { this.safetyFactorField = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public CalculationResultsLocationResultRegionalSchematizationFactorsResultRegionalSchematizationFactorResultCalculationResult CalculationResult
        {
            get { return this.calculationResultField; }
            set { this.calculationResultField = value; }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public enum CalculationResultsLocationResultRegionalSchematizationFactorsResultRegionalSchematizationFactorResultCalculationResult
    {
        /// <remarks/>
        NoRun,

        /// <remarks/>
        Succeeded,

        /// <remarks/>
        NoInput,

        /// <remarks/>
        NoLicense,

        /// <remarks/>
        UserAbort,

        /// <remarks/>
        InvalidInputStructure,

        /// <remarks/>
        InvalidInputData,

        /// <remarks/>
        RunFailed,

        /// <remarks/>
        UnexpectedError,
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public enum CalculationResultsLocationResultRegionalSchematizationFactorsResultRegionalSchematizationFactorResultSchematizationType
    {
        /// <remarks/>
        MacroStabilityInnerSideWet,

        /// <remarks/>
        MacroStabilityInnerSideDry,

        /// <remarks/>
        PipingWet,

        /// <remarks/>
        PipingDry,

        /// <remarks/>
        HorizontalBalanceDry,
    }
}
