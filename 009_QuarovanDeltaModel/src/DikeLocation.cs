/*
 * Holds the scenario-independent data of one dike location: the detailed surface line and a
 * schematized line that reads the same points, the links to up to two hydraulic boundaries and a
 * breakwater, the piezometric heads, and design values looked up by probability. Almost every
 * setter reports the change through DataEventPublisher, either directly with
 * BeforeChange/AfterChange or through DataEventPublisherHelper.SetAndNotify2. The constructor
 * subscribes the instance to the static OnAfterChange event and Dispose unsubscribes it, so each
 * instance has to be disposed when it is dropped. Static delegates and providers supply the choice
 * lists for the boundary, breakwater and other properties, as well as the visibility rules. When
 * OriginalDikeLocation is set, design values are read from and added to the original, and the
 * original's change events are raised again for this instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Xml.Serialization;
using Quarovan.Geographic;
using Quarovan.Geotechnics;
using Quarovan.Geotechnics.GeotechnicalGeometry;
using Quarovan.Geotechnics.Mechanisms;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Extensions;
using Quarovan.Standard.Language;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;

namespace Quarovan.DeltaModel
{
    /// <summary>
    /// Keeps all information on a specific location, not dependent on one scenario
    /// </summary>
    public class DikeLocation :  IName, IGeographic, IHasSurfaceLine, IHasSchematizedSurfaceLine, IConnectable, IDomain, IVisibleEnabled, IDisposable
    {
        #region Static
        /// <summary>
        /// Shared by all instances. GetDomain falls back to it for every property without its own
        /// case. The hydraulic boundary and breakwater domains cast its "HydraulicBoundaries" and
        /// "BreakWaters" results to List&lt;T&gt;, so any other collection type makes those casts
        /// throw InvalidCastException.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public static IDomain DomainProvider { get; set; }

        /// <summary>
        /// Optional and shared by all instances; while it is null, IsVisible skips this check.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public static IVisibleEnabledProvider VisibleEnabledProvider { get; set; }

        /// <summary>
        /// Per-instance value despite the region name; the setter passes SetAndNotify2 an
        /// expression that names this property for the change notification.
        /// </summary>
        [Browsable(false)]
        [ReadOnly(true)]
        public double RoughnessSegmentsEndPointX
        {
            get
            {
                return this.roughnessSegmentsEndPointX;
            }
            set
            {
                DataEventPublisherHelper.SetAndNotify2(this, out this.roughnessSegmentsEndPointX, value, r => r.RoughnessSegmentsEndPointX);
            }
        }
        #endregion

        #region Fields
        /// <summary>
        /// Count passed to GetNNearestHydraulicBoundaries. Inserting the current selection can
        /// raise the domain to 11 entries before the other slot's boundary is removed.
        /// </summary>
        private const int numberOfClosestHydraulicConditions = 10;
        private double roughnessSegmentsEndPointX;

        private AsphaltRegion asphaltRegion;
        private BlockRevetmentCrossSection blockRevetmentCrossSection;
        private BlockRevetmentRegion blockRevetmentRegion;
        private BreakWater breakWater;
        private DikeLine dikeLine;
        /// <summary>
        /// The two boundary setters refuse a value already held by the other slot, so both slots
        /// never hold the same non-null boundary through the setters.
        /// </summary>
        private HydraulicBoundary hydraulicBoundary1;
        private HydraulicBoundary hydraulicBoundary2;
        /// <summary>
        /// Share of boundary 1, stored as given; HydraulicBoundaryPartitioning returns it only
        /// while both boundaries are linked.
        /// </summary>
        private double hydraulicBoundaryPartitioning;
        private AsphaltCrossSection importedAsphaltCrossSection;
        private RoughnessCrossSection importedRoughnessCrossSection;
        private double length;
        private string name;
        private double offset;
        /// <summary>
        /// When set, DesignValues reads from and adds to this location's list, and its AfterChange
        /// events are raised again on this instance.
        /// </summary>
        private DikeLocation originalDikeLocation;
        /// <summary>
        /// Used only while OriginalDikeLocation is null; otherwise the original's list is used
        /// instead.
        /// </summary>
        private readonly List<DesignValue> designValues = new List<DesignValue>();
        /// <summary>
        /// Readonly reference, but the dictionary is exposed through SoilSegments and its contents
        /// can be changed by callers.
        /// </summary>
        private readonly Dictionary<Mechanism, SoilSegment> soilSegments = new Dictionary<Mechanism, SoilSegment>();

        private GeographicString boundaryProfile = new GeographicString();
        /// <summary>
        /// NaN marks a flow speed that has not been entered.
        /// </summary>
        private double flowSpeed = double.NaN;

        /// <summary>
        /// Both auto-link flags start true. While a flag is true, IsEnabled disables manual editing
        /// of the matching links; TryToConnectToObject clears the flag before it links anything.
        /// </summary>
        private bool isAutoLinkedToBreakWater = true;
        private bool isAutoLinkedToHydraulicBoundary = true;

        private PiezometricHeads piezometricHeads = new PiezometricHeads();

        /// <summary>
        /// The constructor and the SurfaceLine setter point this line's Geometry at surfaceLine, so
        /// the schematized line works on the detailed points.
        /// </summary>
        private SurfaceLine2 schematizedSurfaceLine = new SurfaceLine2{CharacteristicPoints = {GeometryMustContainPoint = false}};
        private LocalizedGeometryPointString surfaceLine = new LocalizedGeometryPointString();
        private WaveZone waveZone = new WaveZone();
        #endregion

        /// <summary>
        /// Builds the error text used by ValidateHydraulicBoundaries. It is a protected field, so
        /// derived types can assign a different message builder.
        /// </summary>
        protected Func<string> getErrorMessageForMissingBoundaryLink;
        public DikeLocation()
        {
            // Links the schematized line to the detailed points before any caller can read either
            // line.
            this.schematizedSurfaceLine.Geometry = this.surfaceLine;
            this.name = string.Empty;
            // The lambda reads Name when validation runs, so a rename after construction still
            // shows up in the message.
            this.getErrorMessageForMissingBoundaryLink = () => string.Format(LocalizationManager.GetTranslatedText(this, "DikeLocationNotLinkedMessage"), this.Name);
            // The static event keeps a reference to this instance until Dispose removes the
            // handler; before then the instance stays reachable.
            DataEventPublisher.OnAfterChange += this.DataEventPublisher_OnAfterChange;

            // Both cross sections get this location as their constructor argument; Dispose
            // disposes them.
            this.importedAsphaltCrossSection = new AsphaltCrossSection(this);
            this.importedRoughnessCrossSection = new RoughnessCrossSection(this);
        }

        [Browsable(false)]
        [XmlOmit(null)]
        public virtual DikeLocation OriginalDikeLocation
        {
            get
            {
                return originalDikeLocation;
            }
            set
            {
                DataEventPublisherHelper.SetAndNotify2(this, out this.originalDikeLocation, value, x => x.OriginalDikeLocation);
            }
        }

        [Mechanism(Mechanism.BlockRevetmentStability, Mechanism.WaveImpactAsphalt)]
        [Browsable(false)]
        public virtual WaveZone WaveZone
        {
            get
            {
                return waveZone;
            }
            set
            {
                // Stores the new zone without disposing the old one; only the schematized line and
                // the three cross sections are disposed by this class.
                DataEventPublisherHelper.SetAndNotify2(this, out this.waveZone, value, x => x.WaveZone);
            }
        }

        [NotClear]
        [Mechanism(Mechanism.BlockRevetmentStability)]
        [Browsable(false)]
        public virtual BlockRevetmentCrossSection BlockRevetmentCrossSection
        {
            get
            {
                return blockRevetmentCrossSection;
            }
            set
            {
                DataEventPublisherHelper.SetAndNotify2(this, out this.blockRevetmentCrossSection, value, x => x.BlockRevetmentCrossSection);
            }
        }
         
        [Mechanism(Mechanism.BlockRevetmentStability)]
        [Validate]
        [NotClear]
        [Browsable(false)]
        public virtual BlockRevetmentRegion BlockRevetmentRegion
        {
            get
            {
                return blockRevetmentRegion;
            }
            set
            {
                DataEventPublisherHelper.SetAndNotify2(this, out this.blockRevetmentRegion, value, x => x.BlockRevetmentRegion);
            }
        }

        [Mechanism(Mechanism.DikeHeight)]
        [Browsable(false)]
        [Validate]
        public virtual RoughnessCrossSection RoughnessCrossSection
        {
            get
            {
                return importedRoughnessCrossSection;
            }
            set
            {
                DataEventPublisherHelper.SetAndNotify2(this, out this.importedRoughnessCrossSection, value, x => x.RoughnessCrossSection);
            }
        }

        [Validate]
        [NotClear]
        [Browsable(false)]
        [Mechanism(Mechanism.WaveImpactAsphalt)]
        public virtual AsphaltCrossSection AsphaltCrossSection
        {
            get
            {
                return importedAsphaltCrossSection;
            }

            set
            {
                DataEventPublisherHelper.SetAndNotify2(this, out this.importedAsphaltCrossSection, value, x => x.AsphaltCrossSection);
            }
        }
        
        [Mechanism(Mechanism.WaveImpactAsphalt)]
        [Validate]
        [NotClear]
        [Browsable(false)]
        public virtual AsphaltRegion AsphaltRegion
        {
            get
            {
                return asphaltRegion;
            }
            set
            {
                DataEventPublisherHelper.SetAndNotify2(this, out this.asphaltRegion, value, x => x.AsphaltRegion);

            }
        }

        [FormatAttribute("F2")]
        [Mechanism(Mechanism.BlockRevetmentStability)]
        [NotClear]
        [Unit(UnitType.Velocity)]
        public virtual double FlowSpeed
        {
            get
            {
                return flowSpeed;
            }
            set
            {
                // Any double is accepted, NaN included; NaN is the value the field starts with.
                DataEventPublisherHelper.SetAndNotify2(this, out this.flowSpeed, value, x => x.FlowSpeed);
            }
        }

        [Browsable(false)]
        [Mechanism(Mechanism.StabilityInwardsMacroStability)]
        public GeographicString BoundaryProfile
        {
            get
            {
                return boundaryProfile;
            }
            set
            {
                // Replaces the profile object as a whole; the setter does not copy points from it.
                DataEventPublisherHelper.SetAndNotify2(this, out this.boundaryProfile, value, x => x.BoundaryProfile);
            }
        }

        [XmlIgnore]
        [Mechanism(Mechanism.ExternalErosionOutwards)]
        [Clearable]
        [FormatAttribute("F2")]
        [Unit(UnitType.Length)]
        public double LeakageLengthOutwardsPl3
        {
            get
            {
                // Forwards to PiezometricHeads, so the value moves with that object when
                // PiezometricHeads is replaced.
                return PiezometricHeads.LeakageLengthOutwardsPl3;
            }
            set
            {
                // Events are raised only when the value differs. With NaN, != is always true, so
                // assigning NaN raises events every time.
                if (PiezometricHeads.LeakageLengthOutwardsPl3 != value)
                {
                    DataEventPublisher.BeforeChange(this, x => x.LeakageLengthOutwardsPl3);
                    PiezometricHeads.LeakageLengthOutwardsPl3 = value;
                    DataEventPublisher.AfterChange(this, x => x.LeakageLengthOutwardsPl3);
                }
            }
        }

        [XmlIgnore]
        [Mechanism(Mechanism.ExternalErosionOutwards)]
        [Clearable]
        [FormatAttribute("F2")]
        [Unit(UnitType.Length)]
        public double LeakageLengthOutwardsPl4
        {
            get
            {
                return PiezometricHeads.LeakageLengthOutwardsPl4;
            }
            set
            {
                // Unlike LeakageLengthOutwardsPl3, this setter raises events on every assignment,
                // even when the value is unchanged.
                DataEventPublisher.BeforeChange(this, x => x.LeakageLengthOutwardsPl4);
                PiezometricHeads.LeakageLengthOutwardsPl4 = value;
                DataEventPublisher.AfterChange(this, x => x.LeakageLengthOutwardsPl4);
            }
        }

        [XmlIgnore]
        [Mechanism(Mechanism.ExternalErosionOutwards)]
        [Clearable]
        [FormatAttribute("F2")]
        [Unit(UnitType.Length)]
        public double LeakageLengthInwardsPl3
        {
            get
            {
                return PiezometricHeads.LeakageLengthInwardsPl3;
            }
            set
            {
                // Raises events on every assignment, with no check for an equal value.
                DataEventPublisher.BeforeChange(this, x => x.LeakageLengthInwardsPl3);
                PiezometricHeads.LeakageLengthInwardsPl3 = value;
                DataEventPublisher.AfterChange(this, x => x.LeakageLengthInwardsPl3);
            }
        }

        [XmlIgnore]
        [Mechanism(Mechanism.ExternalErosionOutwards)]
        [Clearable]
        [FormatAttribute("F2")]
        [Unit(UnitType.Length)]
        public double LeakageLengthInwardsPl4
        {
            get
            {
                return PiezometricHeads.LeakageLengthInwardsPl4;
            }
            set
            {
                // Raises events on every assignment, with no check for an equal value.
                DataEventPublisher.BeforeChange(this, x => x.LeakageLengthInwardsPl4);
                PiezometricHeads.LeakageLengthInwardsPl4 = value;
                DataEventPublisher.AfterChange(this, x => x.LeakageLengthInwardsPl4);
            }
        }

        [XmlIgnore]
        [Mechanism(Mechanism.ExternalErosionOutwards)]
        [Clearable]
        [FormatAttribute("F2")]
        [Unit(UnitType.Length)]
        public double HeadInPlLine2Inwards
        {
            get
            {
                return PiezometricHeads.HeadInPlLine2Inwards;
            }
            set
            {
                // Raises events on every assignment, with no check for an equal value.
                DataEventPublisher.BeforeChange(this, x => x.HeadInPlLine2Inwards);
                PiezometricHeads.HeadInPlLine2Inwards = value;
                DataEventPublisher.AfterChange(this, x => x.HeadInPlLine2Inwards);
            }
        }

        /// <summary>
        /// Defines the simplified geometry
        /// </summary>
        public virtual SurfaceLine2 SchematizedSurfaceLine
        {
            get
            {
                return schematizedSurfaceLine;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, x => x.SchematizedSurfaceLine);

                // This location owns the schematized line, so the replaced one is disposed.
                // Reassigning the current instance skips disposal, so a live line is not disposed.
                if (schematizedSurfaceLine != null && schematizedSurfaceLine != value)
                {
                    schematizedSurfaceLine.Dispose();
                }

                // The incoming line keeps its own Geometry; it is not relinked to surfaceLine
                // here. A null value is stored as is, and the SurfaceLine setter needs a non-null
                // schematized line.
                schematizedSurfaceLine = value;

                DataEventPublisher.AfterChange(this, x => x.SchematizedSurfaceLine);
            }
        }

        /// <summary>
        /// Defines the detailed geometry
        /// </summary>
        public virtual LocalizedGeometryPointString SurfaceLine
        {
            get
            {
                return surfaceLine;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, x => x.SurfaceLine);

                surfaceLine = value;
                // Keeps the schematized line reading the new detailed points; this dereferences
                // schematizedSurfaceLine and throws if it is null.
                this.schematizedSurfaceLine.Geometry = surfaceLine;

                DataEventPublisher.AfterChange(this, x => x.SurfaceLine);
            }
        }

        /// <summary>
        /// Returns null here. Derived types override it, and the nearest-boundary and
        /// nearest-breakwater delegates receive whatever it returns as their first argument.
        /// </summary>
        public virtual IGeographicPoint GetRepresentivePoint()
        {
            return null;
        }

        #region Identification

        [ReadOnly(true)]
        [Description("Dikeline")]
        [Label("Dikeline")]
        [PropertyOrder(1,0)]
        public virtual DikeLine DikeLine
        {
            get
            {
                return dikeLine;
            }
            set
            {
                // Uses the string overload of the publisher; the property name must match the
                // member name for listeners that filter by name.
                DataEventPublisher.BeforeChange(this, "DikeLine");

                dikeLine = value;

                DataEventPublisher.AfterChange(this, "DikeLine");
            }
        }

        [PropertyOrder(1, 10)]
        [Category("Location")]
        [Description("Offset of the dike location along the dikeline")]
        [Unit(UnitType.Length)]
        [Label("Offset")]
        [FormatAttribute("F2")]
        public virtual double Offset
        {
            get
            {
                return offset;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "Offset");

                offset = value;

                DataEventPublisher.AfterChange(this, "Offset");
            }
        }

        [PropertyOrder(1, 11)]
        [Label("Angle")]
        [Unit(UnitType.Angle)]
        [FormatAttribute("F2")]
        [Category("Location")]
        public double Angle
        {
            // Reads SurfaceLine with no null check. IsVisible hides Angle while SurfaceLine is
            // null, but calling the getter then throws.
            get { return SurfaceLine.LongitudeAngle; }
        }

        [Label("Length")]
        [Category("Location")]
        [Description("Length of the section")]
        [Unit(UnitType.Length)]
        [PropertyOrder(1, 12)]
        [FormatAttribute("F2")]
        [Browsable(false)]
        public virtual double Length
        {
            get
            {
                return length;
            }
            set
            {
                DataEventPublisherHelper.SetAndNotify2(this, out this.length, value, dl => dl.Length);
            }
        }

        [PropertyOrder(0, 0)]
        [Description("Name of the dike location")]
        [Data]
        [Category("Identification")]
        [Label("Name")]
        public virtual string Name
        {
            get
            {
                return name;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "Name");

                name = value;

                DataEventPublisher.AfterChange(this, "Name");
            }
        }

        public virtual double GetDistance(double x)
        {
            // Absolute distance along the dike line; for example, Offset 120 and x 150 give 30.
            return Math.Abs(Offset - x); 
        }

        #endregion

        #region Representative values

        [ReadOnly(true)]
        [Label("Water level")]
        [PropertyOrder(5, 1)]
        [Description("Water level")]
        [FormatAttribute("F2")]
        [Unit(UnitType.NormAltitude)]
        [XmlIgnore]
        [Mechanism(new[] { Mechanism.WaveHeightAsphalt, Mechanism.RoughnessKeyBlocks, Mechanism.ExternalErosionInwards, Mechanism.ExternalErosionOutwards, Mechanism.StabilityOutwardsMacroStability, Mechanism.BlockRevetmentStability, Mechanism.WaveImpactAsphalt, Mechanism.StabilityInwardsMacroStability, Mechanism.DikeHeight })]
        public virtual double AssessmentLevel
        {
            get
            {
                // Looks up the design value for the dike line's allowed failure probability, or
                // 0.001 when there is none. This getter creates and stores an empty design value
                // when none matches, so reading it can grow DesignValues.
                var normValue = GetDesignValue(GetProbability()).WaterLevel;
                // Only the getter applies the transformer. The setter writes the raw value, so
                // reading back what was just set may give a different number.
                return TransformerManager.GetTransformedValue(this, p => p.AssessmentLevel, normValue);
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "AssessmentLevel");

                // Writes into the same find-or-create entry the getter uses, so a missing entry is
                // created here as well.
                GetDesignValue(GetProbability()).WaterLevel = value;

                DataEventPublisher.AfterChange(this, "AssessmentLevel");
            }
        }
        
        [Label("Crest level")]
        [Description("Crest level")]
        [Unit(UnitType.Length)]
        [FormatAttribute("F2")]
        [PropertyOrder(5, 2)]
        public virtual double CrestLevel
        {
            // Uses a fixed probability instead of GetProbability, and like AssessmentLevel it
            // creates an entry when none matches.
            get { return GetDesignValue(0.0001).CrestLevel; }
        }
        
        [Label("Overtopping volume")]
        [Description("Overtopping volume")]
        [Unit(UnitType.OvertoppingVolumePerMeter)]
        [PropertyOrder(5, 3)]
        [FormatAttribute("F2")]
        public virtual double OvertoppingVolume
        {
            // Same fixed-probability lookup as CrestLevel, with the same find-or-create side
            // effect.
            get { return GetDesignValue(0.0001).OvertoppingVolume; }
        }

        #endregion

        #region PiezometricHeads
        [PropertyOrder(3, 2)]
        [Description("PiezometricHead Type 1")]
        [Unit(UnitType.NormAltitude)]
        [FormatAttribute("F2")]
        [Label("PiezometricHead Type 1")]
        [XmlIgnore]
        [Mechanism(Mechanism.Piping)]
        [Clearable]
        public virtual double PiezometricHead1
        {
            get
            {
                return PiezometricHeads.HeadPl1;
            }
            set
            {
                // Events are raised only on a real change; assigning NaN always counts as a change
                // because NaN != NaN.
                if (PiezometricHeads.HeadPl1 != value)
                {
                    DataEventPublisher.BeforeChange(this, x => x.PiezometricHead1);
                    PiezometricHeads.HeadPl1 = value;
                    DataEventPublisher.AfterChange(this, x => x.PiezometricHead1);
                }
            }
        }

        [XmlIgnore]
        [Clearable]
        [Label("PiezometricHead Type 2")]
        [Description("PiezometricHead Type 2")]
        [Unit(UnitType.NormAltitude)]
        [FormatAttribute("F2")]
        [PropertyOrder(3, 3)]
        [Mechanism(Mechanism.Piping)]
        public virtual double PiezometricHead2
        {
            get
            {
                return PiezometricHeads.HeadPl2;
            }
            set
            {
                // Same change-only notification as PiezometricHead1.
                if (PiezometricHeads.HeadPl2 != value)
                {
                    DataEventPublisher.BeforeChange(this, x => x.PiezometricHead2);
                    PiezometricHeads.HeadPl2 = value;
                    DataEventPublisher.AfterChange(this, x => x.PiezometricHead2);
                }
            }
        }
        
        [Label("PiezometricHead Type 3")]
        [Description("PiezometricHead Type 3")]
        [Unit(UnitType.NormAltitude)]
        [NotClear]
        [FormatAttribute("F2")]
        [PropertyOrder(3, 4)]
        [XmlIgnore]
        [Mechanism(Mechanism.Piping)]
        [Clearable]
        public virtual double PiezometricHead3
        {
            get
            {
                return PiezometricHeads.HeadPl3;
            }
            set
            {
                // Same change-only notification as PiezometricHead1.
                if (PiezometricHeads.HeadPl3 != value)
                {
                    DataEventPublisher.BeforeChange(this, x => x.PiezometricHead3);
                    PiezometricHeads.HeadPl3 = value;
                    DataEventPublisher.AfterChange(this, x => x.PiezometricHead3);
                }
            }
        }
              
        [Label("PiezometricHead Type 4")]
        [Description("PiezometricHead Type 4")]
        [Unit(UnitType.NormAltitude)]
        [FormatAttribute("F2")]
        [PropertyOrder(3, 5)]
        [Clearable]
        [XmlIgnore]
        [Mechanism(Mechanism.Piping)]
        public virtual double PiezometricHead4
        {
            get
            {
                return PiezometricHeads.HeadPl4;
            }
            set
            {
                // Same change-only notification as PiezometricHead1.
                if (PiezometricHeads.HeadPl4 != value)
                {
                    DataEventPublisher.BeforeChange(this, x => x.PiezometricHead4);
                    PiezometricHeads.HeadPl4 = value;
                    DataEventPublisher.AfterChange(this, x => x.PiezometricHead4);
                }
            }
        }

        [Unit(UnitType.Efficiency)]
        [Label("Damping Factor PL3")]
        [Description("Damping Factor PL3")]
        [FormatAttribute("F2")]
        [PropertyOrder(3, 6)]
        [XmlIgnore]
        [Mechanism(Mechanism.Piping)]
        [Clearable]
        public virtual double DampingFactorPl3
        {
            get
            {
                return PiezometricHeads.DampingFactorPl3;
            }
            set
            {
                // Same change-only notification as PiezometricHead1; the Efficiency unit attribute
                // does not limit the stored range.
                if (PiezometricHeads.DampingFactorPl3 != value)
                {
                    DataEventPublisher.BeforeChange(this, x => x.DampingFactorPl3);
                    PiezometricHeads.DampingFactorPl3 = value;
                    DataEventPublisher.AfterChange(this, x => x.DampingFactorPl3);
                }
            }
        }

        [Clearable]
        [Label("Damping Factor PL4")]
        [Description("Damping Factor PL4")]
        [Unit(UnitType.Efficiency)]
        [FormatAttribute("F2")]
        [PropertyOrder(3, 7)]
        [XmlIgnore]
        [Mechanism(Mechanism.Piping)]
        public virtual double DampingFactorPl4
        {
            get
            {
                return PiezometricHeads.DampingFactorPl4;
            }
            set
            {
                // Same change-only notification as DampingFactorPl3.
                if (PiezometricHeads.DampingFactorPl4 != value)
                {
                    DataEventPublisher.BeforeChange(this, x => x.DampingFactorPl4);
                    PiezometricHeads.DampingFactorPl4 = value;
                    DataEventPublisher.AfterChange(this, x => x.DampingFactorPl4);
                }
            }
        }


        public virtual Dictionary<Mechanism, SoilSegment> SoilSegments
        {
            get { return soilSegments; }
        }

        /// <summary>
        /// <see cref="PiezometricHeads"/>
        /// </summary>
        [Browsable(false)]
        [Mechanism(Mechanism.Piping)]
        [Validate]
        public virtual PiezometricHeads PiezometricHeads
        {
            get
            {
                return piezometricHeads;
            }
            set
            {
                // Null is ignored without raising events, so the forwarding properties above never
                // read from a null PiezometricHeads through this setter.
                if (value == null)
                {
                    return;
                }

                DataEventPublisherHelper.SetAndNotify2(this, out this.piezometricHeads, value, dl => dl.PiezometricHeads);
            }
        }
        #endregion

        #region HydraulicBoundaryDatabase

        [PropertyOrder(24, 6)]
        [Domain]
        [Mechanism(Mechanism.DikeHeight)]
        public virtual BreakWater BreakWater
        {
            get
            {
                return breakWater;
            }
            set
            {
                // Reassigning the current non-null breakwater is a no-op. Assigning null goes
                // through SetAndNotify2 even when the field is already null.
                if (value != null && value == this.breakWater)
                {
                    return;
                }

                DataEventPublisherHelper.SetAndNotify2(this, out breakWater, value, dl => dl.BreakWater);
            }
        }

        [PropertyOrder(24, 2)]
        [Label("Relative share of hydraulic boundary 1")]
        [Description("Relative share of hydraulic boundary 1")]
        [Domain]
        [Mechanism(Mechanism.WaveHeightAsphalt, Mechanism.BlockRevetmentStability, Mechanism.WaveImpactAsphalt, Mechanism.DikeHeight)]
        public virtual HydraulicBoundary HydraulicBoundary1
        {
            get
            {
                return hydraulicBoundary1;
            }
            set
            {
                // Ignores an unchanged value, and ignores a boundary already in slot 2. For
                // example, with slot 1 = A and slot 2 = B, setting slot 1 to B leaves it A. Null
                // is accepted and clears the slot.
                if (value == this.hydraulicBoundary1 || (value != null && value == this.hydraulicBoundary2))
                {
                    return;
                }

                DataEventPublisherHelper.SetAndNotify2(this, out hydraulicBoundary1, value, dl => dl.HydraulicBoundary1);
            }
        }

        [Domain]
        [Label("Relative share of hydraulic boundary 2")]
        [Description("Relative share of hydraulic boundary 2")]
        [PropertyOrder(24, 3)]
        [Mechanism(Mechanism.WaveHeightAsphalt, Mechanism.BlockRevetmentStability, Mechanism.WaveImpactAsphalt, Mechanism.DikeHeight)]
        public virtual HydraulicBoundary HydraulicBoundary2
        {
            get
            {
                return hydraulicBoundary2;
            }
            set
            {
                // Mirror of the HydraulicBoundary1 check: a boundary already in slot 1 is ignored
                // here.
                if (value == this.hydraulicBoundary2 || (value != null && value == this.hydraulicBoundary1))
                {
                    return;
                }

                DataEventPublisherHelper.SetAndNotify2(this, out hydraulicBoundary2, value, dl => dl.HydraulicBoundary2);
            }
        }

        [Label("Hydraulic boundary partitioning")]
        [PropertyOrder(24, 4)]
        [Minimum(0, true)]
        [Mechanism(Mechanism.WaveHeightAsphalt, Mechanism.BlockRevetmentStability, Mechanism.WaveImpactAsphalt, Mechanism.DikeHeight)]
        [Description("Hydraulic boundary partitioning")]
        [Maximum(1, true)]
        [FormatAttribute("F2")]
        [Unit(UnitType.Percentage)]
        public double HydraulicBoundaryPartitioning
        {
            // The share of boundary 1. The stored share is used only when both links are set.
            // With only boundary 1 linked, this returns 1.0; without boundary 1, it returns 0.
            get
            {
                if ((hydraulicBoundary1 != null) && (hydraulicBoundary2 != null))
                {
                    return hydraulicBoundaryPartitioning;
                }
                 
                if (hydraulicBoundary1 == null)
                {
                    return 0;
                }
                 
                if (hydraulicBoundary2 == null)
                {
                    return 1.0;
                }

                return 0;
            }

            set
            {
                // The setter does not clamp to the 0–1 range given by the Minimum/Maximum
                // attributes. A value set while a link is missing is kept and returned again once
                // both boundaries are linked.
                DataEventPublisher.BeforeChange(this, "HydraulicBoundaryPartitioning");

                hydraulicBoundaryPartitioning = value;

                DataEventPublisher.AfterChange(this, "HydraulicBoundaryPartitioning");
            }    
        }

        [Browsable(false)]
        public bool HasHydraulicBoundary1
        {
            // Goes through the virtual HydraulicBoundary1 property, so an override in a derived
            // type is respected.
            get { return HydraulicBoundary1 != null; }
        }

        [Browsable(false)]
        public bool HasHydraulicBoundary2
        {
            get { return HydraulicBoundary2 != null; }
        }

        [PropertyOrder(24, 1)]
        [Mechanism(Mechanism.WaveHeightAsphalt, Mechanism.BlockRevetmentStability, Mechanism.WaveImpactAsphalt, Mechanism.DikeHeight)]
        [Label("IsAutoLinkedToHydraulicBoundary")]
        [Description("IsAutoLinkedToHydraulicBoundary")]
        public bool IsAutoLinkedToHydraulicBoundary
        {
            get
            {
                return isAutoLinkedToHydraulicBoundary;
            }
            set
            {
                // Only records the flag; IsEnabled reads it to decide whether the boundary fields
                // can be edited.
                DataEventPublisher.BeforeChange(this, "IsAutoLinkedToHydraulicBoundary");

                isAutoLinkedToHydraulicBoundary = value;

                DataEventPublisher.AfterChange(this, "IsAutoLinkedToHydraulicBoundary");
            }
        }

        [Mechanism(Mechanism.DikeHeight)]
        [PropertyOrder(24, 5)]
        [Label("IsAutoLinkedToBreakWater")]
        [Description("IsAutoLinkedToBreakWater")]
        public virtual bool IsAutoLinkedToBreakWater
        {
            get
            {
                return isAutoLinkedToBreakWater;
            }
            set
            {
                // Only records the flag; IsEnabled reads it to decide whether BreakWater can be
                // edited.
                DataEventPublisher.BeforeChange(this, "IsAutoLinkedToBreakWater");

                isAutoLinkedToBreakWater = value;

                DataEventPublisher.AfterChange(this, "IsAutoLinkedToBreakWater");
            }
        }
        #endregion

        #region designValues

        [Description("DesignValues")]
        [Browsable(false)]
        [ReadOnly(true)]
        [Label("DesignValues")]
        public virtual List<DesignValue> DesignValues
        {
            get
            {
                // Goes to the original recursively, so a chain of originals ends at the first
                // location without one.
                if (OriginalDikeLocation == null)
                {
                    return designValues;
                }

                // The original's own list is returned, so additions made through GetDesignValue on
                // this location land in the original's list.
                return OriginalDikeLocation.DesignValues;
            }
        }

        public bool HasDesignValue(double probability)
        {
            // Probabilities count as equal within 1e-12, and unlike GetDesignValue this adds
            // nothing.
            return DesignValues.Any(dv => Math.Abs(dv.Probability - probability) < 1e-12);
        }

        public DesignValue GetDesignValue(double probability)
        {
            // Takes the first entry within 1e-12 of the requested probability; if duplicates
            // exist, the later ones are never returned.
            var result = DesignValues.FirstOrDefault(dv => Math.Abs(dv.Probability - probability) < 1e-12);
            if (result == null)
            {
                // On a miss, a new entry holding only the probability is appended and returned.
                // For example, GetDesignValue(0.0001) on an empty list adds one entry, and a
                // second call finds that entry.
                result = new DesignValue {Probability = probability};
                DesignValues.Add(result);
            }
            return result;
        }
        #endregion

        #region Methods

        public HydraulicBoundary GetMostImportantBoundary()
        {
            // With only one boundary linked, that one is returned; with none linked, the result is
            // null.
            if (HydraulicBoundary2 == null)
            {
                return HydraulicBoundary1;
            }
             
            if (HydraulicBoundary1 == null)
            {
                return HydraulicBoundary2;
            }
            
            // A tie goes to boundary 1: partitioning 0.5 returns boundary 1, and 0.3 returns
            // boundary 2.
            return HydraulicBoundaryPartitioning >= 0.5 ? HydraulicBoundary1 : HydraulicBoundary2;
        }
 
        private double GetProbability()
        {
            // Default used when there is no dike line or it has no allowed failure probability.
            double res = 0.001;

            if (this.DikeLine != null && this.DikeLine.AllowedFailureProbability != null)
            {
                // Read through DikeLine, so a change on the dike line affects the next
                // AssessmentLevel read without any event here.
                res = DikeLine.AllowedFailureProbability.Probability;
            }

            return res;
        }

        /// <summary>
        /// Gets the closest N hydraulic boundaries, given a location point in eg. a dikeline location. 
        /// Note that the situtation in which <see cref="GetNNearestHydraulicBoundaries"/> is not defined,
        /// means that no suitable domain can be created. This means that there is no need to try.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public static Func<IGeographicPoint, List<HydraulicBoundary>, int, IList<HydraulicBoundary>>
            GetNNearestHydraulicBoundaries { get; set; }

        /// <summary>
        /// Gets the closest N breakwaters to the current <see cref="DikeLocation.GetRepresentivePoint"/>
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public static Func<IGeographicPoint, List<BreakWater>, List<BreakWater>>
            Get10NearestBreakWaters { get; set; }
        #endregion

        #region DomainFunctions
        /// <summary>
        /// Needs a non-null DomainProvider for every case except BreakWater without a
        /// nearest-breakwater delegate, and the boundary cases while GetNNearestHydraulicBoundaries
        /// is null.
        /// </summary>
        public virtual ICollection GetDomain(string property)
        {
            switch (property)
            {
                case "SurfaceLine":
                    return DomainProvider.GetDomain("SurfaceLine");
                case "HydraulicBoundary1":
                    // The slot's current boundary is kept in its own list and the other slot's
                    // boundary is left out, matching the rule the setters enforce.
                    return GetHydraulicBoundaryDomain(HydraulicBoundary1, HydraulicBoundary2);
                case "HydraulicBoundary2":
                    return GetHydraulicBoundaryDomain(HydraulicBoundary2, HydraulicBoundary1);
                case "BreakWater":
                    return GetBreakWaterDomain();
            }

            return DomainProvider.GetDomain(property);
        }

        /// <summary>
        /// Returns null when no nearest-lookup delegate is set; callers take that as "no domain".
        /// </summary>
        private ICollection GetHydraulicBoundaryDomain(HydraulicBoundary includedHydraulicBoundary, HydraulicBoundary excludedHydraulicBoundary)
        {
            if (GetNNearestHydraulicBoundaries == null)
            {
                return null;
            }
            
            IList<HydraulicBoundary> ten10NearestHydraulicBoundaries = new List<HydraulicBoundary>();

            // Asks for the ten boundaries nearest to GetRepresentivePoint out of the provider's
            // full list, which must be a List<HydraulicBoundary>.
            ten10NearestHydraulicBoundaries.AddRange(
                GetNNearestHydraulicBoundaries(GetRepresentivePoint(), (List<HydraulicBoundary>)DomainProvider.GetDomain("HydraulicBoundaries"), numberOfClosestHydraulicConditions));

            if (includedHydraulicBoundary != null && !ten10NearestHydraulicBoundaries.Contains(includedHydraulicBoundary))
            {
                // The current selection is put first even when it is farther away than the nearest
                // ten, so it stays selectable. For example, nearest [A..J] with current K becomes
                // [K, A..J].
                ten10NearestHydraulicBoundaries.Insert(0, includedHydraulicBoundary);
            }

            if (excludedHydraulicBoundary != null && ten10NearestHydraulicBoundaries.Contains(excludedHydraulicBoundary))
            {
                // Removing the other slot's boundary means the list can no longer offer a value
                // the setter would ignore. Continuing the example, excluding C leaves 10 entries.
                ten10NearestHydraulicBoundaries.Remove(excludedHydraulicBoundary);
            }

            return ten10NearestHydraulicBoundaries.ToArray();
        }

        private ICollection GetBreakWaterDomain()
        {
            if (Get10NearestBreakWaters == null)
            {
                // Without a lookup delegate, the only choice offered is the current breakwater, or
                // no domain at all when none is linked.
                return BreakWater == null ? null : new[] {BreakWater};
            }
            // The current breakwater is not added to this list, so it is missing when it is not
            // among the nearest results.
            return Get10NearestBreakWaters(GetRepresentivePoint(), (List<BreakWater>)DomainProvider.GetDomain("BreakWaters"));
        }
        #endregion

        #region Validate methods

        [Validate]
        public ValidationResult[] ValidateHydraulicBoundaries()
        {
            var messages = new List<ValidationResult>();
            // One linked boundary in either slot is enough; the error appears only when both are
            // empty.
            if (this.HydraulicBoundary1 == null && this.HydraulicBoundary2 == null)
            {
                messages.Add(new ValidationResult(ValidationResultType.Error, getErrorMessageForMissingBoundaryLink(), "HydraulicBoundary", this));
            }

            return messages.ToArray();
        }

        [Validate]
        public ValidationResult[] ValidateRegionHydraulicBoundaries()
        {
            var messages = new List<ValidationResult>();
            // Only checked when both are linked; each Region must be non-null, because Id is read
            // from both.
            if (this.HydraulicBoundary1 != null && this.HydraulicBoundary2 != null &&
                this.HydraulicBoundary1.Region.Id != this.HydraulicBoundary2.Region.Id)
            {
                messages.Add(new ValidationResult(ValidationResultType.Error, 
                    string.Format(LocalizationManager.GetTranslatedText(this, "DikeLocationHydraulicBoundariesNotFromTheSameRegionMessage"), Name), this));
            }
            return messages.ToArray();
        }

        #endregion

        public override string ToString()
        {
            // Empty for a new location, since the constructor sets name to string.Empty.
            return Name;
        }

        public virtual void Dispose()
        {
            if (schematizedSurfaceLine != null)
            {
                // Disposes only the objects this location owns: the schematized line and the three
                // cross sections. The fields are not cleared afterwards.
                schematizedSurfaceLine.Dispose();
            }

            if (blockRevetmentCrossSection != null)
            {
                blockRevetmentCrossSection.Dispose();
            }

            if (importedAsphaltCrossSection != null)
            {
                importedAsphaltCrossSection.Dispose();
            }

            if (importedRoughnessCrossSection != null)
            {
                importedRoughnessCrossSection.Dispose();
            }

            // Removes the static event reference added in the constructor, so the publisher no
            // longer holds this instance.
            DataEventPublisher.OnAfterChange -= this.DataEventPublisher_OnAfterChange;
        }

        public bool TryToConnectToObject(object targetObject)
        {
            // Each branch turns off auto-linking before it assigns, so the automatic process does
            // not change the manual choice afterwards.
            var hydraulicBoundary = targetObject as HydraulicBoundary;
            if (hydraulicBoundary != null)
            {
                // The first boundary fills slot 1; every later one goes to slot 2 and replaces
                // what is there.
                if (HydraulicBoundary1 == null)
                {
                    IsAutoLinkedToHydraulicBoundary = false; 
                    HydraulicBoundary1 = hydraulicBoundary;
                }
                else
                {
                    IsAutoLinkedToHydraulicBoundary = false;
                    HydraulicBoundary2 = hydraulicBoundary;
                }
                // Returns true even when the setter ignored the value; for example, connecting the
                // boundary already in slot 1 sends it to slot 2, where the duplicate check drops
                // it.
                return true;
            }
            var breakWater = targetObject as BreakWater;
            if (breakWater != null)
            {
                IsAutoLinkedToBreakWater = false;
                BreakWater = breakWater;
                return true;
            }

            return false;
        }

        #region IVisibleEnabled

        /// <summary>
        /// A non-null answer overrides every other visibility rule in IsVisible; null lets the
        /// checks below decide. Only this class can read it.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public static Func<DikeLocation, string, bool?> IsVisibleInjection { private get; set; }

        public virtual bool IsEnabled(string property)
        {
            if (property == this.GetMemberName(x => x.Name))
            {
                // The context can decide whether Name is editable; when it gives no answer, Name
                // stays editable.
                return Context.IsEnabled(this, this.GetMemberName(x => x.Name)) ?? true;
            }
            
            if (property == this.GetMemberName(x => x.HydraulicBoundary1))
            {
                return !IsAutoLinkedToHydraulicBoundary;
            }

            if (property == this.GetMemberName(x => x.HydraulicBoundary2))
            {
                // Slot 2 becomes editable only after slot 1 is filled, so slot 1 is always filled
                // first by hand.
                return !IsAutoLinkedToHydraulicBoundary && HydraulicBoundary1 != null;
            }

             
            if (property == this.GetMemberName(x => x.HydraulicBoundaryPartitioning))
            {
                // Partitioning only matters when both slots are linked, because the getter ignores
                // the stored share otherwise.
                return !IsAutoLinkedToHydraulicBoundary && HydraulicBoundary1 != null && HydraulicBoundary2 != null;
            }

            
            if (property == this.GetMemberName(x => x.BreakWater))
            {
                return !this.IsAutoLinkedToBreakWater;
            }

            return true;
        }

        public virtual bool IsVisible(string property)
        {
            // Checks run in a fixed order: the injected rule first, then the mechanism attributes,
            // then the provider, then the property cases below.
            var isVisibleResult = IsVisibleInjection != null ? IsVisibleInjection(this, property) : null;

            if (isVisibleResult.HasValue)
            {
                return isVisibleResult.GetValueOrDefault();
            }

            // Hides properties whose Mechanism attributes are not visible, before any per-property
            // rule is checked.
            if (!MechanismSupport.IsMechanismVisible(typeof (DikeLocation), property))
            {
                return false;
            }

            if (VisibleEnabledProvider != null && !VisibleEnabledProvider.IsVisible(this, property))
            {
                return false;
            }
            switch (property)
            {
                case "Angle":
                    return SurfaceLine != null;
                case "HasHydraulicBoundary1":
                    return HasHydraulicBoundary1;
                case "HasHydraulicBoundary2":
                    return HasHydraulicBoundary2;
                case "HydraulicBoundaryPartitioning":
                    return HydraulicBoundary1 != null && (HydraulicBoundary2 != null);
                case "CrestLevel":
                    // HasDesignValue is checked first, and && short-circuits, so a visibility
                    // check never creates an empty design value entry.
                    return HasDesignValue(0.0001) && !double.IsNaN(GetDesignValue(0.0001).CrestLevel);
                case "OvertoppingVolume":
                    return HasDesignValue(0.0001) && !double.IsNaN(GetDesignValue(0.0001).OvertoppingVolume);
                case "RevertSurfaceLine":
                    // Shown only when there is an original location to go back to.
                    return OriginalDikeLocation != null;
                default:
                    return true;
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Receives every AfterChange raised through the static publisher, not just the ones from
        /// this location.
        /// </summary>
        private void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            // A change inside the schematized line is raised again as a change of this location's
            // SchematizedSurfaceLine property.
            if (sender == this.SchematizedSurfaceLine)
            {
                DataEventPublisher.AfterChange(this, x => x.SchematizedSurfaceLine);
            }
            else if (sender == OriginalDikeLocation)
            {
                // Changes on the original are raised again with the same property list, so
                // listeners on this copy see values it reads from the original, such as design
                // values. Events this handler raises have this location as sender and match
                // neither branch.
                DataEventPublisher.AfterChange(this, e.Properties);
            }
        }
        #endregion
    }
}
