namespace Quarovan.MacroStability.Io.XmlInput {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class StabilityInputType {

        private BishopCalculationCircle bishopCalculationCircleField;

        private SpencerSlipPlanesType spencerSlipPlanesField;

        private UpliftVanCalculationGridType upliftVanCalculationGridField;

        private SlipPlaneConstraintsType slipPlaneConstraintsField;

        private BeeSwarmAlgorithmOptionsType beeswarmAlgorithmOptionsField;

        private GeneticAlgorithmOptionsType geneticAlgorithmOptionsField;

        private LevenbergMarquardtOptionsType levenbergMarquardtOptionsField;

        private ConstructionStageInputType[] constructionStagesField;

        private SoilType[] soilsField;

        private OrientationType orientationField;

        private StabilityModelOption modelOptionField;

        private SearchAlgorithmType searchAlgorithmField;

        private double maximumSliceWidthField;

        private bool maximumSliceWidthFieldSpecified;

        private bool moveGridField;

        private bool moveGridFieldSpecified;

        private double maxAllowedAngleBetweenSlicesField;

        private bool maxAllowedAngleBetweenSlicesFieldSpecified;

        private double requiredForcePointsInSlicesField;

        private bool requiredForcePointsInSlicesFieldSpecified;

        private int traversalGridPointsField;

        private bool traversalGridPointsFieldSpecified;

        private int traversalRefinementsField;

        private bool traversalRefinementsFieldSpecified;

        private int maxGridMovesField;

        private bool maxGridMovesFieldSpecified;

        private int numberOfRefinementsGridField;

        private bool numberOfRefinementsGridFieldSpecified;

        private int numberOfRefinementsTangentLinesField;

        private bool numberOfRefinementsTangentLinesFieldSpecified;

        private double minimumEffectiveStressField;

        private bool minimumEffectiveStressFieldSpecified;

        public BishopCalculationCircle BishopCalculationCircle {
            get { return this.bishopCalculationCircleField; }
            set { this.bishopCalculationCircleField = value; }
        }
        public SpencerSlipPlanesType SpencerSlipPlanes {
            get { return this.spencerSlipPlanesField; }
            set { this.spencerSlipPlanesField = value; }
        }
        public UpliftVanCalculationGridType UpliftVanCalculationGrid {
            get { return this.upliftVanCalculationGridField; }
            set { this.upliftVanCalculationGridField = value; }
        }
        public SlipPlaneConstraintsType SlipPlaneConstraints {
            get { return this.slipPlaneConstraintsField; }
            set { this.slipPlaneConstraintsField = value; }
        }
        public BeeSwarmAlgorithmOptionsType BeeswarmAlgorithmOptions {
            get { return this.beeswarmAlgorithmOptionsField; }
            set { this.beeswarmAlgorithmOptionsField = value; }
        }
        public GeneticAlgorithmOptionsType GeneticAlgorithmOptions {
            get { return this.geneticAlgorithmOptionsField; }
            set { this.geneticAlgorithmOptionsField = value; }
        }
        public LevenbergMarquardtOptionsType LevenbergMarquardtOptions {
            get { return this.levenbergMarquardtOptionsField; }
            set { this.levenbergMarquardtOptionsField = value; }
        }
        [System.Xml.Serialization.XmlArrayItemAttribute("ConstructionStage", IsNullable=false)]
        public ConstructionStageInputType[] ConstructionStages {
            get { return this.constructionStagesField; }
            set { this.constructionStagesField = value; }
        }
        [System.Xml.Serialization.XmlArrayItemAttribute("Soil", IsNullable=false)]
        public SoilType[] Soils {
            get { return this.soilsField; }
            set { this.soilsField = value; }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public OrientationType Orientation {
            get { return this.orientationField; }
            set { this.orientationField = value; }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public StabilityModelOption ModelOption {
            get { return this.modelOptionField; }
            set { this.modelOptionField = value; }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public SearchAlgorithmType SearchAlgorithm {
            get { return this.searchAlgorithmField; }
            set { this.searchAlgorithmField = value; }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double MaximumSliceWidth {
            get { return this.maximumSliceWidthField; }
            set { this.maximumSliceWidthField = value; }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MaximumSliceWidthSpecified {
            get { return this.maximumSliceWidthFieldSpecified; }
            set { this.maximumSliceWidthFieldSpecified = value; }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool MoveGrid {
            get { return this.moveGridField; }
            set { this.moveGridField = value; }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MoveGridSpecified {
            get { return this.moveGridFieldSpecified; }
            set { this.moveGridFieldSpecified = value; }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double MaxAllowedAngleBetweenSlices {
            get { return this.maxAllowedAngleBetweenSlicesField; }
            set { this.maxAllowedAngleBetweenSlicesField = value; }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MaxAllowedAngleBetweenSlicesSpecified {
            get { return this.maxAllowedAngleBetweenSlicesFieldSpecified; }
            set { this.maxAllowedAngleBetweenSlicesFieldSpecified = value; }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double RequiredForcePointsInSlices {
            get { return this.requiredForcePointsInSlicesField; }
            set { this.requiredForcePointsInSlicesField = value; }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RequiredForcePointsInSlicesSpecified {
            get { return this.requiredForcePointsInSlicesFieldSpecified; }
            set { this.requiredForcePointsInSlicesFieldSpecified = value; }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int TraversalGridPoints {
            get { return this.traversalGridPointsField; }
            set { this.traversalGridPointsField = value; }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TraversalGridPointsSpecified {
            get { return this.traversalGridPointsFieldSpecified; }
            set { this.traversalGridPointsFieldSpecified = value; }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int TraversalRefinements {
            get { return this.traversalRefinementsField; }
            set { this.traversalRefinementsField = value; }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TraversalRefinementsSpecified {
            get { return this.traversalRefinementsFieldSpecified; }
            set { this.traversalRefinementsFieldSpecified = value; }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int MaxGridMoves {
            get { return this.maxGridMovesField; }
            set { this.maxGridMovesField = value; }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MaxGridMovesSpecified {
            get { return this.maxGridMovesFieldSpecified; }
            set { this.maxGridMovesFieldSpecified = value; }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int NumberOfRefinementsGrid {
            get { return this.numberOfRefinementsGridField; }
            set { this.numberOfRefinementsGridField = value; }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NumberOfRefinementsGridSpecified {
            get { return this.numberOfRefinementsGridFieldSpecified; }
            set { this.numberOfRefinementsGridFieldSpecified = value; }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int NumberOfRefinementsTangentLines {
            get { return this.numberOfRefinementsTangentLinesField; }
            set { this.numberOfRefinementsTangentLinesField = value; }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NumberOfRefinementsTangentLinesSpecified {
            get { return this.numberOfRefinementsTangentLinesFieldSpecified; }
            set { this.numberOfRefinementsTangentLinesFieldSpecified = value; }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double MinimumEffectiveStress {
            get { return this.minimumEffectiveStressField; }
            set { this.minimumEffectiveStressField = value; }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MinimumEffectiveStressSpecified {
            get { return this.minimumEffectiveStressFieldSpecified; }
            set { this.minimumEffectiveStressFieldSpecified = value; }
        }
    }
}
