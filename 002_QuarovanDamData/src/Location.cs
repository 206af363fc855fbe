/*
 * Holds one dike location's data and keeps its derived objects in step with it. Most settable
 * values go through setters that call DataEventPublisher.BeforeChange before the assignment and
 * AfterChange after it; the auto-properties raise no events. Setting a different surface line
 * disposes the cached local XZ copy, and the next read of LocalXZSurfaceLine2 rebuilds it from the
 * global line. Primitive, enum and string properties can be exported to name/value text pairs and
 * read back one pair at a time by reflection. Dispose releases only the local copy.
 */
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
using Quarovan.Standard.EventPublisher;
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
        /// <summary>
        /// Defaults the constructor assigns to the three stability design properties; 1.0 / 3.0
        /// shows as 0.333 under the F3 format of StabilityShoulderGrowSlope.
        /// </summary>
        public const double DefaultStabilityShoulderGrowSlope = 1.0 / 3.0;
        public const double DefaultStabilityShoulderGrowDeltaX = 2.0;
        public const double DefaultStabilitySlopeAdaptionDeltaX = 2.0;

        /// <summary>
        /// Global surface line; only the SurfaceLine2 setter replaces it, and that setter drops the
        /// local copy built from it.
        /// </summary>
        private SurfaceLine2 surfaceLine2;
        /// <summary>
        /// Cached local XZ copy of surfaceLine2. Null means it was never built or was disposed, and
        /// the LocalXZSurfaceLine2 getter then rebuilds it.
        /// </summary>
        private SurfaceLine2 localXzSurfaceLine2;
        /// <summary>
        /// Starts as a point object, and the SheetPilePoint setter swaps null for a new point, so
        /// SheetPilePointX/Y/Z never read through null.
        /// </summary>
        private GeometryPoint sheetPilePoint = new GeometryPoint();
        private string name;
        private double xRd;
        private double yRd;
        private double sheetPileLength;
        private double rwBankProtectionBottomLevel;
        private double penetrationLength;
        private double trafficLoad;
        /// <summary>
        /// Nullable and not set by the constructor, so it starts null and is left out of
        /// GetParametersAsNameValuePairs until given a value.
        /// </summary>
        private double? trafficLoadDistributionAngle;
        private PLLineCreationMethod plLineCreationMethod;
        private double plLineOffsetBelowDikeTopAtRiver;
        private double plLineOffsetBelowDikeTopAtPolder;
        private double plLineOffsetBelowShoulderBaseInside;
        private double plLineOffsetBelowDikeToeAtPolder;
        private double plLineOffsetDryBelowDikeTopAtRiver;
        private double plLineOffsetDryBelowDikeTopAtPolder;
        private double plLineOffsetDryBelowShoulderBaseInside;
        private double plLineOffsetDryBelowDikeToeAtPolder;
        /// <summary>
        /// Each optional offset has a nullable "use" flag and a nullable value. The constructor
        /// sets neither, so all eight start null.
        /// </summary>
        private bool? usePlLineOffsetBelowDikeCrestMiddle;
        private double? plLineOffsetBelowDikeCrestMiddle;
        private bool? usePlLineOffsetFactorBelowShoulderCrest;
        private double? plLineOffsetFactorBelowShoulderCrest;
        private bool? usePlLineOffsetDryBelowDikeCrestMiddle;
        private double? plLineOffsetDryBelowDikeCrestMiddle;
        private bool? usePlLineOffsetDryFactorBelowShoulderCrest;
        private double? plLineOffsetDryFactorBelowShoulderCrest;
        private IntrusionVerticalWaterPressureType intrusionVerticalWaterPressure;
        private double stabilityShoulderGrowSlope;
        private double stabilityShoulderGrowDeltaX;
        private double stabilitySlopeAdaptionDeltaX;
        private double polderLevel;
        private double polderLevelLow;
        private double riverLevel;
        private double? headPL2;
        private double? headPl3;
        private double? headPl4;
        private double dredgingDepth;
        private double grassQuality;
        private double direction;
        private double xSoilGeometry2DOrigin;
        private SoilType dikeMaterialType;
        private string dikeEmbankmentMaterial;
        private string shoulderEmbankmentMaterial;
        private double dampingFactorPL3;
        private double dampingFactorPL4;
        private double slopeDampingPiezometricHeightPolderSide;
        private double boezemLevelTp;
        private double boezemLevelHbp;
        private double boezemLevelLbp;
        private double minimalCircleDepth;
        private double levelReductionInside;
        private double levelReductionOutside;
        private DistributionType layerHeightDistribution;
        private double layerHeightDeviation;
        private double distanceToEntryPoint;
        private double detrimentFactor;
        private MStabZonesType stabilityZoneType;
        private double dikeTableHeight;
        /// <summary>
        /// These initializers assign fields directly, so unlike the constructor's setter calls they
        /// raise no DataEventPublisher events.
        /// </summary>
        private double forbiddenZoneFactor = 1.0;
        private double zoneAreaRestSlopeCrestWidth = 3.0;
        private StabilityDesignMethod stabilityDesignMethod;
        private double slopeAdaptionStartCotangent = 3.0;
        private double slopeAdaptionEndCotangent = 6.0;
        private double slopeAdaptionStepCotangent = 0.5;
        private bool useNewDikeTopWidth;
        private double newDikeTopWidth;
        private bool useNewDikeSlopeInside;
        private double newDikeSlopeInside;
        private bool useNewDikeSlopeOutside;
        private double newDikeSlopeOutside;
        private bool useNewShoulderTopSlope;
        private double newShoulderTopSlope;
        private bool useNewShoulderBaseSlope;
        private double newShoulderBaseSlope;
        private bool useNewMaxHeightShoulderAsFraction;
        private double newMaxHeightShoulderAsFraction;
        private bool useNewMinDistanceDikeToeStartDitch;
        private double newMinDistanceDikeToeStartDitch;
        private bool useNewDitchDefinition;
        private double newWidthDitchBottom;
        private double newDepthDitch;
        private double newSlopeAngleDitch;

        /// <summary>
        /// Assigns the defaults through the property setters, so each one raises
        /// BeforeChange/AfterChange for the new object. Properties not named here keep their type
        /// defaults, for example PolderLevel 0 and HeadPl3 null.
        /// </summary>
        public Location()
        {
            // An empty name rather than null, so ToString of a default-built location returns "".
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
            // LocalXZSheetPilePoint has no null guard in its setter, so it is given a point here.
            LocalXZSheetPilePoint = new GeometryPoint();
            ModelFactors = new ModelFactors();
            // GetDikeEmbankmentSoil looks soils up in this list, and it is empty until filled.
            SoilList = new SoilList();
        }

        /// <summary>
        /// Runs the default constructor first and then replaces the "" name. The given name is
        /// stored as it is, null included, and each assignment raises its own pair of change
        /// events.
        /// </summary>
        public Location(string name) : this()
        {
            Name = name;
        }

        /// <summary>
        /// The pattern used by most properties below: BeforeChange, then the field assignment, then
        /// AfterChange, all with the property's name. Name itself is left out of the name/value
        /// parameters.
        /// </summary>
        [PropertyOrder(0, 0)]
        [Label("Name")]
        public string Name { get => name; set { DataEventPublisher.BeforeChange(this, nameof(Name)); name = value; DataEventPublisher.AfterChange(this, nameof(Name)); } }

        /// <summary>
        /// Description, DikeRingId and SegmentId are plain auto-properties, so setting them raises
        /// no change events. They are strings, so the name/value pairs still include them.
        /// </summary>
        [Browsable(false)]
        public string Description { get; set; }

        [Browsable(false)]
        public string DikeRingId { get; set; }

        [Browsable(false)]
        public string SegmentId { get; set; }

        /// <summary>
        /// Coordinates of the location in the map's coordinate system, shown with three decimals.
        /// The shape file importer fills them from the feature's point.
        /// </summary>
        [Unit(UnitType.Length)]
        [Format("F3")]
        [Label("X")]
        public double XRd { get => xRd; set { DataEventPublisher.BeforeChange(this, nameof(XRd)); xRd = value; DataEventPublisher.AfterChange(this, nameof(XRd)); } }

        [Unit(UnitType.Length)]
        [Format("F3")]
        [Label("Y")]
        public double YRd { get => yRd; set { DataEventPublisher.BeforeChange(this, nameof(YRd)); yRd = value; DataEventPublisher.AfterChange(this, nameof(YRd)); } }

        /// <summary>
        /// Auto-property without change events. The shape file importer sets it to the caller's
        /// type and then to the parsed "damtype" field when that parses.
        /// </summary>
        [Browsable(false)]
        public DamType DamType { get; set; }

        [Browsable(false)]
        public DamProjectType DamProjectType { get; set; }

        /// <summary>
        /// The segment holds the soil profiles. Because it is not a primitive, enum or string, it
        /// is not a name/value parameter.
        /// </summary>
        [Browsable(false)]
        public Segment Segment { get; set; }

        /// <summary>
        /// The surface line in global coordinates. Setting it drops the local copy, which is made
        /// again when asked for.
        /// </summary>
        [Browsable(false)]
        public SurfaceLine2 SurfaceLine2
        {
            // Returns the stored global line; reading it never builds or touches the local copy.
            get => surfaceLine2;
            set
            {
                // Assigning the instance already held keeps the cached local copy. Any other
                // value, null included, disposes it.
                if (ReferenceEquals(surfaceLine2, value))
                {
                    return;
                }
                surfaceLine2 = value;
                // Also resets AreLocalXZObjectsCreated to false. This setter raises no change
                // events.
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
            // Lazy build. Only when no copy is cached and a global line exists is a copy made and
            // AreLocalXZObjectsCreated set to true.
            get
            {
                if (localXzSurfaceLine2 == null && surfaceLine2 != null)
                {
                    localXzSurfaceLine2 = CreateLocalXzSurfaceLine(surfaceLine2);
                    AreLocalXZObjectsCreated = true;
                }
                // With no global line this returns whatever was last assigned through the setter,
                // or null.
                return localXzSurfaceLine2;
            }
            set
            {
                // Stores the given line as the cached copy and leaves AreLocalXZObjectsCreated as
                // it is. A later SurfaceLine2 change or Dispose disposes it like a built copy.
                localXzSurfaceLine2 = value;
            }
        }

        /// <summary>
        /// Set to true by the LocalXZSurfaceLine2 getter when it builds a copy and to false by
        /// DisposeLocalSurfaceLine. It is left out of the name/value parameters.
        /// </summary>
        [Browsable(false)]
        public bool AreLocalXZObjectsCreated { get; set; }

        /// <summary>
        /// Excluded from XML. The point's coordinates are stored through SheetPilePointX/Y/Z
        /// instead.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public GeometryPoint SheetPilePoint
        {
            get => sheetPilePoint;
            // The reference is stored as given, so the X/Y/Z properties below read and write that
            // same object.
            set => sheetPilePoint = value ?? new GeometryPoint();
        }

        /// <summary>
        /// Writes into the current point object rather than replacing it. These three doubles are
        /// also name/value parameters.
        /// </summary>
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

        /// <summary>
        /// Excluded from XML, and unlike SheetPilePoint it accepts null.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public GeometryPoint LocalXZSheetPilePoint { get; set; }

        [Unit(UnitType.Length)]
        public double SheetPileLength { get => sheetPileLength; set { DataEventPublisher.BeforeChange(this, nameof(SheetPileLength)); sheetPileLength = value; DataEventPublisher.AfterChange(this, nameof(SheetPileLength)); } }

        [Unit(UnitType.Length)]
        public double RwBankProtectionBottomLevel { get => rwBankProtectionBottomLevel; set { DataEventPublisher.BeforeChange(this, nameof(RwBankProtectionBottomLevel)); rwBankProtectionBottomLevel = value; DataEventPublisher.AfterChange(this, nameof(RwBankProtectionBottomLevel)); } }

        /// <summary>
        /// Auto-property without events. As a bool it is exported and read back as a name/value
        /// pair.
        /// </summary>
        [Browsable(false)]
        public bool IsUseOriginalPLLineAssignments { get; set; }

        [Unit(UnitType.Length)]
        public double PenetrationLength { get => penetrationLength; set { DataEventPublisher.BeforeChange(this, nameof(PenetrationLength)); penetrationLength = value; DataEventPublisher.AfterChange(this, nameof(PenetrationLength)); } }

        /// <summary>
        /// Shown with two decimals in pressure units. Exported with "." as the decimal separator,
        /// for example 12.5 becomes "12.5".
        /// </summary>
        [Unit(UnitType.Pressure)]
        [Format("F2")]
        [Label("Traffic load")]
        public double TrafficLoad { get => trafficLoad; set { DataEventPublisher.BeforeChange(this, nameof(TrafficLoad)); trafficLoad = value; DataEventPublisher.AfterChange(this, nameof(TrafficLoad)); } }

        [Unit(UnitType.Angle)]
        [Format("F2")]
        [Label("Traffic load distribution angle")]
        public double? TrafficLoadDistributionAngle { get => trafficLoadDistributionAngle; set { DataEventPublisher.BeforeChange(this, nameof(TrafficLoadDistributionAngle)); trafficLoadDistributionAngle = value; DataEventPublisher.AfterChange(this, nameof(TrafficLoadDistributionAngle)); } }

        /// <summary>
        /// Starts as RingtoetsStandard. Exported as the member name and parsed back
        /// case-insensitively by SetParameterFromNameValuePair.
        /// </summary>
        [Label("PL-line creation method")]
        public PLLineCreationMethod PLLineCreationMethod { get => plLineCreationMethod; set { DataEventPublisher.BeforeChange(this, nameof(PLLineCreationMethod)); plLineCreationMethod = value; DataEventPublisher.AfterChange(this, nameof(PLLineCreationMethod)); } }

        /// <summary>
        /// Wet-condition offsets, defaulting to 0.5, 1.5, 0.1 and 0.1 in the constructor.
        /// </summary>
        [Unit(UnitType.Length)] public double PlLineOffsetBelowDikeTopAtRiver { get => plLineOffsetBelowDikeTopAtRiver; set { DataEventPublisher.BeforeChange(this, nameof(PlLineOffsetBelowDikeTopAtRiver)); plLineOffsetBelowDikeTopAtRiver = value; DataEventPublisher.AfterChange(this, nameof(PlLineOffsetBelowDikeTopAtRiver)); } }
        [Unit(UnitType.Length)] public double PlLineOffsetBelowDikeTopAtPolder { get => plLineOffsetBelowDikeTopAtPolder; set { DataEventPublisher.BeforeChange(this, nameof(PlLineOffsetBelowDikeTopAtPolder)); plLineOffsetBelowDikeTopAtPolder = value; DataEventPublisher.AfterChange(this, nameof(PlLineOffsetBelowDikeTopAtPolder)); } }
        [Unit(UnitType.Length)] public double PlLineOffsetBelowShoulderBaseInside { get => plLineOffsetBelowShoulderBaseInside; set { DataEventPublisher.BeforeChange(this, nameof(PlLineOffsetBelowShoulderBaseInside)); plLineOffsetBelowShoulderBaseInside = value; DataEventPublisher.AfterChange(this, nameof(PlLineOffsetBelowShoulderBaseInside)); } }
        [Unit(UnitType.Length)] public double PlLineOffsetBelowDikeToeAtPolder { get => plLineOffsetBelowDikeToeAtPolder; set { DataEventPublisher.BeforeChange(this, nameof(PlLineOffsetBelowDikeToeAtPolder)); plLineOffsetBelowDikeToeAtPolder = value; DataEventPublisher.AfterChange(this, nameof(PlLineOffsetBelowDikeToeAtPolder)); } }
        /// <summary>
        /// Dry-condition counterparts of the four offsets above, with the same constructor
        /// defaults.
        /// </summary>
        [Unit(UnitType.Length)] public double PLLineOffsetDryBelowDikeTopAtRiver { get => plLineOffsetDryBelowDikeTopAtRiver; set { DataEventPublisher.BeforeChange(this, nameof(PLLineOffsetDryBelowDikeTopAtRiver)); plLineOffsetDryBelowDikeTopAtRiver = value; DataEventPublisher.AfterChange(this, nameof(PLLineOffsetDryBelowDikeTopAtRiver)); } }
        [Unit(UnitType.Length)] public double PLLineOffsetDryBelowDikeTopAtPolder { get => plLineOffsetDryBelowDikeTopAtPolder; set { DataEventPublisher.BeforeChange(this, nameof(PLLineOffsetDryBelowDikeTopAtPolder)); plLineOffsetDryBelowDikeTopAtPolder = value; DataEventPublisher.AfterChange(this, nameof(PLLineOffsetDryBelowDikeTopAtPolder)); } }
        [Unit(UnitType.Length)] public double PLLineOffsetDryBelowShoulderBaseInside { get => plLineOffsetDryBelowShoulderBaseInside; set { DataEventPublisher.BeforeChange(this, nameof(PLLineOffsetDryBelowShoulderBaseInside)); plLineOffsetDryBelowShoulderBaseInside = value; DataEventPublisher.AfterChange(this, nameof(PLLineOffsetDryBelowShoulderBaseInside)); } }
        [Unit(UnitType.Length)] public double PLLineOffsetDryBelowDikeToeAtPolder { get => plLineOffsetDryBelowDikeToeAtPolder; set { DataEventPublisher.BeforeChange(this, nameof(PLLineOffsetDryBelowDikeToeAtPolder)); plLineOffsetDryBelowDikeToeAtPolder = value; DataEventPublisher.AfterChange(this, nameof(PLLineOffsetDryBelowDikeToeAtPolder)); } }
        /// <summary>
        /// While null these are skipped when exporting. An empty text value sets them back to null.
        /// </summary>
        public bool? UsePlLineOffsetBelowDikeCrestMiddle { get => usePlLineOffsetBelowDikeCrestMiddle; set { DataEventPublisher.BeforeChange(this, nameof(UsePlLineOffsetBelowDikeCrestMiddle)); usePlLineOffsetBelowDikeCrestMiddle = value; DataEventPublisher.AfterChange(this, nameof(UsePlLineOffsetBelowDikeCrestMiddle)); } }
        [Unit(UnitType.Length)] public double? PlLineOffsetBelowDikeCrestMiddle { get => plLineOffsetBelowDikeCrestMiddle; set { DataEventPublisher.BeforeChange(this, nameof(PlLineOffsetBelowDikeCrestMiddle)); plLineOffsetBelowDikeCrestMiddle = value; DataEventPublisher.AfterChange(this, nameof(PlLineOffsetBelowDikeCrestMiddle)); } }
        public bool? UsePlLineOffsetFactorBelowShoulderCrest { get => usePlLineOffsetFactorBelowShoulderCrest; set { DataEventPublisher.BeforeChange(this, nameof(UsePlLineOffsetFactorBelowShoulderCrest)); usePlLineOffsetFactorBelowShoulderCrest = value; DataEventPublisher.AfterChange(this, nameof(UsePlLineOffsetFactorBelowShoulderCrest)); } }
        public double? PlLineOffsetFactorBelowShoulderCrest { get => plLineOffsetFactorBelowShoulderCrest; set { DataEventPublisher.BeforeChange(this, nameof(PlLineOffsetFactorBelowShoulderCrest)); plLineOffsetFactorBelowShoulderCrest = value; DataEventPublisher.AfterChange(this, nameof(PlLineOffsetFactorBelowShoulderCrest)); } }
        public bool? UsePlLineOffsetDryBelowDikeCrestMiddle { get => usePlLineOffsetDryBelowDikeCrestMiddle; set { DataEventPublisher.BeforeChange(this, nameof(UsePlLineOffsetDryBelowDikeCrestMiddle)); usePlLineOffsetDryBelowDikeCrestMiddle = value; DataEventPublisher.AfterChange(this, nameof(UsePlLineOffsetDryBelowDikeCrestMiddle)); } }
        [Unit(UnitType.Length)] public double? PlLineOffsetDryBelowDikeCrestMiddle { get => plLineOffsetDryBelowDikeCrestMiddle; set { DataEventPublisher.BeforeChange(this, nameof(PlLineOffsetDryBelowDikeCrestMiddle)); plLineOffsetDryBelowDikeCrestMiddle = value; DataEventPublisher.AfterChange(this, nameof(PlLineOffsetDryBelowDikeCrestMiddle)); } }
        public bool? UsePlLineOffsetDryFactorBelowShoulderCrest { get => usePlLineOffsetDryFactorBelowShoulderCrest; set { DataEventPublisher.BeforeChange(this, nameof(UsePlLineOffsetDryFactorBelowShoulderCrest)); usePlLineOffsetDryFactorBelowShoulderCrest = value; DataEventPublisher.AfterChange(this, nameof(UsePlLineOffsetDryFactorBelowShoulderCrest)); } }
        public double? PlLineOffsetDryFactorBelowShoulderCrest { get => plLineOffsetDryFactorBelowShoulderCrest; set { DataEventPublisher.BeforeChange(this, nameof(PlLineOffsetDryFactorBelowShoulderCrest)); plLineOffsetDryFactorBelowShoulderCrest = value; DataEventPublisher.AfterChange(this, nameof(PlLineOffsetDryFactorBelowShoulderCrest)); } }

        /// <summary>
        /// Starts as Standard, set through the setter in the constructor.
        /// </summary>
        public IntrusionVerticalWaterPressureType IntrusionVerticalWaterPressure { get => intrusionVerticalWaterPressure; set { DataEventPublisher.BeforeChange(this, nameof(IntrusionVerticalWaterPressure)); intrusionVerticalWaterPressure = value; DataEventPublisher.AfterChange(this, nameof(IntrusionVerticalWaterPressure)); } }

        /// <summary>
        /// Defaults to DefaultStabilityShoulderGrowSlope.
        /// </summary>
        [Format("F3")]
        [Label("Shoulder grow slope")]
        public double StabilityShoulderGrowSlope { get => stabilityShoulderGrowSlope; set { DataEventPublisher.BeforeChange(this, nameof(StabilityShoulderGrowSlope)); stabilityShoulderGrowSlope = value; DataEventPublisher.AfterChange(this, nameof(StabilityShoulderGrowSlope)); } }

        [Unit(UnitType.Length)]
        [Format("F2")]
        [Label("Shoulder grow delta X")]
        public double StabilityShoulderGrowDeltaX { get => stabilityShoulderGrowDeltaX; set { DataEventPublisher.BeforeChange(this, nameof(StabilityShoulderGrowDeltaX)); stabilityShoulderGrowDeltaX = value; DataEventPublisher.AfterChange(this, nameof(StabilityShoulderGrowDeltaX)); } }

        [Unit(UnitType.Length)]
        [Format("F2")]
        [Label("Slope adaption delta X")]
        public double StabilitySlopeAdaptionDeltaX { get => stabilitySlopeAdaptionDeltaX; set { DataEventPublisher.BeforeChange(this, nameof(StabilitySlopeAdaptionDeltaX)); stabilitySlopeAdaptionDeltaX = value; DataEventPublisher.AfterChange(this, nameof(StabilitySlopeAdaptionDeltaX)); } }

        /// <summary>
        /// No constructor default, so a new location has 0 here. HeadPL2 to HeadPl4 below start
        /// null instead.
        /// </summary>
        [Unit(UnitType.Length)] public double PolderLevel { get => polderLevel; set { DataEventPublisher.BeforeChange(this, nameof(PolderLevel)); polderLevel = value; DataEventPublisher.AfterChange(this, nameof(PolderLevel)); } }
        [Unit(UnitType.Length)] public double PolderLevelLow { get => polderLevelLow; set { DataEventPublisher.BeforeChange(this, nameof(PolderLevelLow)); polderLevelLow = value; DataEventPublisher.AfterChange(this, nameof(PolderLevelLow)); } }
        [Unit(UnitType.Length)] public double RiverLevel { get => riverLevel; set { DataEventPublisher.BeforeChange(this, nameof(RiverLevel)); riverLevel = value; DataEventPublisher.AfterChange(this, nameof(RiverLevel)); } }
        /// <summary>
        /// Because these are nullable, SetParameterFromNameValuePair("HeadPl3", "") clears the
        /// value to null rather than ignoring the pair.
        /// </summary>
        [Unit(UnitType.Length)] public double? HeadPL2 { get => headPL2; set { DataEventPublisher.BeforeChange(this, nameof(HeadPL2)); headPL2 = value; DataEventPublisher.AfterChange(this, nameof(HeadPL2)); } }
        [Unit(UnitType.Length)] public double? HeadPl3 { get => headPl3; set { DataEventPublisher.BeforeChange(this, nameof(HeadPl3)); headPl3 = value; DataEventPublisher.AfterChange(this, nameof(HeadPl3)); } }
        [Unit(UnitType.Length)] public double? HeadPl4 { get => headPl4; set { DataEventPublisher.BeforeChange(this, nameof(HeadPl4)); headPl4 = value; DataEventPublisher.AfterChange(this, nameof(HeadPl4)); } }
        [Unit(UnitType.Length)] public double DredgingDepth { get => dredgingDepth; set { DataEventPublisher.BeforeChange(this, nameof(DredgingDepth)); dredgingDepth = value; DataEventPublisher.AfterChange(this, nameof(DredgingDepth)); } }
        public double GrassQuality { get => grassQuality; set { DataEventPublisher.BeforeChange(this, nameof(GrassQuality)); grassQuality = value; DataEventPublisher.AfterChange(this, nameof(GrassQuality)); } }
        public double Direction { get => direction; set { DataEventPublisher.BeforeChange(this, nameof(Direction)); direction = value; DataEventPublisher.AfterChange(this, nameof(Direction)); } }
        [Unit(UnitType.Length)] public double XSoilGeometry2DOrigin { get => xSoilGeometry2DOrigin; set { DataEventPublisher.BeforeChange(this, nameof(XSoilGeometry2DOrigin)); xSoilGeometry2DOrigin = value; DataEventPublisher.AfterChange(this, nameof(XSoilGeometry2DOrigin)); } }
        /// <summary>
        /// Enum property, so it is exported as its member name.
        /// </summary>
        public SoilType DikeMaterialType { get => dikeMaterialType; set { DataEventPublisher.BeforeChange(this, nameof(DikeMaterialType)); dikeMaterialType = value; DataEventPublisher.AfterChange(this, nameof(DikeMaterialType)); } }

        /// <summary>
        /// Name of a soil in SoilList. GetDikeEmbankmentSoil looks it up.
        /// </summary>
        [Label("Dike embankment material")]
        public string DikeEmbankmentMaterial { get => dikeEmbankmentMaterial; set { DataEventPublisher.BeforeChange(this, nameof(DikeEmbankmentMaterial)); dikeEmbankmentMaterial = value; DataEventPublisher.AfterChange(this, nameof(DikeEmbankmentMaterial)); } }

        [Label("Shoulder embankment material")]
        public string ShoulderEmbankmentMaterial { get => shoulderEmbankmentMaterial; set { DataEventPublisher.BeforeChange(this, nameof(ShoulderEmbankmentMaterial)); shoulderEmbankmentMaterial = value; DataEventPublisher.AfterChange(this, nameof(ShoulderEmbankmentMaterial)); } }

        /// <summary>
        /// Copied with PenetrationLength and PLLineCreationMethod into
        /// CreateModelParametersForPLLines.
        /// </summary>
        public double DampingFactorPL3 { get => dampingFactorPL3; set { DataEventPublisher.BeforeChange(this, nameof(DampingFactorPL3)); dampingFactorPL3 = value; DataEventPublisher.AfterChange(this, nameof(DampingFactorPL3)); } }
        public double DampingFactorPL4 { get => dampingFactorPL4; set { DataEventPublisher.BeforeChange(this, nameof(DampingFactorPL4)); dampingFactorPL4 = value; DataEventPublisher.AfterChange(this, nameof(DampingFactorPL4)); } }
        public double SlopeDampingPiezometricHeightPolderSide { get => slopeDampingPiezometricHeightPolderSide; set { DataEventPublisher.BeforeChange(this, nameof(SlopeDampingPiezometricHeightPolderSide)); slopeDampingPiezometricHeightPolderSide = value; DataEventPublisher.AfterChange(this, nameof(SlopeDampingPiezometricHeightPolderSide)); } }
        [Unit(UnitType.Length)] public double BoezemLevelTp { get => boezemLevelTp; set { DataEventPublisher.BeforeChange(this, nameof(BoezemLevelTp)); boezemLevelTp = value; DataEventPublisher.AfterChange(this, nameof(BoezemLevelTp)); } }
        [Unit(UnitType.Length)] public double BoezemLevelHbp { get => boezemLevelHbp; set { DataEventPublisher.BeforeChange(this, nameof(BoezemLevelHbp)); boezemLevelHbp = value; DataEventPublisher.AfterChange(this, nameof(BoezemLevelHbp)); } }
        [Unit(UnitType.Length)] public double BoezemLevelLbp { get => boezemLevelLbp; set { DataEventPublisher.BeforeChange(this, nameof(BoezemLevelLbp)); boezemLevelLbp = value; DataEventPublisher.AfterChange(this, nameof(BoezemLevelLbp)); } }

        /// <summary>
        /// Shown with two decimals in length units.
        /// </summary>
        [Unit(UnitType.Length)]
        [Format("F2")]
        [Label("Minimal circle depth")]
        public double MinimalCircleDepth { get => minimalCircleDepth; set { DataEventPublisher.BeforeChange(this, nameof(MinimalCircleDepth)); minimalCircleDepth = value; DataEventPublisher.AfterChange(this, nameof(MinimalCircleDepth)); } }

        [Unit(UnitType.Length)] public double LevelReductionInside { get => levelReductionInside; set { DataEventPublisher.BeforeChange(this, nameof(LevelReductionInside)); levelReductionInside = value; DataEventPublisher.AfterChange(this, nameof(LevelReductionInside)); } }
        [Unit(UnitType.Length)] public double LevelReductionOutside { get => levelReductionOutside; set { DataEventPublisher.BeforeChange(this, nameof(LevelReductionOutside)); levelReductionOutside = value; DataEventPublisher.AfterChange(this, nameof(LevelReductionOutside)); } }
        /// <summary>
        /// Enum, exported by member name. The deviation on the next line is a plain double.
        /// </summary>
        public DistributionType LayerHeightDistribution { get => layerHeightDistribution; set { DataEventPublisher.BeforeChange(this, nameof(LayerHeightDistribution)); layerHeightDistribution = value; DataEventPublisher.AfterChange(this, nameof(LayerHeightDistribution)); } }
        public double LayerHeightDeviation { get => layerHeightDeviation; set { DataEventPublisher.BeforeChange(this, nameof(LayerHeightDeviation)); layerHeightDeviation = value; DataEventPublisher.AfterChange(this, nameof(LayerHeightDeviation)); } }
        [Unit(UnitType.Length)] public double DistanceToEntryPoint { get => distanceToEntryPoint; set { DataEventPublisher.BeforeChange(this, nameof(DistanceToEntryPoint)); distanceToEntryPoint = value; DataEventPublisher.AfterChange(this, nameof(DistanceToEntryPoint)); } }
        public double DetrimentFactor { get => detrimentFactor; set { DataEventPublisher.BeforeChange(this, nameof(DetrimentFactor)); detrimentFactor = value; DataEventPublisher.AfterChange(this, nameof(DetrimentFactor)); } }

        /// <summary>
        /// Enum property for the stability zone type.
        /// </summary>
        [Label("Zone type")]
        public MStabZonesType StabilityZoneType { get => stabilityZoneType; set { DataEventPublisher.BeforeChange(this, nameof(StabilityZoneType)); stabilityZoneType = value; DataEventPublisher.AfterChange(this, nameof(StabilityZoneType)); } }

        [Unit(UnitType.Length)] public double DikeTableHeight { get => dikeTableHeight; set { DataEventPublisher.BeforeChange(this, nameof(DikeTableHeight)); dikeTableHeight = value; DataEventPublisher.AfterChange(this, nameof(DikeTableHeight)); } }

        // Zones of the stability calculation.
        public double ForbiddenZoneFactor { get => forbiddenZoneFactor; set { DataEventPublisher.BeforeChange(this, nameof(ForbiddenZoneFactor)); forbiddenZoneFactor = value; DataEventPublisher.AfterChange(this, nameof(ForbiddenZoneFactor)); } }
        /// <summary>
        /// Defaults to 3.0 by the field initializer, which raises no event.
        /// </summary>
        [Unit(UnitType.Length)] public double ZoneAreaRestSlopeCrestWidth { get => zoneAreaRestSlopeCrestWidth; set { DataEventPublisher.BeforeChange(this, nameof(ZoneAreaRestSlopeCrestWidth)); zoneAreaRestSlopeCrestWidth = value; DataEventPublisher.AfterChange(this, nameof(ZoneAreaRestSlopeCrestWidth)); } }

        // Design: how the dike may be adapted, and the new dimensions given for it.
        public StabilityDesignMethod StabilityDesignMethod { get => stabilityDesignMethod; set { DataEventPublisher.BeforeChange(this, nameof(StabilityDesignMethod)); stabilityDesignMethod = value; DataEventPublisher.AfterChange(this, nameof(StabilityDesignMethod)); } }
        /// <summary>
        /// The start, end and step default to 3.0, 6.0 and 0.5 by field initializers.
        /// </summary>
        public double SlopeAdaptionStartCotangent { get => slopeAdaptionStartCotangent; set { DataEventPublisher.BeforeChange(this, nameof(SlopeAdaptionStartCotangent)); slopeAdaptionStartCotangent = value; DataEventPublisher.AfterChange(this, nameof(SlopeAdaptionStartCotangent)); } }
        public double SlopeAdaptionEndCotangent { get => slopeAdaptionEndCotangent; set { DataEventPublisher.BeforeChange(this, nameof(SlopeAdaptionEndCotangent)); slopeAdaptionEndCotangent = value; DataEventPublisher.AfterChange(this, nameof(SlopeAdaptionEndCotangent)); } }
        public double SlopeAdaptionStepCotangent { get => slopeAdaptionStepCotangent; set { DataEventPublisher.BeforeChange(this, nameof(SlopeAdaptionStepCotangent)); slopeAdaptionStepCotangent = value; DataEventPublisher.AfterChange(this, nameof(SlopeAdaptionStepCotangent)); } }
        /// <summary>
        /// Each UseNew flag is stored separately from its value, so switching a flag off keeps the
        /// value for when it is switched on again.
        /// </summary>
        public bool UseNewDikeTopWidth { get => useNewDikeTopWidth; set { DataEventPublisher.BeforeChange(this, nameof(UseNewDikeTopWidth)); useNewDikeTopWidth = value; DataEventPublisher.AfterChange(this, nameof(UseNewDikeTopWidth)); } }
        [Unit(UnitType.Length)] public double NewDikeTopWidth { get => newDikeTopWidth; set { DataEventPublisher.BeforeChange(this, nameof(NewDikeTopWidth)); newDikeTopWidth = value; DataEventPublisher.AfterChange(this, nameof(NewDikeTopWidth)); } }
        public bool UseNewDikeSlopeInside { get => useNewDikeSlopeInside; set { DataEventPublisher.BeforeChange(this, nameof(UseNewDikeSlopeInside)); useNewDikeSlopeInside = value; DataEventPublisher.AfterChange(this, nameof(UseNewDikeSlopeInside)); } }
        public double NewDikeSlopeInside { get => newDikeSlopeInside; set { DataEventPublisher.BeforeChange(this, nameof(NewDikeSlopeInside)); newDikeSlopeInside = value; DataEventPublisher.AfterChange(this, nameof(NewDikeSlopeInside)); } }
        public bool UseNewDikeSlopeOutside { get => useNewDikeSlopeOutside; set { DataEventPublisher.BeforeChange(this, nameof(UseNewDikeSlopeOutside)); useNewDikeSlopeOutside = value; DataEventPublisher.AfterChange(this, nameof(UseNewDikeSlopeOutside)); } }
        public double NewDikeSlopeOutside { get => newDikeSlopeOutside; set { DataEventPublisher.BeforeChange(this, nameof(NewDikeSlopeOutside)); newDikeSlopeOutside = value; DataEventPublisher.AfterChange(this, nameof(NewDikeSlopeOutside)); } }
        public bool UseNewShoulderTopSlope { get => useNewShoulderTopSlope; set { DataEventPublisher.BeforeChange(this, nameof(UseNewShoulderTopSlope)); useNewShoulderTopSlope = value; DataEventPublisher.AfterChange(this, nameof(UseNewShoulderTopSlope)); } }
        public double NewShoulderTopSlope { get => newShoulderTopSlope; set { DataEventPublisher.BeforeChange(this, nameof(NewShoulderTopSlope)); newShoulderTopSlope = value; DataEventPublisher.AfterChange(this, nameof(NewShoulderTopSlope)); } }
        public bool UseNewShoulderBaseSlope { get => useNewShoulderBaseSlope; set { DataEventPublisher.BeforeChange(this, nameof(UseNewShoulderBaseSlope)); useNewShoulderBaseSlope = value; DataEventPublisher.AfterChange(this, nameof(UseNewShoulderBaseSlope)); } }
        public double NewShoulderBaseSlope { get => newShoulderBaseSlope; set { DataEventPublisher.BeforeChange(this, nameof(NewShoulderBaseSlope)); newShoulderBaseSlope = value; DataEventPublisher.AfterChange(this, nameof(NewShoulderBaseSlope)); } }
        public bool UseNewMaxHeightShoulderAsFraction { get => useNewMaxHeightShoulderAsFraction; set { DataEventPublisher.BeforeChange(this, nameof(UseNewMaxHeightShoulderAsFraction)); useNewMaxHeightShoulderAsFraction = value; DataEventPublisher.AfterChange(this, nameof(UseNewMaxHeightShoulderAsFraction)); } }
        public double NewMaxHeightShoulderAsFraction { get => newMaxHeightShoulderAsFraction; set { DataEventPublisher.BeforeChange(this, nameof(NewMaxHeightShoulderAsFraction)); newMaxHeightShoulderAsFraction = value; DataEventPublisher.AfterChange(this, nameof(NewMaxHeightShoulderAsFraction)); } }
        public bool UseNewMinDistanceDikeToeStartDitch { get => useNewMinDistanceDikeToeStartDitch; set { DataEventPublisher.BeforeChange(this, nameof(UseNewMinDistanceDikeToeStartDitch)); useNewMinDistanceDikeToeStartDitch = value; DataEventPublisher.AfterChange(this, nameof(UseNewMinDistanceDikeToeStartDitch)); } }
        [Unit(UnitType.Length)] public double NewMinDistanceDikeToeStartDitch { get => newMinDistanceDikeToeStartDitch; set { DataEventPublisher.BeforeChange(this, nameof(NewMinDistanceDikeToeStartDitch)); newMinDistanceDikeToeStartDitch = value; DataEventPublisher.AfterChange(this, nameof(NewMinDistanceDikeToeStartDitch)); } }
        /// <summary>
        /// One flag covers the three ditch values that follow.
        /// </summary>
        public bool UseNewDitchDefinition { get => useNewDitchDefinition; set { DataEventPublisher.BeforeChange(this, nameof(UseNewDitchDefinition)); useNewDitchDefinition = value; DataEventPublisher.AfterChange(this, nameof(UseNewDitchDefinition)); } }
        [Unit(UnitType.Length)] public double NewWidthDitchBottom { get => newWidthDitchBottom; set { DataEventPublisher.BeforeChange(this, nameof(NewWidthDitchBottom)); newWidthDitchBottom = value; DataEventPublisher.AfterChange(this, nameof(NewWidthDitchBottom)); } }
        [Unit(UnitType.Length)] public double NewDepthDitch { get => newDepthDitch; set { DataEventPublisher.BeforeChange(this, nameof(NewDepthDitch)); newDepthDitch = value; DataEventPublisher.AfterChange(this, nameof(NewDepthDitch)); } }
        public double NewSlopeAngleDitch { get => newSlopeAngleDitch; set { DataEventPublisher.BeforeChange(this, nameof(NewSlopeAngleDitch)); newSlopeAngleDitch = value; DataEventPublisher.AfterChange(this, nameof(NewSlopeAngleDitch)); } }

        /// <summary>
        /// Created by the constructor. As an auto-property it raises no events, and it is not a
        /// name/value parameter.
        /// </summary>
        [Browsable(false)]
        public ModelFactors ModelFactors { get; set; }

        /// <summary>
        /// The scenarios (load cases) of the location; each knows this location.
        /// </summary>
        [Browsable(false)]
        public List<Scenario> Scenarios { get; } = new List<Scenario>();

        /// <summary>
        /// Read by the SoilbaseDB property. An empty or null name gives no database.
        /// </summary>
        [Browsable(false)]
        public string SoildatabaseName { get; set; }

        /// <summary>
        /// The soil database named by SoildatabaseName (read once per name); null without a name.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public SoilbaseDB SoilbaseDB => string.IsNullOrEmpty(SoildatabaseName) ? null : SoilbaseDB.Create(SoildatabaseName);

        /// <summary>
        /// Excluded from XML and replaceable. GetDikeEmbankmentSoil checks it for null.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public SoilList SoilList { get; set; }

        /// <summary>
        /// Plain string, so it is included among the name/value parameters.
        /// </summary>
        [Browsable(false)]
        public string MapForSoilGeometries2D { get; set; }

        /// <summary>
        /// The dike's gauges and the PL-lines defined by them (given by the dike), and the value
        /// that marks a missing gauge reading.
        /// </summary>
        [Browsable(false)] [XmlIgnore] public IList<GaugePLLine> GaugePLLines { get; set; }
        /// <summary>
        /// Excluded from XML and null until assigned.
        /// </summary>
        [Browsable(false)] [XmlIgnore] public IList<Gauge> Gauges { get; set; }
        /// <summary>
        /// A double, so despite XmlIgnore and Browsable(false) it is still a name/value parameter.
        /// </summary>
        [Browsable(false)] [XmlIgnore] public double GaugeMissVal { get; set; }

        /// <summary>
        /// The soil of the dike embankment, by its name in the soil list; null when not found.
        /// </summary>
        public Soil GetDikeEmbankmentSoil()
        {
            // Gives null without a lookup when SoilList is null or the material name is null or
            // empty. Otherwise it returns what GetSoilByName gives.
            return SoilList != null && !string.IsNullOrEmpty(DikeEmbankmentMaterial) ? SoilList.GetSoilByName(DikeEmbankmentMaterial) : null;
        }

        /// <summary>
        /// The PL-line parameters of this location, for a PLLinesCreator.
        /// </summary>
        public ModelParametersForPLLines CreateModelParametersForPLLines()
        {
            // Only these four values are copied. The result holds copies of doubles and an enum,
            // so later changes to the location do not reach it.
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
            // A new dictionary on each call, keyed by property name.
            var pairs = new Dictionary<string, string>();
            // Runs the reflection query again on each call.
            foreach (var property in NameValueProperties)
            {
                var value = property.GetValue(this, null);
                // Null values are skipped, so an unset nullable such as
                // TrafficLoadDistributionAngle has no key. An empty string such as the default
                // Description is kept as "".
                if (value != null)
                {
                    // Invariant culture gives "." decimals. An enum becomes its member name and a
                    // bool "True" or "False"; Direction 0 becomes "0".
                    pairs.Add(property.Name, Convert.ToString(value, CultureInfo.InvariantCulture));
                }
            }
            return pairs;
        }

        public void SetParameterFromNameValuePair(string parameterName, string parameterValue)
        {
            // The name match ignores case, so "trafficload" finds TrafficLoad.
            var property = NameValueProperties.FirstOrDefault(p => p.Name.Equals(parameterName, StringComparison.OrdinalIgnoreCase));
            // An unknown or excluded name, such as "Name", is ignored without an error.
            if (property == null)
            {
                return;
            }
            // Unwraps Nullable<T> so a double? is parsed as a double.
            var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            // Empty text for a non-string gives null. An enum parses case-insensitively by name,
            // and anything else goes through Convert.ChangeType with invariant culture. Text that
            // does not parse throws instead of being skipped.
            object value = string.IsNullOrEmpty(parameterValue) && type != typeof(string) ? null
                : type.IsEnum ? Enum.Parse(type, parameterValue, true)
                : Convert.ChangeType(parameterValue, type, CultureInfo.InvariantCulture);
            // Null is written only to nullable or reference-type properties. An empty value for a
            // plain double, such as PolderLevel, leaves the current value unchanged.
            if (value != null || Nullable.GetUnderlyingType(property.PropertyType) != null || !property.PropertyType.IsValueType)
            {
                // Goes through the property setter, so most properties raise their change events.
                // For example ("TrafficLoad", "12.5") sets 12.5.
                property.SetValue(this, value, null);
            }
        }

        /// <summary>
        /// Every public readable and writable non-indexed property of Location, from all its
        /// partial parts, whose type or nullable underlying type is primitive, enum or string.
        /// Attributes such as Browsable(false) and XmlIgnore do not exclude any; only Name and
        /// AreLocalXZObjectsCreated are left out.
        /// </summary>
        private static IEnumerable<System.Reflection.PropertyInfo> NameValueProperties =>
            typeof(Location).GetProperties().Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 &&
                (Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType) is Type t &&
                (t.IsPrimitive || t.IsEnum || t == typeof(string)) && p.Name != nameof(Name) &&
                p.Name != nameof(AreLocalXZObjectsCreated));

        /// <summary>
        /// Every property is reported visible, whatever its name.
        /// </summary>
        public bool IsVisible(string property)
        {
            return true;
        }

        /// <summary>
        /// Every property is reported enabled, whatever its name.
        /// </summary>
        public bool IsEnabled(string property)
        {
            return true;
        }

        public override string ToString()
        {
            // Returns Name unchanged, so it is null if the location was built with a null name.
            return Name;
        }

        public void Dispose()
        {
            // Releases only the local XZ copy. The global surface line and other members stay, and
            // a later LocalXZSurfaceLine2 read rebuilds the copy while a surface line is set. A
            // second call does nothing more.
            DisposeLocalSurfaceLine();
        }

        private void DisposeLocalSurfaceLine()
        {
            // The null check makes repeated calls harmless. The field is nulled so the getter
            // knows to rebuild.
            if (localXzSurfaceLine2 != null)
            {
                localXzSurfaceLine2.Dispose();
                localXzSurfaceLine2 = null;
            }
            // Runs even when no copy existed, keeping the flag false.
            AreLocalXZObjectsCreated = false;
        }

        /// <summary>
        /// Copies the surface line with X the distance along it (in the XY plane) from its first
        /// point, Y 0 and Z kept. A line whose points all have Y 0 keeps its X values.
        /// </summary>
        private static SurfaceLine2 CreateLocalXzSurfaceLine(SurfaceLine2 source)
        {
            // Work on a full clone so the global line's points keep their coordinates.
            var local = source.FullDeepClone();
            var points = local.Geometry.Points;
            // A line with no points, or with every Y exactly 0, is taken as already local and
            // returned unchanged. For example (0,0,1) and (5,0,2) keep X 0 and 5.
            if (points.Count == 0 || points.All(p => p.Y == 0))
            {
                return local;
            }
            // Coordinates are read from the source, because the clone's first point is overwritten
            // in the first iteration and later offsets would then be measured from (0, 0).
            var first = source.Geometry.Points[0];
            for (int i = 0; i < points.Count; i++)
            {
                // The clone has the same points in the same order as the source, so index i
                // matches in both.
                var original = source.Geometry.Points[i];
                var dx = original.X - first.X;
                var dy = original.Y - first.Y;
                // X becomes the straight plan distance from the first point. For example a first
                // point (100, 200) and a point (103, 204) give dx 3 and dy 4, so X is 5. The first
                // point gets X 0, Y is set to 0 and Z is kept.
                points[i].SetXYZ(Math.Sqrt(dx * dx + dy * dy), 0, original.Z);
            }
            return local;
        }
    }
}
