namespace Quarovan.DamEngine.Io.XmlInput
{
    using System;
    using System.Xml.Serialization;

    // The types that Input refers to, in the style of the xsd-generated classes beside this file.
    // They hold the names that tie the input together (location, surface line, segment, profile
    // and soil); further members join with the code that fills them.

    /// <remarks/>
    [Serializable]
    public partial class Location
    {
        /// <remarks/>
        public LocationModelFactors ModelFactors { get; set; }

        /// <remarks/>
        public LocationAssesmentRegionalOptions AssesmentRegionalOptions { get; set; }

        /// <remarks/>
        public LocationModelParametersForPlLines ModelParametersForPlLines { get; set; }

        /// <remarks/>
        public LocationStabilityOptions StabilityOptions { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public string Name { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public string SurfaceLineName { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public string SegmentName { get; set; }

        /// <remarks/>
        [XmlArrayItem("DesignScenario", IsNullable = false)]
        public LocationDesignScenario[] DesignScenarios { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public double PolderLevel { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public double DampingFactorPl3 { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public string DikeEmbankmentMaterial { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public partial class LocationDesignScenario
    {
        /// <remarks/>
        [XmlAttribute]
        public string Id { get; set; }

        /// <remarks/>
        public LocationModelFactors ModelFactors { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public double RiverLevel { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public double HeadPl3 { get; set; }

        /// <remarks/>
        [XmlIgnore]
        public bool HeadPl3Specified { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public partial class LocationModelParametersForPlLines
    {
        /// <remarks/>
        [XmlAttribute]
        public double PenetrationLength { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public partial class LocationStabilityOptions
    {
        /// <remarks/>
        [XmlAttribute]
        public double TrafficLoad { get; set; }

        /// <remarks/>
        [XmlIgnore]
        public bool TrafficLoadSpecified { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public double TrafficLoadDistributionAngle { get; set; }

        /// <remarks/>
        [XmlIgnore]
        public bool TrafficLoadDistributionAngleSpecified { get; set; }
    }

    /// <remarks/>
    [Serializable]
    public partial class SurfaceLine
    {
        /// <remarks/>
        [XmlArrayItem("Point", IsNullable = false)]
        public SurfaceLinePoint[] Points { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public string Name { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public partial class SurfaceLinePoint
    {
        /// <remarks/>
        [XmlAttribute]
        public double X { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public double Z { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public int PointType { get; set; }
    }

    /// <remarks/>
    [Serializable]
    public partial class Soil
    {
        /// <remarks/>
        [XmlAttribute]
        public string Name { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public SoilDilatancyType DilatancyType { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public double AbovePhreaticLevel { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public double BelowPhreaticLevel { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public double Cohesion { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public double FrictionAngle { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public double PermeabKx { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public double DiameterD50 { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public double DiameterD70 { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public double WhitesConstant { get; set; }

        /// <remarks/>
        [XmlIgnore]
        public bool WhitesConstantSpecified { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public double BeddingAngle { get; set; }

        /// <remarks/>
        [XmlIgnore]
        public bool BeddingAngleSpecified { get; set; }
    }

    /// <remarks/>
    [Serializable]
    public partial class Segment
    {
        /// <remarks/>
        [XmlArrayItem("SoilGeometryProbability", IsNullable = false)]
        public SegmentSoilGeometryProbability[] SoilGeometryProbabilities { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public string Name { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public partial class SegmentSoilGeometryProbability
    {
        /// <remarks/>
        [XmlAttribute]
        public string SoilProfileName { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public double Probability { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public InputFailureMechanismSystemType SegmentFailureMechanismType { get; set; }

        /// <remarks/>
        [XmlIgnore]
        public bool SegmentFailureMechanismTypeSpecified { get; set; }
    }

    /// <remarks/>
    [Serializable]
    public partial class SoilProfile1D
    {
        /// <remarks/>
        [XmlArrayItem("Layer1D", IsNullable = false)]
        public SoilProfile1DLayer1D[] Layers1D { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public string Name { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public double BottomLevel { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public partial class SoilProfile1DLayer1D
    {
        /// <remarks/>
        [XmlAttribute]
        public string Name { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public string SoilName { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public double TopLevel { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public bool IsAquifer { get; set; }
    }

    /// <remarks/>
    [Serializable]
    public partial class SoilProfile2D
    {
        /// <remarks/>
        [XmlAttribute]
        public string Name { get; set; }
    }

    /// <remarks/>
    [Serializable]
    public partial class StabilityParameters
    {
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public partial class InputSensorData
    {
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public partial class InputTrafficLoadDegreeOfConsolidation
    {
        /// <remarks/>
        [XmlAttribute]
        public string SoilName { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public double DegreeOfConsolidation { get; set; }
    }

    /// <remarks/>
    [Serializable]
    public partial class TimeSerie
    {
        /// <remarks/>
        public TimeSerieTimeStep TimeStep { get; set; }

        /// <remarks/>
        public TimeSerieEntries Entries { get; set; }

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
    public partial class TimeSerieEntries
    {
        /// <remarks/>
        [XmlElement("TimeSerieEntry")]
        public TimeSerieEntriesTimeSerieEntry[] TimeSerieEntry { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public partial class TimeSerieEntriesTimeSerieEntry
    {
        /// <remarks/>
        public TimeSerieEntriesTimeSerieEntryStochastValue StochastValue { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public DateTime DateTime { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public double Value { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public enum InputDamProjectType
    {
        /// <remarks/>
        Design,

        /// <remarks/>
        Operational,
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public enum InputFailureMechanismSystemType
    {
        /// <remarks/>
        StabilityInside,

        /// <remarks/>
        StabilityOutside,

        /// <remarks/>
        Piping,
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public enum InputPipingModelType
    {
        /// <remarks/>
        Bligh,

        /// <remarks/>
        SellmeijerVnk,

        /// <remarks/>
        Wti2017,
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public enum InputStabilityModelType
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
    [XmlType(AnonymousType = true)]
    public enum InputAnalysisType
    {
        /// <remarks/>
        NoAdaption,

        /// <remarks/>
        AdaptGeometry,
    }
}
