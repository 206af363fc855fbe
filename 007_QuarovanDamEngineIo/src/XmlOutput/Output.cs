namespace Quarovan.DamEngine.Io.XmlOutput
{
    using System;
    using System.Xml.Serialization;

    // The root of the engine output and the types under it that the UI and the engine interface
    // read and fill, in the style of the xsd-generated classes beside this file.

    /// <remarks/>
    [Serializable]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public partial class Output
    {
        /// <remarks/>
        [XmlArrayItem("Message", IsNullable = false)]
        public Message[] ValidationResults { get; set; }

        /// <remarks/>
        public OutputResults Results { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public partial class OutputResults
    {
        /// <remarks/>
        [XmlArrayItem("Message", IsNullable = false)]
        public Message[] CalculationMessages { get; set; }

        /// <remarks/>
        [XmlArrayItem("DesignResult", IsNullable = false)]
        public DesignResult[] CalculationResults { get; set; }

        /// <remarks/>
        public OperationalStaticData OperationalStaticData { get; set; }

        /// <remarks/>
        [XmlArrayItem("TimeSerieOutput", IsNullable = false)]
        public TimeSerieOutput[] OperationalOutputTimeSeries { get; set; }
    }

    /// <remarks/>
    [Serializable]
    public partial class Message
    {
        /// <remarks/>
        [XmlAttribute]
        public MessageMessageType MessageType { get; set; }

        /// <remarks/>
        [XmlAttribute("Message")]
        public string Message1 { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public enum MessageMessageType
    {
        /// <remarks/>
        Error,

        /// <remarks/>
        Warning,

        /// <remarks/>
        Info,
    }

    /// <remarks/>
    [Serializable]
    public partial class DesignResult
    {
        /// <remarks/>
        public DesignResultPipingDesignResults PipingDesignResults { get; set; }

        /// <remarks/>
        public DesignResultStabilityDesignResults StabilityDesignResults { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public string LocationName { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public string ScenarioName { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public string ProfileName { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public string BaseFileName { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public string CalculationSubDir { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public int CalculationResult { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public partial class DesignResultStabilityDesignResults
    {
        /// <remarks/>
        public UpliftSituation UpliftSituation { get; set; }

        /// <remarks/>
        public SurfaceLine RedesignedSurfaceLine { get; set; }

        /// <remarks/>
        public MinimumSafetyCurveBaseType SlipCircleDefinition { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public string ResultMessage { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public double SafetyFactor { get; set; }

        /// <remarks/>
        [XmlIgnore]
        public bool SafetyFactorSpecified { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public int NumberOfIterations { get; set; }

        /// <remarks/>
        [XmlIgnore]
        public bool NumberOfIterationsSpecified { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public DesignResultStabilityDesignResultsStabilityModelType StabilityModelType { get; set; }

        /// <remarks/>
        [XmlIgnore]
        public bool StabilityModelTypeSpecified { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public enum DesignResultStabilityDesignResultsStabilityModelType
    {
        /// <remarks/>
        Bishop,

        /// <remarks/>
        UpliftVan,

        /// <remarks/>
        BishopUpliftVan,
    }

    /// <remarks/>
    [Serializable]
    public partial class UpliftSituation
    {
        /// <remarks/>
        [XmlAttribute]
        public bool IsUplift { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public double Pl3MinUplift { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public double Pl3HeadAdjusted { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public double Pl3LocationXMinUplift { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public double Pl4MinUplift { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public double Pl4HeadAdjusted { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public double Pl4LocationXMinUplift { get; set; }
    }

    /// <remarks/>
    [XmlInclude(typeof(SlidingCircleMinimumSafetyCurveType))]
    [XmlInclude(typeof(DualSlidingCircleMinimumSafetyCurveType))]
    [Serializable]
    public abstract partial class MinimumSafetyCurveBaseType
    {
        /// <remarks/>
        [XmlArrayItem("Slice", IsNullable = false)]
        public MinimumSafetyCurveBaseTypeSlice[] Slices { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public partial class MinimumSafetyCurveBaseTypeSlice
    {
        /// <remarks/>
        public Point2DType TopLeftPoint { get; set; }

        /// <remarks/>
        public Point2DType TopRightPoint { get; set; }

        /// <remarks/>
        public Point2DType BottomLeftPoint { get; set; }

        /// <remarks/>
        public Point2DType BottomRightPoint { get; set; }
    }

    /// <remarks/>
    [Serializable]
    public partial class DualSlidingCircleMinimumSafetyCurveType : MinimumSafetyCurveBaseType
    {
        /// <remarks/>
        public Point2DType ActiveCircleCenter { get; set; }

        /// <remarks/>
        public Point2DType PassiveCircleCenter { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public double ActiveCircleRadius { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public double PassiveCircleRadius { get; set; }
    }

    /// <remarks/>
    [Serializable]
    public partial class Point2DType
    {
        /// <remarks/>
        [XmlAttribute]
        public double X { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public double Z { get; set; }
    }

    /// <remarks/>
    [Serializable]
    public partial class OperationalStaticData
    {
        /// <remarks/>
        [XmlAttribute]
        public OperationalStaticDataFailureMechanismSystemType FailureMechanismSystemType { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public OperationalStaticDataStabilityModel StabilityModel { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public enum OperationalStaticDataFailureMechanismSystemType
    {
        /// <remarks/>
        StabilityInside,

        /// <remarks/>
        StabilityOutside,
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public enum OperationalStaticDataStabilityModel
    {
        /// <remarks/>
        Bishop,

        /// <remarks/>
        UpliftVan,

        /// <remarks/>
        BishopUpliftVan,
    }

    /// <remarks/>
    [Serializable]
    public partial class TimeSerieOutput
    {
        /// <remarks/>
        public TimeSerieOutputEntries Entries { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public string LocationId { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public string ParameterId { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public DateTime ForecastDateTime { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public DateTime StartDateTime { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public DateTime EndDateTime { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public double MissVal { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public string Units { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public partial class TimeSerieOutputEntries
    {
        /// <remarks/>
        [XmlElement("TimeSerieEntryOutput")]
        public TimeSerieOutputEntriesTimeSerieEntryOutput[] TimeSerieEntryOutput { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public partial class TimeSerieOutputEntriesTimeSerieEntryOutput
    {
        /// <remarks/>
        public BishopCalculatedSlipPlaneType BishopCalculatedSlipPlane { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public DateTime DateTime { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public double Value { get; set; }
    }

    /// <remarks/>
    [Serializable]
    public partial class BishopCalculatedSlipPlaneType
    {
        /// <remarks/>
        public Point2DType Center { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public double Radius { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public double SafetyFactor { get; set; }
    }
}
