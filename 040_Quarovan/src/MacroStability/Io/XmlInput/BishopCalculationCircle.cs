namespace Quarovan.MacroStability.Io.XmlInput
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class BishopCalculationCircle
    {

        private CalculationGridType gridField;

        private double[] tangentLinesField;

        private bool useFixedPointField;

        private double fixedPointXField;

        private bool fixedPointXFieldSpecified;

        private double fixedPointZField;

        private bool fixedPointZFieldSpecified;

        public CalculationGridType Grid
        {
            get
            {
                return this.gridField;
            }
            set
            {
                this.gridField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("BoundaryHeight", IsNullable = false)]
        public double[] TangentLines
        {
            get
            {
                return this.tangentLinesField;
            }
            set
            {
                this.tangentLinesField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool UseFixedPoint
        {
            get
            {
                return this.useFixedPointField;
            }
            set
            {
                this.useFixedPointField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double FixedPointX
        {
            get
            {
                return this.fixedPointXField;
            }
            set
            {
                this.fixedPointXField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FixedPointXSpecified
        {
            get
            {
                return this.fixedPointXFieldSpecified;
            }
            set
            {
                this.fixedPointXFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double FixedPointZ
        {
            get
            {
                return this.fixedPointZField;
            }
            set
            {
                this.fixedPointZField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FixedPointZSpecified
        {
            get
            {
                return this.fixedPointZFieldSpecified;
            }
            set
            {
                this.fixedPointZFieldSpecified = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CalculationGridType
    {

        private double gridXLeftField;

        private double gridXRightField;

        private double gridZTopField;

        private double gridZBottomField;

        private int gridXNumberField;

        private int gridZNumberField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double GridXLeft
        {
            get
            {
                return this.gridXLeftField;
            }
            set
            {
                this.gridXLeftField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double GridXRight
        {
            get
            {
                return this.gridXRightField;
            }
            set
            {
                this.gridXRightField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double GridZTop
        {
            get
            {
                return this.gridZTopField;
            }
            set
            {
                this.gridZTopField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double GridZBottom
        {
            get
            {
                return this.gridZBottomField;
            }
            set
            {
                this.gridZBottomField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int GridXNumber
        {
            get
            {
                return this.gridXNumberField;
            }
            set
            {
                this.gridXNumberField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int GridZNumber
        {
            get
            {
                return this.gridZNumberField;
            }
            set
            {
                this.gridZNumberField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class WaternetInputType
    {

        private DikeSoilScenarioType dikeSoilScenarioField;

        private double waterLevelRiverField;

        private double waterLevelRiverAverageField;

        private double waterLevelRiverLowField;

        private double waterLevelPolderField;

        private bool drainageConstructionPresentField;

        private double xCoordMiddleDrainageConstructionField;

        private double zCoordMiddleDrainageConstructionField;

        private double minimumLevelPhreaticLineAtDikeTopRiverField;

        private double minimumLevelPhreaticLineAtDikeTopPolderField;

        private bool useDefaultOffsetsField;

        private double plLineOffsetBelowPointBRingtoetsWti2017Field;

        private double plLineOffsetBelowDikeTopAtPolderField;

        private double plLineOffsetBelowShoulderBaseInsideField;

        private double plLineOffsetBelowDikeToeAtPolderField;

        private double headInPLLine2OutwardsField;

        private double headInPLLine2InwardsField;

        private double headInPLLine3Field;

        private double headInPLLine4Field;

        private bool adjustPl3And4ForUpliftField;

        private double penetrationLengthField;

        private double leakageLengthOutwardsPl3Field;

        private double leakageLengthInwardsPl3Field;

        private double leakageLengthOutwardsPl4Field;

        private double leakageLengthInwardsPl4Field;

        private double unitWeightWaterField;

        private bool unitWeightWaterFieldSpecified;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public DikeSoilScenarioType DikeSoilScenario
        {
            get
            {
                return this.dikeSoilScenarioField;
            }
            set
            {
                this.dikeSoilScenarioField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double WaterLevelRiver
        {
            get
            {
                return this.waterLevelRiverField;
            }
            set
            {
                this.waterLevelRiverField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double WaterLevelRiverAverage
        {
            get
            {
                return this.waterLevelRiverAverageField;
            }
            set
            {
                this.waterLevelRiverAverageField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double WaterLevelRiverLow
        {
            get
            {
                return this.waterLevelRiverLowField;
            }
            set
            {
                this.waterLevelRiverLowField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double WaterLevelPolder
        {
            get
            {
                return this.waterLevelPolderField;
            }
            set
            {
                this.waterLevelPolderField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool DrainageConstructionPresent
        {
            get
            {
                return this.drainageConstructionPresentField;
            }
            set
            {
                this.drainageConstructionPresentField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double XCoordMiddleDrainageConstruction
        {
            get
            {
                return this.xCoordMiddleDrainageConstructionField;
            }
            set
            {
                this.xCoordMiddleDrainageConstructionField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double ZCoordMiddleDrainageConstruction
        {
            get
            {
                return this.zCoordMiddleDrainageConstructionField;
            }
            set
            {
                this.zCoordMiddleDrainageConstructionField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double MinimumLevelPhreaticLineAtDikeTopRiver
        {
            get
            {
                return this.minimumLevelPhreaticLineAtDikeTopRiverField;
            }
            set
            {
                this.minimumLevelPhreaticLineAtDikeTopRiverField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double MinimumLevelPhreaticLineAtDikeTopPolder
        {
            get
            {
                return this.minimumLevelPhreaticLineAtDikeTopPolderField;
            }
            set
            {
                this.minimumLevelPhreaticLineAtDikeTopPolderField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool UseDefaultOffsets
        {
            get
            {
                return this.useDefaultOffsetsField;
            }
            set
            {
                this.useDefaultOffsetsField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double PlLineOffsetBelowPointBRingtoetsWti2017
        {
            get
            {
                return this.plLineOffsetBelowPointBRingtoetsWti2017Field;
            }
            set
            {
                this.plLineOffsetBelowPointBRingtoetsWti2017Field = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double PlLineOffsetBelowDikeTopAtPolder
        {
            get
            {
                return this.plLineOffsetBelowDikeTopAtPolderField;
            }
            set
            {
                this.plLineOffsetBelowDikeTopAtPolderField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double PlLineOffsetBelowShoulderBaseInside
        {
            get
            {
                return this.plLineOffsetBelowShoulderBaseInsideField;
            }
            set
            {
                this.plLineOffsetBelowShoulderBaseInsideField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double PlLineOffsetBelowDikeToeAtPolder
        {
            get
            {
                return this.plLineOffsetBelowDikeToeAtPolderField;
            }
            set
            {
                this.plLineOffsetBelowDikeToeAtPolderField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double HeadInPLLine2Outwards
        {
            get
            {
                return this.headInPLLine2OutwardsField;
            }
            set
            {
                this.headInPLLine2OutwardsField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double HeadInPLLine2Inwards
        {
            get
            {
                return this.headInPLLine2InwardsField;
            }
            set
            {
                this.headInPLLine2InwardsField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double HeadInPLLine3
        {
            get
            {
                return this.headInPLLine3Field;
            }
            set
            {
                this.headInPLLine3Field = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double HeadInPLLine4
        {
            get
            {
                return this.headInPLLine4Field;
            }
            set
            {
                this.headInPLLine4Field = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool AdjustPl3And4ForUplift
        {
            get
            {
                return this.adjustPl3And4ForUpliftField;
            }
            set
            {
                this.adjustPl3And4ForUpliftField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double PenetrationLength
        {
            get
            {
                return this.penetrationLengthField;
            }
            set
            {
                this.penetrationLengthField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double LeakageLengthOutwardsPl3
        {
            get
            {
                return this.leakageLengthOutwardsPl3Field;
            }
            set
            {
                this.leakageLengthOutwardsPl3Field = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double LeakageLengthInwardsPl3
        {
            get
            {
                return this.leakageLengthInwardsPl3Field;
            }
            set
            {
                this.leakageLengthInwardsPl3Field = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double LeakageLengthOutwardsPl4
        {
            get
            {
                return this.leakageLengthOutwardsPl4Field;
            }
            set
            {
                this.leakageLengthOutwardsPl4Field = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double LeakageLengthInwardsPl4
        {
            get
            {
                return this.leakageLengthInwardsPl4Field;
            }
            set
            {
                this.leakageLengthInwardsPl4Field = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double UnitWeightWater
        {
            get
            {
                return this.unitWeightWaterField;
            }
            set
            {
                this.unitWeightWaterField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UnitWeightWaterSpecified
        {
            get
            {
                return this.unitWeightWaterFieldSpecified;
            }
            set
            {
                this.unitWeightWaterFieldSpecified = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SurfaceLineType
    {

        private SurfaceLineTypeCharacteristicPoint[] characteristicPointsField;

        [System.Xml.Serialization.XmlArrayItemAttribute("CharacteristicPoint", IsNullable = false)]
        public SurfaceLineTypeCharacteristicPoint[] CharacteristicPoints
        {
            get
            {
                return this.characteristicPointsField;
            }
            set
            {
                this.characteristicPointsField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class SurfaceLineTypeCharacteristicPoint
    {

        private Point2DType geometryPointField;

        private CharacteristicPointType characteristicPointTypeField;

        public Point2DType GeometryPoint
        {
            get
            {
                return this.geometryPointField;
            }
            set
            {
                this.geometryPointField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public CharacteristicPointType CharacteristicPointType
        {
            get
            {
                return this.characteristicPointTypeField;
            }
            set
            {
                this.characteristicPointTypeField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Point2DType
    {

        private double xField;

        private double zField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double X
        {
            get
            {
                return this.xField;
            }
            set
            {
                this.xField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Z
        {
            get
            {
                return this.zField;
            }
            set
            {
                this.zField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class PreConstructionStageType
    {

        private SurfaceLineType surfacelineField;

        private WaternetInputType waternetInputField;

        private bool createWaternetField;

        public SurfaceLineType Surfaceline
        {
            get
            {
                return this.surfacelineField;
            }
            set
            {
                this.surfacelineField = value;
            }
        }

        public WaternetInputType WaternetInput
        {
            get
            {
                return this.waternetInputField;
            }
            set
            {
                this.waternetInputField = value;
            }
        }

        public bool CreateWaternet
        {
            get
            {
                return this.createWaternetField;
            }
            set
            {
                this.createWaternetField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SearchAreaConditionsType
    {

        private bool autoSearchAreaField;

        private bool autoSearchAreaFieldSpecified;

        private bool autoTangentLinesField;

        private bool autoTangentLinesFieldSpecified;

        private bool onlyAbovePleistoceenField;

        private bool onlyAbovePleistoceenFieldSpecified;

        private double maxSpacingBetweenBoundariesField;

        private bool maxSpacingBetweenBoundariesFieldSpecified;

        private SearchAreaConditionsTypeSlipPlanePosition slipPlanePositionField;

        private bool slipPlanePositionFieldSpecified;

        private bool automaticForbiddenZonesField;

        private bool automaticForbiddenZonesFieldSpecified;

        private bool autoGeneticAlgorithmOptionsField;

        private bool autoGeneticAlgorithmOptionsFieldSpecified;

        private bool autoLevenbergMarquardtOptionsField;

        private bool autoLevenbergMarquardtOptionsFieldSpecified;

        private double tangentLineZTopField;

        private bool tangentLineZTopFieldSpecified;

        private double tangentLineZBottomField;

        private bool tangentLineZBottomFieldSpecified;

        private int tangentLineNumberField;

        private bool tangentLineNumberFieldSpecified;

        public bool AutoSearchArea
        {
            get
            {
                return this.autoSearchAreaField;
            }
            set
            {
                this.autoSearchAreaField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AutoSearchAreaSpecified
        {
            get
            {
                return this.autoSearchAreaFieldSpecified;
            }
            set
            {
                this.autoSearchAreaFieldSpecified = value;
            }
        }

        public bool AutoTangentLines
        {
            get
            {
                return this.autoTangentLinesField;
            }
            set
            {
                this.autoTangentLinesField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AutoTangentLinesSpecified
        {
            get
            {
                return this.autoTangentLinesFieldSpecified;
            }
            set
            {
                this.autoTangentLinesFieldSpecified = value;
            }
        }

        public bool OnlyAbovePleistoceen
        {
            get
            {
                return this.onlyAbovePleistoceenField;
            }
            set
            {
                this.onlyAbovePleistoceenField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OnlyAbovePleistoceenSpecified
        {
            get
            {
                return this.onlyAbovePleistoceenFieldSpecified;
            }
            set
            {
                this.onlyAbovePleistoceenFieldSpecified = value;
            }
        }

        public double MaxSpacingBetweenBoundaries
        {
            get
            {
                return this.maxSpacingBetweenBoundariesField;
            }
            set
            {
                this.maxSpacingBetweenBoundariesField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MaxSpacingBetweenBoundariesSpecified
        {
            get
            {
                return this.maxSpacingBetweenBoundariesFieldSpecified;
            }
            set
            {
                this.maxSpacingBetweenBoundariesFieldSpecified = value;
            }
        }

        public SearchAreaConditionsTypeSlipPlanePosition SlipPlanePosition
        {
            get
            {
                return this.slipPlanePositionField;
            }
            set
            {
                this.slipPlanePositionField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SlipPlanePositionSpecified
        {
            get
            {
                return this.slipPlanePositionFieldSpecified;
            }
            set
            {
                this.slipPlanePositionFieldSpecified = value;
            }
        }

        public bool AutomaticForbiddenZones
        {
            get
            {
                return this.automaticForbiddenZonesField;
            }
            set
            {
                this.automaticForbiddenZonesField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AutomaticForbiddenZonesSpecified
        {
            get
            {
                return this.automaticForbiddenZonesFieldSpecified;
            }
            set
            {
                this.automaticForbiddenZonesFieldSpecified = value;
            }
        }

        public bool AutoGeneticAlgorithmOptions
        {
            get
            {
                return this.autoGeneticAlgorithmOptionsField;
            }
            set
            {
                this.autoGeneticAlgorithmOptionsField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AutoGeneticAlgorithmOptionsSpecified
        {
            get
            {
                return this.autoGeneticAlgorithmOptionsFieldSpecified;
            }
            set
            {
                this.autoGeneticAlgorithmOptionsFieldSpecified = value;
            }
        }

        public bool AutoLevenbergMarquardtOptions
        {
            get
            {
                return this.autoLevenbergMarquardtOptionsField;
            }
            set
            {
                this.autoLevenbergMarquardtOptionsField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AutoLevenbergMarquardtOptionsSpecified
        {
            get
            {
                return this.autoLevenbergMarquardtOptionsFieldSpecified;
            }
            set
            {
                this.autoLevenbergMarquardtOptionsFieldSpecified = value;
            }
        }

        public double TangentLineZTop
        {
            get
            {
                return this.tangentLineZTopField;
            }
            set
            {
                this.tangentLineZTopField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TangentLineZTopSpecified
        {
            get
            {
                return this.tangentLineZTopFieldSpecified;
            }
            set
            {
                this.tangentLineZTopFieldSpecified = value;
            }
        }

        public double TangentLineZBottom
        {
            get
            {
                return this.tangentLineZBottomField;
            }
            set
            {
                this.tangentLineZBottomField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TangentLineZBottomSpecified
        {
            get
            {
                return this.tangentLineZBottomFieldSpecified;
            }
            set
            {
                this.tangentLineZBottomFieldSpecified = value;
            }
        }

        public int TangentLineNumber
        {
            get
            {
                return this.tangentLineNumberField;
            }
            set
            {
                this.tangentLineNumberField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TangentLineNumberSpecified
        {
            get
            {
                return this.tangentLineNumberFieldSpecified;
            }
            set
            {
                this.tangentLineNumberFieldSpecified = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class PreprocessingInputType
    {

        private SearchAreaConditionsType searchAreaConditionsField;

        private PreConstructionStageType[] preConstructionStagesField;

        public SearchAreaConditionsType SearchAreaConditions
        {
            get
            {
                return this.searchAreaConditionsField;
            }
            set
            {
                this.searchAreaConditionsField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("PreConstructionStage", IsNullable = false)]
        public PreConstructionStageType[] PreConstructionStages
        {
            get
            {
                return this.preConstructionStagesField;
            }
            set
            {
                this.preConstructionStagesField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class VersionInfoType
    {

        private int fileVersionField;

        private string assemblyNameField;

        private string assemblyVersionField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int FileVersion
        {
            get
            {
                return this.fileVersionField;
            }
            set
            {
                this.fileVersionField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string AssemblyName
        {
            get
            {
                return this.assemblyNameField;
            }
            set
            {
                this.assemblyNameField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string AssemblyVersion
        {
            get
            {
                return this.assemblyVersionField;
            }
            set
            {
                this.assemblyVersionField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SoilType
    {

        private SoilTypeBondstress[] bondStressCurveField;

        private SoilTypeSuTablePoint[] suTableField;

        private SoilTypeSigmaTauTablePoint[] sigmaTauTableField;

        private int keyField;

        private string nameField;

        private double abovePhreaticLevelField;

        private double belowPhreaticLevelField;

        private double dilatancyField;

        private double cohesionField;

        private double frictionAngleField;

        private double ratioCuPcField;

        private double strengthIncreaseExponentField;

        private ShearStrengthModelType shearStrengthAbovePhreaticLevelModelField;

        private ShearStrengthModelType shearStrengthBelowPhreaticLevelModelField;

        private bool useSoilClassificationField;

        private SoilClassificationType soilClassificationField;

        private double rheologicalCoefficientField;

        private double rRatioField;

        public SoilType()
        {
            this.soilClassificationField = SoilClassificationType.Sand;
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("Bondstress", IsNullable = false)]
        public SoilTypeBondstress[] BondStressCurve
        {
            get
            {
                return this.bondStressCurveField;
            }
            set
            {
                this.bondStressCurveField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("SuTablePoint", IsNullable = false)]
        public SoilTypeSuTablePoint[] SuTable
        {
            get
            {
                return this.suTableField;
            }
            set
            {
                this.suTableField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("SigmaTauTablePoint", IsNullable = false)]
        public SoilTypeSigmaTauTablePoint[] SigmaTauTable
        {
            get
            {
                return this.sigmaTauTableField;
            }
            set
            {
                this.sigmaTauTableField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Key
        {
            get
            {
                return this.keyField;
            }
            set
            {
                this.keyField = value;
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
        public double AbovePhreaticLevel
        {
            get
            {
                return this.abovePhreaticLevelField;
            }
            set
            {
                this.abovePhreaticLevelField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double BelowPhreaticLevel
        {
            get
            {
                return this.belowPhreaticLevelField;
            }
            set
            {
                this.belowPhreaticLevelField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Dilatancy
        {
            get
            {
                return this.dilatancyField;
            }
            set
            {
                this.dilatancyField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Cohesion
        {
            get
            {
                return this.cohesionField;
            }
            set
            {
                this.cohesionField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double FrictionAngle
        {
            get
            {
                return this.frictionAngleField;
            }
            set
            {
                this.frictionAngleField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double RatioCuPc
        {
            get
            {
                return this.ratioCuPcField;
            }
            set
            {
                this.ratioCuPcField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double StrengthIncreaseExponent
        {
            get
            {
                return this.strengthIncreaseExponentField;
            }
            set
            {
                this.strengthIncreaseExponentField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ShearStrengthModelType ShearStrengthAbovePhreaticLevelModel
        {
            get
            {
                return this.shearStrengthAbovePhreaticLevelModelField;
            }
            set
            {
                this.shearStrengthAbovePhreaticLevelModelField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ShearStrengthModelType ShearStrengthBelowPhreaticLevelModel
        {
            get
            {
                return this.shearStrengthBelowPhreaticLevelModelField;
            }
            set
            {
                this.shearStrengthBelowPhreaticLevelModelField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool UseSoilClassification
        {
            get
            {
                return this.useSoilClassificationField;
            }
            set
            {
                this.useSoilClassificationField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(SoilClassificationType.Sand)]
        public SoilClassificationType SoilClassification
        {
            get
            {
                return this.soilClassificationField;
            }
            set
            {
                this.soilClassificationField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double RheologicalCoefficient
        {
            get
            {
                return this.rheologicalCoefficientField;
            }
            set
            {
                this.rheologicalCoefficientField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double RRatio
        {
            get
            {
                return this.rRatioField;
            }
            set
            {
                this.rRatioField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class SoilTypeBondstress
    {

        private double sigmaField;

        private double tauField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Sigma
        {
            get
            {
                return this.sigmaField;
            }
            set
            {
                this.sigmaField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Tau
        {
            get
            {
                return this.tauField;
            }
            set
            {
                this.tauField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class SoilTypeSuTablePoint
    {

        private double effectiveStressField;

        private double suField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double EffectiveStress
        {
            get
            {
                return this.effectiveStressField;
            }
            set
            {
                this.effectiveStressField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Su
        {
            get
            {
                return this.suField;
            }
            set
            {
                this.suField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class SoilTypeSigmaTauTablePoint
    {

        private double sigmaField;

        private double tauField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Sigma
        {
            get
            {
                return this.sigmaField;
            }
            set
            {
                this.sigmaField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Tau
        {
            get
            {
                return this.tauField;
            }
            set
            {
                this.tauField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class PreconsolidationStressType
    {

        private Point2DType pointField;

        private double stressValueField;

        public Point2DType Point
        {
            get
            {
                return this.pointField;
            }
            set
            {
                this.pointField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double StressValue
        {
            get
            {
                return this.stressValueField;
            }
            set
            {
                this.stressValueField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class YieldStressPointType
    {

        private int keyField;

        private double xField;

        private double zField;

        private bool aboveLineField;

        private bool belowLineField;

        private double valueField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Key
        {
            get
            {
                return this.keyField;
            }
            set
            {
                this.keyField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double X
        {
            get
            {
                return this.xField;
            }
            set
            {
                this.xField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Z
        {
            get
            {
                return this.zField;
            }
            set
            {
                this.zField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool AboveLine
        {
            get
            {
                return this.aboveLineField;
            }
            set
            {
                this.aboveLineField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool BelowLine
        {
            get
            {
                return this.belowLineField;
            }
            set
            {
                this.belowLineField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }
    }
}
