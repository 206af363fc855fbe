using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using Quarovan.Geometry;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Probabilistic;
using Quarovan.Soilbase;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Units;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// A dike location (cross-section): its surface line, segment (soil profiles), water levels,
    /// PL-line parameters, design parameters and scenarios. The surface line in local XZ
    /// coordinates (LocalXZSurfaceLine2) is a copy of the global one with X along the line.
    /// </summary>
    public partial class Location : IDisposable, IVisibleEnabled
    {
        public const double DefaultStabilityShoulderGrowSlope = 1.0 / 3.0;
        public const double DefaultStabilityShoulderGrowDeltaX = 2.0;
        public const double DefaultStabilitySlopeAdaptionDeltaX = 2.0;

        private SurfaceLine2 surfaceLine2;
        private SurfaceLine2 localXzSurfaceLine2;
        private GeometryPoint sheetPilePoint = new GeometryPoint();

        public Location()
        {
            Name = "";
            Description = "";
            PLLineCreationMethod = PLLineCreationMethod.RingtoetsStandard;
            PlLineOffsetBelowDikeTopAtRiver = 0.5;
            PlLineOffsetBelowDikeTopAtPolder = 1.5;
            PlLineOffsetBelowShoulderBaseInside = 0.1;
            PlLineOffsetBelowDikeToeAtPolder = 0.1;
            PLLineOffsetDryBelowDikeTopAtRiver = 0.5;
            PLLineOffsetDryBelowDikeTopAtPolder = 1.5;
            PLLineOffsetDryBelowShoulderBaseInside = 0.1;
            PLLineOffsetDryBelowDikeToeAtPolder = 0.1;
            IntrusionVerticalWaterPressure = IntrusionVerticalWaterPressureType.Standard;
            StabilityShoulderGrowSlope = DefaultStabilityShoulderGrowSlope;
            StabilityShoulderGrowDeltaX = DefaultStabilityShoulderGrowDeltaX;
            StabilitySlopeAdaptionDeltaX = DefaultStabilitySlopeAdaptionDeltaX;
            LocalXZSheetPilePoint = new GeometryPoint();
            ModelFactors = new ModelFactors();
            SoilList = new SoilList();
        }

        public Location(string name) : this()
        {
            Name = name;
        }

        [PropertyOrder(0, 0)]
        [Label("Name")]
        public string Name { get; set; }

        [Browsable(false)]
        public string Description { get; set; }

        [Browsable(false)]
        public string DikeRingId { get; set; }

        [Browsable(false)]
        public string SegmentId { get; set; }

        [Unit(UnitType.Length)]
        [Format("F3")]
        [Label("X")]
        public double XRd { get; set; }

        [Unit(UnitType.Length)]
        [Format("F3")]
        [Label("Y")]
        public double YRd { get; set; }

        [Browsable(false)]
        public DamType DamType { get; set; }

        [Browsable(false)]
        public DamProjectType DamProjectType { get; set; }

        [Browsable(false)]
        public Segment Segment { get; set; }

        /// <summary>
        /// The surface line in global coordinates. Setting it drops the local copy, which is made
        /// again when asked for.
        /// </summary>
        [Browsable(false)]
        public SurfaceLine2 SurfaceLine2
        {
            get => surfaceLine2;
            set
            {
                if (ReferenceEquals(surfaceLine2, value))
                {
                    return;
                }
                surfaceLine2 = value;
                DisposeLocalSurfaceLine();
            }
        }

        /// <summary>
        /// The surface line in local XZ coordinates: a full copy of SurfaceLine2 (no point shared)
        /// with X the distance along the line from its first point and Y 0. Null without a
        /// surface line.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public SurfaceLine2 LocalXZSurfaceLine2
        {
            get
            {
                if (localXzSurfaceLine2 == null && surfaceLine2 != null)
                {
                    localXzSurfaceLine2 = CreateLocalXzSurfaceLine(surfaceLine2);
                    AreLocalXZObjectsCreated = true;
                }
                return localXzSurfaceLine2;
            }
            set
            {
                localXzSurfaceLine2 = value;
            }
        }

        [Browsable(false)]
        public bool AreLocalXZObjectsCreated { get; set; }

        [Browsable(false)]
        [XmlIgnore]
        public GeometryPoint SheetPilePoint
        {
            get => sheetPilePoint;
            set => sheetPilePoint = value ?? new GeometryPoint();
        }

        [Browsable(false)]
        public double SheetPilePointX
        {
            get => sheetPilePoint.X;
            set => sheetPilePoint.X = value;
        }

        [Browsable(false)]
        public double SheetPilePointY
        {
            get => sheetPilePoint.Y;
            set => sheetPilePoint.Y = value;
        }

        [Browsable(false)]
        public double SheetPilePointZ
        {
            get => sheetPilePoint.Z;
            set => sheetPilePoint.Z = value;
        }

        [Browsable(false)]
        [XmlIgnore]
        public GeometryPoint LocalXZSheetPilePoint { get; set; }

        [Unit(UnitType.Length)]
        public double SheetPileLength { get; set; }

        [Unit(UnitType.Length)]
        public double RwBankProtectionBottomLevel { get; set; }

        [Browsable(false)]
        public bool IsUseOriginalPLLineAssignments { get; set; }

        [Unit(UnitType.Length)]
        public double PenetrationLength { get; set; }

        [Unit(UnitType.Pressure)]
        [Format("F2")]
        [Label("Traffic load")]
        public double TrafficLoad { get; set; }

        [Unit(UnitType.Angle)]
        [Format("F2")]
        [Label("Traffic load distribution angle")]
        public double? TrafficLoadDistributionAngle { get; set; }

        [Label("PL-line creation method")]
        public PLLineCreationMethod PLLineCreationMethod { get; set; }

        [Unit(UnitType.Length)] public double PlLineOffsetBelowDikeTopAtRiver { get; set; }
        [Unit(UnitType.Length)] public double PlLineOffsetBelowDikeTopAtPolder { get; set; }
        [Unit(UnitType.Length)] public double PlLineOffsetBelowShoulderBaseInside { get; set; }
        [Unit(UnitType.Length)] public double PlLineOffsetBelowDikeToeAtPolder { get; set; }
        [Unit(UnitType.Length)] public double PLLineOffsetDryBelowDikeTopAtRiver { get; set; }
        [Unit(UnitType.Length)] public double PLLineOffsetDryBelowDikeTopAtPolder { get; set; }
        [Unit(UnitType.Length)] public double PLLineOffsetDryBelowShoulderBaseInside { get; set; }
        [Unit(UnitType.Length)] public double PLLineOffsetDryBelowDikeToeAtPolder { get; set; }
        public bool? UsePlLineOffsetBelowDikeCrestMiddle { get; set; }
        [Unit(UnitType.Length)] public double? PlLineOffsetBelowDikeCrestMiddle { get; set; }
        public bool? UsePlLineOffsetFactorBelowShoulderCrest { get; set; }
        public double? PlLineOffsetFactorBelowShoulderCrest { get; set; }
        public bool? UsePlLineOffsetDryBelowDikeCrestMiddle { get; set; }
        [Unit(UnitType.Length)] public double? PlLineOffsetDryBelowDikeCrestMiddle { get; set; }
        public bool? UsePlLineOffsetDryFactorBelowShoulderCrest { get; set; }
        public double? PlLineOffsetDryFactorBelowShoulderCrest { get; set; }

        public IntrusionVerticalWaterPressureType IntrusionVerticalWaterPressure { get; set; }

        [Format("F3")]
        [Label("Shoulder grow slope")]
        public double StabilityShoulderGrowSlope { get; set; }

        [Unit(UnitType.Length)]
        [Format("F2")]
        [Label("Shoulder grow delta X")]
        public double StabilityShoulderGrowDeltaX { get; set; }

        [Unit(UnitType.Length)]
        [Format("F2")]
        [Label("Slope adaption delta X")]
        public double StabilitySlopeAdaptionDeltaX { get; set; }

        [Unit(UnitType.Length)] public double PolderLevel { get; set; }
        [Unit(UnitType.Length)] public double PolderLevelLow { get; set; }
        [Unit(UnitType.Length)] public double RiverLevel { get; set; }
        [Unit(UnitType.Length)] public double? HeadPL2 { get; set; }
        [Unit(UnitType.Length)] public double? HeadPl3 { get; set; }
        [Unit(UnitType.Length)] public double? HeadPl4 { get; set; }
        [Unit(UnitType.Length)] public double DredgingDepth { get; set; }
        public double GrassQuality { get; set; }
        public double Direction { get; set; }
        [Unit(UnitType.Length)] public double XSoilGeometry2DOrigin { get; set; }
        public SoilType DikeMaterialType { get; set; }

        [Label("Dike embankment material")]
        public string DikeEmbankmentMaterial { get; set; }

        [Label("Shoulder embankment material")]
        public string ShoulderEmbankmentMaterial { get; set; }

        public double DampingFactorPL3 { get; set; }
        public double DampingFactorPL4 { get; set; }
        public double SlopeDampingPiezometricHeightPolderSide { get; set; }
        [Unit(UnitType.Length)] public double BoezemLevelTp { get; set; }
        [Unit(UnitType.Length)] public double BoezemLevelHbp { get; set; }
        [Unit(UnitType.Length)] public double BoezemLevelLbp { get; set; }

        [Unit(UnitType.Length)]
        [Format("F2")]
        [Label("Minimal circle depth")]
        public double MinimalCircleDepth { get; set; }

        [Unit(UnitType.Length)] public double LevelReductionInside { get; set; }
        [Unit(UnitType.Length)] public double LevelReductionOutside { get; set; }
        public DistributionType LayerHeightDistribution { get; set; }
        public double LayerHeightDeviation { get; set; }
        [Unit(UnitType.Length)] public double DistanceToEntryPoint { get; set; }
        public double DetrimentFactor { get; set; }

        [Label("Zone type")]
        public MStabZonesType StabilityZoneType { get; set; }

        [Unit(UnitType.Length)] public double DikeTableHeight { get; set; }

        // Zones of the stability calculation.
        public double ForbiddenZoneFactor { get; set; } = 1.0;
        [Unit(UnitType.Length)] public double ZoneAreaRestSlopeCrestWidth { get; set; } = 3.0;

        // Design: how the dike may be adapted, and the new dimensions given for it.
        public StabilityDesignMethod StabilityDesignMethod { get; set; }
        public double SlopeAdaptionStartCotangent { get; set; } = 3.0;
        public double SlopeAdaptionEndCotangent { get; set; } = 6.0;
        public double SlopeAdaptionStepCotangent { get; set; } = 0.5;
        public bool UseNewDikeTopWidth { get; set; }
        [Unit(UnitType.Length)] public double NewDikeTopWidth { get; set; }
        public bool UseNewDikeSlopeInside { get; set; }
        public double NewDikeSlopeInside { get; set; }
        public bool UseNewDikeSlopeOutside { get; set; }
        public double NewDikeSlopeOutside { get; set; }
        public bool UseNewShoulderTopSlope { get; set; }
        public double NewShoulderTopSlope { get; set; }
        public bool UseNewShoulderBaseSlope { get; set; }
        public double NewShoulderBaseSlope { get; set; }
        public bool UseNewMaxHeightShoulderAsFraction { get; set; }
        public double NewMaxHeightShoulderAsFraction { get; set; }
        public bool UseNewMinDistanceDikeToeStartDitch { get; set; }
        [Unit(UnitType.Length)] public double NewMinDistanceDikeToeStartDitch { get; set; }
        public bool UseNewDitchDefinition { get; set; }
        [Unit(UnitType.Length)] public double NewWidthDitchBottom { get; set; }
        [Unit(UnitType.Length)] public double NewDepthDitch { get; set; }
        public double NewSlopeAngleDitch { get; set; }

        [Browsable(false)]
        public ModelFactors ModelFactors { get; set; }

        /// <summary>
        /// The scenarios (load cases) of the location; each knows this location.
        /// </summary>
        [Browsable(false)]
        public List<Scenario> Scenarios { get; } = new List<Scenario>();

        [Browsable(false)]
        public string SoildatabaseName { get; set; }

        /// <summary>
        /// The soil database named by SoildatabaseName (read once per name); null without a name.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public SoilbaseDB SoilbaseDB => string.IsNullOrEmpty(SoildatabaseName) ? null : SoilbaseDB.Create(SoildatabaseName);

        [Browsable(false)]
        [XmlIgnore]
        public SoilList SoilList { get; set; }

        [Browsable(false)]
        public string MapForSoilGeometries2D { get; set; }

        /// <summary>
        /// The dike's gauges and the PL-lines defined by them (given by the dike), and the value
        /// that marks a missing gauge reading.
        /// </summary>
        [Browsable(false)] [XmlIgnore] public IList<GaugePLLine> GaugePLLines { get; set; }
        [Browsable(false)] [XmlIgnore] public IList<Gauge> Gauges { get; set; }
        [Browsable(false)] [XmlIgnore] public double GaugeMissVal { get; set; }

        /// <summary>
        /// The soil of the dike embankment, by its name in the soil list; null when not found.
        /// </summary>
        public Soil GetDikeEmbankmentSoil()
        {
            return SoilList != null && !string.IsNullOrEmpty(DikeEmbankmentMaterial) ? SoilList.GetSoilByName(DikeEmbankmentMaterial) : null;
        }

        /// <summary>
        /// The PL-line parameters of this location, for a PLLinesCreator.
        /// </summary>
        public ModelParametersForPLLines CreateModelParametersForPLLines()
        {
            return new ModelParametersForPLLines
            {
                PenetrationLength = PenetrationLength,
                DampingFactorPL3 = DampingFactorPL3,
                DampingFactorPL4 = DampingFactorPL4,
                PLLineCreationMethod = PLLineCreationMethod
            };
        }

        /// <summary>
        /// The parameters that can be given per location in a data source, as name and value
        /// (numbers with "." as decimal separator); SetParameterFromNameValuePair reads them back.
        /// </summary>
        public Dictionary<string, string> GetParametersAsNameValuePairs()
        {
            var pairs = new Dictionary<string, string>();
            foreach (var property in NameValueProperties)
            {
                var value = property.GetValue(this, null);
                if (value != null)
                {
                    pairs.Add(property.Name, Convert.ToString(value, CultureInfo.InvariantCulture));
                }
            }
            return pairs;
        }

        public void SetParameterFromNameValuePair(string parameterName, string parameterValue)
        {
            var property = NameValueProperties.FirstOrDefault(p => p.Name.Equals(parameterName, StringComparison.OrdinalIgnoreCase));
            if (property == null)
            {
                return;
            }
            var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            object value = string.IsNullOrEmpty(parameterValue) && type != typeof(string) ? null
                : type.IsEnum ? Enum.Parse(type, parameterValue, true)
                : Convert.ChangeType(parameterValue, type, CultureInfo.InvariantCulture);
            if (value != null || Nullable.GetUnderlyingType(property.PropertyType) != null || !property.PropertyType.IsValueType)
            {
                property.SetValue(this, value, null);
            }
        }

        private static IEnumerable<System.Reflection.PropertyInfo> NameValueProperties =>
            typeof(Location).GetProperties().Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 &&
                (Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType) is Type t &&
                (t.IsPrimitive || t.IsEnum || t == typeof(string)) && p.Name != nameof(Name) &&
                p.Name != nameof(AreLocalXZObjectsCreated));

        public bool IsVisible(string property)
        {
            return true;
        }

        public bool IsEnabled(string property)
        {
            return true;
        }

        public override string ToString()
        {
            return Name;
        }

        public void Dispose()
        {
            DisposeLocalSurfaceLine();
        }

        private void DisposeLocalSurfaceLine()
        {
            if (localXzSurfaceLine2 != null)
            {
                localXzSurfaceLine2.Dispose();
                localXzSurfaceLine2 = null;
            }
            AreLocalXZObjectsCreated = false;
        }

        /// <summary>
        /// Copies the surface line with X the distance along it (in the XY plane) from its first
        /// point, Y 0 and Z kept. A line whose points all have Y 0 keeps its X values.
        /// </summary>
        private static SurfaceLine2 CreateLocalXzSurfaceLine(SurfaceLine2 source)
        {
            var local = source.FullDeepClone();
            var points = local.Geometry.Points;
            if (points.Count == 0 || points.All(p => p.Y == 0))
            {
                return local;
            }
            var first = source.Geometry.Points[0];
            for (int i = 0; i < points.Count; i++)
            {
                var original = source.Geometry.Points[i];
                var dx = original.X - first.X;
                var dy = original.Y - first.Y;
                points[i].SetXYZ(Math.Sqrt(dx * dx + dy * dy), 0, original.Z);
            }
            return local;
        }
    }
}
