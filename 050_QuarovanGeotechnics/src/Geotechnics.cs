/*
 * Models geotechnical input: a saved snapshot of a 2D soil profile, a pre-consolidation stress
 * point whose value lives in a lognormal stochast, a soil profile weighted by a probability, and a
 * soil segment that ties a stochastic soil model to a geographic polyline with its CPTs and
 * borings. Most setters wrap the assignment in DataEventPublisher BeforeChange/AfterChange calls
 * so listeners see each edit. Choice lists come from static delegates and a static domain
 * provider; a domain is null while its delegate is unset. SoilSegment re-publishes changes of its
 * own profiles, CPTs and borings as changes of itself, places each CPT and boring along its
 * polyline, and checks and repairs the sum of profile probabilities.
 */
using Quarovan.Geographic;
using Quarovan.Geometry;
using Quarovan.Mathematics;
using Quarovan.Probabilistic;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Data;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Extensions;
using Quarovan.Standard.FileUtils;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;
using Quarovan.Geotechnics.ConePenetrationTest;
using Quarovan.Geotechnics.Mechanisms;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Serialization;

namespace Quarovan.Geotechnics {
    /// <summary>
    /// Serialization state for a <see cref="SoilProfile2D" />
    /// </summary>
    public class SoilProfile2DSerializationState {
        /// <summary>
        /// Initializes a new instance of the <see cref="SoilProfile2DSerializationState"/> class.
        /// </summary>
        public SoilProfile2DSerializationState() {
            // Starts as an empty list, so surfaces can be added to a fresh state without a null
            // check.
            Surfaces = new List<SoilLayer2D>();
        }

        /// <summary>
        /// The dike embankment material
        /// </summary>
        public Soil DikeEmbankmentMaterial { get; set; }

        /// <summary>
        /// Original surface line
        /// </summary>
        public GeometryPointString SurfaceLine { get; set; }

        /// <summary>
        /// Original profile
        /// </summary>
        public SoilProfile2D Profile { get; set; }

        /// <summary>
        /// Was the geometry dirty?
        /// </summary>
        public bool Dirty { get; set; }

        /// <summary>
        /// The geometry surfaces at save time
        /// </summary>
        public List<SoilLayer2D> Surfaces { get; set; }

        /// <summary>
        /// The geometry at save time
        /// </summary>
        public GeometryData Geometry { get; set; }
    }

    /// <summary>
    /// <see cref="PreConsolidationStress"/> defines the pre consolidation stress by X,Z and the stress <see cref="StressValue"/>
    /// </summary>
    [TrackChanges]
    public class PreConsolidationStress : GeometryPoint {
        /// <summary>
        /// Every instance gets its own lognormal stochast owned by this point; StressValue reads
        /// and writes that stochast's Mean, so the stochast must exist before StressValue is
        /// touched.
        /// </summary>
        public PreConsolidationStress()
        {
            // The stochast's name matches the property it backs, the same name given in the
            // Stochast attribute's AssociatedProperty.
            StressStochast = new Stochast
            {
                Name = "StressValue",
                DistributionType = DistributionType.LogNormal,
                Owner = this
            };
        }
        /// <summary>
        /// Gets and sets the pre consolidation stress.
        /// </summary>
        [Format("G5")]
        [XmlIgnore]
        [Unit(UnitType.Stress)]
        [PropertyOrder(1, 4)]
        public double StressValue {
            // Nothing is stored apart from the stochast: the value is the stochast Mean passed
            // through the TransformerManager for this property.
            get { return TransformerManager.GetTransformedValue<PreConsolidationStress>(this, i => i.StressValue, StressStochast.Mean); }
            set {
                // The incoming value is transformed first, and the comparison below uses the
                // transformed value, so no change events are raised when the stored mean would
                // stay the same.
                value = TransformerManager.SetTransformedValue<PreConsolidationStress>(this, i => i.StressValue, value);
                if (value != StressStochast.Mean)
                {
                    // The event pair brackets the change to the mean and passes null as the
                    // property name.
                    DataEventPublisher.BeforeChange(this, null);
                    StressStochast.Mean = value;
                    DataEventPublisher.AfterChange(this, null);
                }
            }
        }
        /// <summary>
        /// Gets and sets the stochast
        /// </summary>
        [Validate]
        [Format("G5")]
        [Unit(UnitType.Stress)]
        [PropertyOrder(1, 5)]
        [Translation("StressValue")]
        [Stochast(AssociatedProperty="StressValue")]
        public Stochast StressStochast { get; set; }

        /// <summary>
        /// Name is hidden.
        /// </summary>
        [Browsable(false)]
        public override string Name { get; set; }

        /// <summary>
        /// Y is hidden.
        /// </summary>
        [Browsable(false)]
        public override double Y { get; set; }

        /// <summary>
        /// Gets and sets the X
        /// </summary>
        [PropertyOrder(1, 2)]
        [XmlOldName("XCoord")]
        [Translation("XCoordYieldStress")]    
        [Format("F3")]
        [Unit(UnitType.Meter)]        
        public override double X { get { return base.X; } set { base.X = value; } }
        /// <summary>
        /// Gets and sets the Z
        /// </summary>
        [Translation("ZCoordYieldStress")]
        [XmlOldName("ZCoord")]
        [Format("F3")]
        [Unit(UnitType.Meter)]
        [PropertyOrder(1, 3)]
        public override double Z { get { return base.Z; } set { base.Z = value; } }

        /// <summary>
        /// Decides which of the two views of the stress is shown: in a design view without
        /// reliability only the plain value, in a reliability view only the stochast; when both
        /// flags are set only the stochast shows, and with neither set neither shows.
        /// </summary>
        public override bool IsVisible(string property) {
            switch (property) {
                case ("StressValue"):
                    return ReliabilityView.IsDesign && (!ReliabilityView.IsReliability);
                case ("StressStochast"):
                    return ReliabilityView.IsReliability;
                default:
                    return base.IsVisible(property);
            }
        }

        /// <summary>
        /// Clone - the properties of the source and the clone are equal, but not ReferenceEqual.
        /// </summary>
        public override object Clone() {

            // The clone keeps its own stochast, owned by the clone; the source's stochast is
            // copied into it with Assign.
            var clone = new PreConsolidationStress()
            {
                Name = Name,
                Description = Description,
                StressValue = StressValue,
                X = x,
                Y = y,
                Z = z
            };
            // The initializer has already written StressValue into the clone's stochast mean;
            // Assign then copies the source stochast's settings into it, and the clone stays the
            // owner of its own stochast.
            clone.StressStochast.Assign(StressStochast);
            return clone;
        }
    }

    /// <summary>
    /// Pairs a soil profile with its probability of occurrence inside a stochastic soil model; each
    /// setter raises change events under the property's own name.
    /// </summary>
    [TrackChanges]
    public class StochasticSoilProfile : IDomain, ICloneable {
        private double probability;
        private SoilProfile profile;

        /// <summary>
        /// The Minimum and Maximum attributes give the range 0 to 1 with a tolerance of 1e-6, but
        /// the setter itself stores any value and raises events even when the value is unchanged.
        /// </summary>
        [Unit(UnitType.Unitless)]
        [PropertyOrder(1, 1)]
        [Format("F2")]
        [Minimum(0.0, true, 1.0e-6)]
        [Maximum(1.0, true, 1.0e-6)]
        public double Probability {
            get { return probability; }
            set
            {
                DataEventPublisher.BeforeChange(this, "Probability");
                probability = value;
                DataEventPublisher.AfterChange(this, "Probability");
            }
        }
        
        [Validate]
        [PropertyOrder(1, 2)]
        public SoilProfile Profile {
            get { return profile; }
            set 
            {
                DataEventPublisher.BeforeChange(this, "Profile");
                profile = value;
                DataEventPublisher.AfterChange(this, "Profile");
            }
        }

        /// <summary>
        /// Supplies the candidate profiles for the Profile choice list; while it is null GetDomain
        /// returns null for "Profile".
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public static Func<StochasticSoilProfile, IEnumerable<SoilProfile>> GetProfiles { get; set; }

        /// <summary>
        /// Goes through the public setters, so change events fire on this object; the profile
        /// reference is shared with the source, not copied.
        /// </summary>
        public void Assign(StochasticSoilProfile profile) {
            Probability = profile.Probability;
            Profile = profile.Profile;
        }

        public override string ToString() {            
            // The display format and unit are read from the attributes on the Probability
            // property, so the text follows the user's unit settings.
            var info = PropertyInfoSupport.GetPropertyInfo(GetType(), StaticReflection.GetMemberName<StochasticSoilProfile>(this, sp => sp.Probability));
            var format = info.GetFormat(this);
            var unit = info.GetUnit(this);
            var unitString = UnitsManager.GetUserUnitString(unit);
            var userValue = UnitsManager.GetUserValue(unit, probability);

            // Without a profile the entry shows as an empty string, whatever the probability is.
            if (profile != null) {
                return string.Format("{0} - {1}{2}", profile.Name, userValue.ToString(format), unitString);
            } else {
                return string.Empty;
            }
        }

        /// <summary>
        /// The result shares the same SoilProfile instance as the source, because Assign copies
        /// only the reference.
        /// </summary>
        public object Clone() {
            var clone = new StochasticSoilProfile();
            clone.Assign(this);
            return clone;
        }

        /// <summary>
        /// Only "Profile" has a choice list; every other property name yields null.
        /// </summary>
        public ICollection GetDomain(string property) {
            switch (property) {
                case "Profile":
                    return GetProfilesDomain();
                default:
                    return null;
            }
        }

        private ICollection GetProfilesDomain() {
            if (null == GetProfiles) {
                return null;
            }
            // ToList takes a snapshot of the delegate's sequence, because the caller expects an
            // ICollection.
            return GetProfiles(this).ToList();
        }
    }

    /// <summary>
    /// A named stretch of a dike with a stochastic soil model, a mechanism, a geographic polyline
    /// and the CPTs and borings assigned to it.
    /// </summary>
    [TrackChanges]
    public class SoilSegment : IGeographicString, IListCloneable, IDomain, IVisibleEnabled, IDisposable, IRepairer {
        /// <summary>
        /// The CPT and boring lists are readonly and handed out directly through Cpts and Borings,
        /// so callers edit them in place.
        /// </summary>
        private readonly List<BoringPerSegment> borings = new List<BoringPerSegment>();
        private readonly List<ConePenetrationTestPerSegment> cpts = new List<ConePenetrationTestPerSegment>();
        private Mechanism mechanism;
        private Soil defaultFillMaterialName;
        private SurfaceLine2 surfaceLine;
        private List<IGeographicPoint> points = new List<IGeographicPoint>();
        private string segmentId = "";
        /// <summary>
        /// Created up front because Name reads and writes this model's name, and the constructor
        /// sets Name.
        /// </summary>
        private StochasticSoilModel stochasticSoilModel = new StochasticSoilModel();
        private bool createSettlementZones;

        public SoilSegment() {
            Name = "SoilSegment";
            // Subscribes to the publisher's AfterChange event so changes of this segment's
            // children can be re-published; Dispose must be called to remove the handler, or the
            // publisher keeps a reference to this segment and it keeps reacting.
            DataEventPublisher.OnAfterChange += DataEventPublisherOnOnAfterChange;
        }

        /// <summary>
        /// A textual representation of the segment Id
        /// </summary>
        [Browsable(false)]
        [PropertyOrder(0, 1)]
        [Label("Segment")]
        public string SegmentId {
            get { return segmentId; }
            set
            {
                // The notifications name the property "Segment", which is the label shown for it.
                DataEventPublisher.BeforeChange(this, "Segment");
                segmentId = value;
                DataEventPublisher.AfterChange(this, "Segment");
            }
        }

        /// <summary>
        /// The points of the segment.
        /// </summary>
        [Browsable(false)]
        [XmlElement("Points")]
        public virtual string PointsWKT {
            // Reading builds the WKT from the current points; writing parses the WKT and refills
            // the same list instance that Points returns.
            get { return this.GetWKT(); }
            set
            {
                points.Clear();
                points.AddRange(WKTSupport.GetGeographic(value));
            }
        }

        [Validate]
        [Browsable(false)]
        public StochasticSoilModel StochasticSoilModel {
            get { return stochasticSoilModel; }
            set
            {
                DataEventPublisher.BeforeChange(this, "StochasticSoilModel");
                stochasticSoilModel = value;
                DataEventPublisher.AfterChange(this, "StochasticSoilModel");
            }
        }

        [PropertyOrder(1, 1)]
        public Mechanism Mechanism {
            get { return mechanism; }
            set
            {
                DataEventPublisher.BeforeChange(this, "Mechanism");
                mechanism = value;
                DataEventPublisher.AfterChange(this, "Mechanism");
            }
        }

        public List<ConePenetrationTestPerSegment> Cpts {
            get { return cpts; }
        }

        public List<BoringPerSegment> Borings
        {
            get { return borings; }
        }

        [XmlIgnore]
        [Browsable(false)]
        public static Func<SoilSegment, IEnumerable<ConePenetrationTestData>> GetCpts { get; set; }

        [Browsable(false)]
        [XmlIgnore]
        public static Func<SoilSegment, IEnumerable<Boring>> GetBorings { get; set; }

        [Browsable(false)]
        [XmlIgnore]
        public static Func<SoilSegment, IEnumerable<SurfaceLine2>> GetSurfaceLines { get; set; }

        [XmlIgnore]
        [Browsable(false)]
        public IList<IGeographicPoint> Points {
            // The live list is returned, so callers that change it change the segment's geometry
            // without any change event.
            get { return points; }
        }
        
        [PropertyOrder(0, 0)]
        [Label("Name")] 
        [Data] 
        public string Name {
            // The segment's name is the stochastic soil model's name, so renaming one renames the
            // other; Clone relies on this to give the copy a unique name.
            get { return stochasticSoilModel.Name; }
            set
            {
                DataEventPublisher.BeforeChange(this, "Name");
                stochasticSoilModel.Name = value;
                DataEventPublisher.AfterChange(this, "Name");
            }
        }

        /// <summary>
        /// The soil used as fill material when 1D profiles are turned into 2D profiles.
        /// </summary>
        [Browsable(false)]
        public Soil DefaultFillMaterialName
        {
            get { return defaultFillMaterialName; }
            set
            {
                DataEventPublisher.BeforeChange(this, x => x.DefaultFillMaterialName);
                defaultFillMaterialName = value;
                DataEventPublisher.AfterChange(this, x => x.DefaultFillMaterialName);
            }
        }

        [Browsable(false)]
        public SurfaceLine2 SurfaceLine {
            get { return surfaceLine; }
            set
            {
                DataEventPublisher.BeforeChange(this, x => x.SurfaceLine);
                surfaceLine = value;
                DataEventPublisher.AfterChange(this, x => x.SurfaceLine);
            }
        }

        /// <summary>
        /// Total polyline length, the sum of the distances between consecutive points; zero or one
        /// point gives 0 because the loop below never runs.
        /// </summary>
        public double GetSegmentLength() {
            return GetSegmentLengthUpToAndIncludingIndex(points.Count - 1);
        }

        public override string ToString() {
            return Name;
        }

        /// <summary>
        /// Removes the handler added in the constructor.
        /// </summary>
        public void Dispose() {
            DataEventPublisher.OnAfterChange -= DataEventPublisherOnOnAfterChange;
        }

        /// <summary>
        /// Supplies the "Soil" choice list used for the fill material.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public static IDomain DomainProvider { get; set; }
        
        [Browsable(false)]
        public bool CreateSettlementZones {
            get { return createSettlementZones; }
            set
            {
                DataEventPublisher.BeforeChange(this, x => x.CreateSettlementZones);
                createSettlementZones = value;
                DataEventPublisher.AfterChange(this, x => x.CreateSettlementZones);
            }
        }

        /// <summary>
        /// Maps each property that has a choice list to its source; any other name yields null.
        /// </summary>
        public ICollection GetDomain(string property) {
            switch (property) {
                case "Cpts":
                    return GetCptsDomain();
                case "Borings":
                    return GetBoringsDomain();
                case "DefaultFillMaterialName":
                    return GetFillMaterialDomain();
                case "SurfaceLine":
                    return GetSurfaceLineDomain();
            }
            return null;
        }
        
        /// <summary>
        /// After copying, the model name, and with it the segment name, is changed to one not yet
        /// used by the models of the other segments in the list.
        /// </summary>
        public object Clone(IList list) {
            var clone = new SoilSegment();
            clone.Assign(this);

            var listOfUsedStochasticSoilModels = GetListOfUsedStochasticSoilModels(list);
            clone.StochasticSoilModel.Name = UniqueNameProvider.ProvideNewUniqueName(listOfUsedStochasticSoilModels, clone.StochasticSoilModel.Name, null);
            return clone;
        }

        /// <summary>
        /// Copies the name, the mechanism (set on the field, so no event fires), a fresh copy of
        /// every point and a clone of the stochastic soil model; CPTs, borings, surface line, fill
        /// material, segment id and the settlement flag are not copied.
        /// </summary>
        public void Assign(SoilSegment soilSegment) {
            // Name is written into the current model before that model is replaced, so the copy
            // ends up with the name carried by the cloned model.
            Name = soilSegment.Name;
            mechanism = soilSegment.Mechanism;
            points = new List<IGeographicPoint>();
            foreach (var soilSegmentPoint in soilSegment.Points) {
                var newGeographicPoint = new GeographicPoint();
                soilSegmentPoint.CloneProperties(newGeographicPoint);
                points.Add(newGeographicPoint);
            }
            stochasticSoilModel = new StochasticSoilModel();
            stochasticSoilModel = (StochasticSoilModel)soilSegment.StochasticSoilModel.Clone();
        }

        public bool IsVisible(string property) {
            var surfaceLineDomain = GetSurfaceLineDomain();
            // The surface line, the fill material, the 2D conversion and the settlement zones only
            // matter when surface lines are available, the model still has 1D profiles and the
            // mechanism is Stability.
            var inputUsedFor1DProfiles = surfaceLineDomain != null && surfaceLineDomain.Count > 0 && Has1DProfiles() && (mechanism == Mechanism.Stability);
            switch (property)
            {
                case ("Cpts"):
                    // CPTs and borings are shown only when the choice list has at least one entry;
                    // a missing delegate counts as empty.
                    return (GetCptsDomain()?.Count ?? 0) > 0;
                case ("Borings"):
                    return (GetBoringsDomain()?.Count ?? 0) > 0;
                case ("SurfaceLine"):
                    return inputUsedFor1DProfiles;
                case ("DefaultFillMaterialName"):
                    return inputUsedFor1DProfiles;
                case ("Replace1DProfilesByCreating2DProfiles"):
                    return inputUsedFor1DProfiles;
                case ("CreateSettlementZones"):
                    return inputUsedFor1DProfiles;
                default:
                    return true;
            }
        }
        
        /// <summary>
        /// The 2D conversion needs at least one soil to fill with, 1D profiles and a chosen surface
        /// line; settlement zones need a surface line that has a dike.
        /// </summary>
        public bool IsEnabled(string property) {
            switch (property) {
                case ("Replace1DProfilesByCreating2DProfiles"):
                    return GetFillMaterialDomain().Count > 0 && Has1DProfiles() && surfaceLine != null;
                case ("CreateSettlementZones"):
                    return surfaceLine != null && surfaceLine.HasDike();
                default:
                    return true;
            }
        }

        /// <summary>
        /// Sets each CPT's local position along the polyline: the length up to the nearest vertex
        /// plus the signed offset from that vertex to the CPT's projection. For points
        /// (0,0),(10,0),(20,0) and a CPT at (13,2), the nearest vertex is (10,0) at index 1; the
        /// projection onto the next leg lies 3 past it, so Xlocal is 10 + 3 = 13.
        /// </summary>
        public void SetXlocalForCpts() {
            // At least two points are needed to have a line to project onto.
            if (points == null || points.Count <= 1) { return; }
            
            foreach (var cptPerSegment in cpts){

                // CPTs without test data keep their Xlocal.
                if (cptPerSegment.ConePenetrationTestData == null) { continue; }

                var testPoint = new GeographicPoint(cptPerSegment.ConePenetrationTestData.X, cptPerSegment.ConePenetrationTestData.Y);
                var pointClosestToTest = GetPointClosestToTest(testPoint);

                // then get the length between this index and the previous
                var index = Points.IndexOf(pointClosestToTest);
                // Negative when the projection lies on the leg before the vertex, positive on the
                // leg after it, and 0 when it falls on neither.
                double lengthUpToProjectedTestPoint = GetLengthFromPointAtIndexToProjectedTestPoint(index, testPoint);
                var lengthUpToIndex = GetSegmentLengthUpToAndIncludingIndex(index);
                cptPerSegment.Xlocal = lengthUpToIndex + lengthUpToProjectedTestPoint;
            }
        }

        /// <summary>
        /// Same placement as for the CPTs, using each boring's X and Y; borings without a boring
        /// object are skipped.
        /// </summary>
        public void SetXlocalForBorings()
        {
            if (points == null || points.Count <= 1) { return; }

            foreach (var boringPerSegment in borings)
            {
                if (boringPerSegment.Boring == null) { continue; }

                var testPoint = new GeographicPoint(boringPerSegment.Boring.X, boringPerSegment.Boring.Y);
                var pointClosestToTest = GetPointClosestToTest(testPoint);

                // then get the length between this index and the previous
                var index = Points.IndexOf(pointClosestToTest);
                double lengthUpToProjectedTestPoint = GetLengthFromPointAtIndexToProjectedTestPoint(index, testPoint);
                var lengthUpToIndex = GetSegmentLengthUpToAndIncludingIndex(index);
                boringPerSegment.Xlocal = lengthUpToIndex + lengthUpToProjectedTestPoint;
            }
        }

        /// <summary>
        /// Adds up the lengths of the legs from the first point to the point at index; an index of
        /// 0 or less gives 0, and the index must be below the point count.
        /// </summary>
        public double GetSegmentLengthUpToAndIncludingIndex(int index)
        {
            double length = 0.0;
            for (var i = 1; i <= index; i++)
            {
                length += Distance(points[i], points[i-1]);
            }
            return length;
        }

        /// <summary>
        /// Called with the model's profiles after a 1D-to-2D conversion; its bool result is not
        /// used.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public static Func<List<StochasticSoilProfile>, bool> UpdateForNewSoilSurfaceProfiles { get; set; }

        /// <summary>
        /// Converts the model's 1D profiles into 2D ones using the surface line, the fill material
        /// and the settlement flag, then lets the callback react to the new profiles and reports a
        /// selection change so views refresh.
        /// </summary>
        public void Replace1DProfilesByCreating2DProfiles() {
            if (stochasticSoilModel != null && stochasticSoilModel.Has1DProfiles()) {
                stochasticSoilModel.Replace1DProfilesByCreating2DProfiles(surfaceLine, defaultFillMaterialName, createSettlementZones);
            }
            if (UpdateForNewSoilSurfaceProfiles != null && stochasticSoilModel != null) {
                UpdateForNewSoilSurfaceProfiles(stochasticSoilModel.StochasticSoilProfiles);
            }
            DataEventPublisher.SelectionChanged(this);
        }

        /// <summary>
        /// Finds the polyline vertex nearest to the test point; on equal distances the first vertex
        /// wins, and with no points the result is null.
        /// </summary>
        private IGeographicPoint GetPointClosestToTest(IGeographicPoint testPoint) {
            double minimumDistance = Double.MaxValue;
            IGeographicPoint pointClosestToTest = null;
            
            foreach (var point in points) {
                var d = Distance(point, testPoint);
                if (d < minimumDistance) {
                    minimumDistance = d;
                    pointClosestToTest = point;
                }
            }
            return pointClosestToTest;
        }

        /// <summary>
        /// Projects the test point onto the legs on either side of the vertex at index and keeps
        /// only projections that fall strictly inside a leg; the distance from the vertex is
        /// negated for the leg before it.
        /// </summary>
        private double GetLengthFromPointAtIndexToProjectedTestPoint(int index, IGeographicPoint testPoint) {
            double? beforePointInProfileLength = null;
            double? afterPointInProfileLength = null;

            if (index > 0) { // we use the position before the point

                double lpX, lpY;
                Routines2D.GetPointOnLineClosestTo(testPoint.X, testPoint.Y, points[index - 1].X, points[index - 1].Y, points[index].X, points[index].Y, out lpX, out lpY);
                var projectedPoint = new GeographicPoint(lpX, lpY);
                // The distance is kept only if the test point's foot of perpendicular lies
                // strictly within this leg.
                if (IsPointInLimitsofLine(testPoint.X, testPoint.Y, points[index - 1].X, points[index - 1].Y, points[index].X, points[index].Y))
                    beforePointInProfileLength = Distance(Points[index], projectedPoint);
            }
            if (index < points.Count - 1) { // we use the position after the point

                double lpX, lpY;
                Routines2D.GetPointOnLineClosestTo(testPoint.X, testPoint.Y, Points[index].X, points[index].Y, points[index + 1].X, points[index + 1].Y, out lpX, out lpY);
                var projectedPoint = new GeographicPoint(lpX, lpY);
                if (IsPointInLimitsofLine(testPoint.X, testPoint.Y, points[index].X, points[index].Y, points[index + 1].X, points[index + 1].Y))
                    afterPointInProfileLength = Distance(Points[index], projectedPoint);
            }

            // the test point is not within the limits of the lines in the profile, it is probably incorrectly placed;
            if (!beforePointInProfileLength.HasValue && !afterPointInProfileLength.HasValue)
                return 0.0;

            // found only length with test after
            if (!beforePointInProfileLength.HasValue)
                return afterPointInProfileLength.Value;

            // found only length with test before
            if (!afterPointInProfileLength.HasValue)
                return -beforePointInProfileLength.Value;

            // found two lengths, return the smallest one
            return (beforePointInProfileLength <= afterPointInProfileLength)
                ? -beforePointInProfileLength.Value
                : afterPointInProfileLength.Value;
        }

        /// <summary>
        /// By the cosine law, (b² − c² + a²) / (2a) is the distance from the first line point to
        /// the foot of the perpendicular from the point. Example: a = 10, b² = 13, c² = 53 gives
        /// (13 − 53 + 100) / 20 = 3, which lies inside. Results of exactly 0 or a count as outside;
        /// for two equal line points a is 0, the result is NaN and the check returns false.
        /// </summary>
        private bool IsPointInLimitsofLine(double pointX, double pointY, double lineX1, double lineY1, double lineX2, double lineY2) {
            // use the cosine law
            var a = Routines2D.Compute2DDistance(lineX1, lineY1, lineX2, lineY2); // max length of line
            var b = Routines2D.Compute2DDistance(lineX1, lineY1, pointX, pointY); // length of side b
            var c = Routines2D.Compute2DDistance(lineX2, lineY2, pointX, pointY); // length of side c

            var projectionOfEdgeB = (Math.Pow(b, 2) - Math.Pow(c, 2) + Math.Pow(a, 2)) / (2 * a);
            return projectionOfEdgeB > 0.0 && projectionOfEdgeB < a;
        }

        /// <summary>
        /// Collects the models of the SoilSegments in the list; items of other types and segments
        /// without a model are skipped.
        /// </summary>
        private List<StochasticSoilModel> GetListOfUsedStochasticSoilModels(IList list) {
            var listOfUsedStochasticSoilModels = new List<StochasticSoilModel>();
            foreach (var listItem in list) {
                var soilSegment = listItem as SoilSegment;
                if (soilSegment != null && soilSegment.StochasticSoilModel != null) {
                    listOfUsedStochasticSoilModels.Add(soilSegment.StochasticSoilModel);
                }
            }
            return listOfUsedStochasticSoilModels;
        }

        /// <summary>
        /// Snapshot of the CPTs offered for this segment, or null while no delegate is set.
        /// </summary>
        private ICollection GetCptsDomain() {
            if (null == GetCpts) {
                return null;
            }
            return GetCpts(this).ToList();
        }

        /// <summary>
        /// Snapshot of the borings offered for this segment, or null while no delegate is set.
        /// </summary>
        private ICollection GetBoringsDomain() {
            if (null == GetBorings) {
                return null;
            }
            return GetBorings(this).ToList();
        }

        private ICollection GetFillMaterialDomain()
        {
            return DomainProvider.GetDomain("Soil");
        }

        /// <summary>
        /// Snapshot of the surface lines offered for this segment, or null while no delegate is
        /// set.
        /// </summary>
        private ICollection GetSurfaceLineDomain() {
            if (null == GetSurfaceLines) {
                return null;
            }
            return GetSurfaceLines(this).ToList();
        }

        private double Distance(IGeographicPoint point1, IGeographicPoint point2) {
            return Routines2D.Compute2DDistance(point1.X, point1.Y, point2.X, point2.Y);
        }

        private bool Has1DProfiles() {
            return stochasticSoilModel.Has1DProfiles();
        }

        /// <summary>
        /// Runs for every change published anywhere; a change to one of this segment's own
        /// profiles, CPTs or borings is re-published as a change of the segment. The segment's own
        /// AfterChange does not come back here as a match, because a SoilSegment is none of the
        /// three sender types.
        /// </summary>
        private void DataEventPublisherOnOnAfterChange(object sender, PublishEventArgs e) {
            var stochasticSoilProfile = sender as StochasticSoilProfile;
            if (stochasticSoilProfile != null && stochasticSoilModel.StochasticSoilProfiles.Contains(stochasticSoilProfile)) {
                DataEventPublisher.AfterChange(this);
            }

            var conePenetrationTestPerSegment = sender as ConePenetrationTestPerSegment;
            if (conePenetrationTestPerSegment != null && cpts.Contains(conePenetrationTestPerSegment))
            {
                DataEventPublisher.AfterChange(this);
            }

            var boringPerSegment = sender as BoringPerSegment;
            if (boringPerSegment != null && borings.Contains(boringPerSegment))
            {
                DataEventPublisher.AfterChange(this);
            }
        }

        /// <summary>
        /// Warns when the model has profiles and their probabilities add up to a total that differs
        /// from 1 by more than 0.001: 0.6 + 0.3 = 0.9 warns, 0.9995 does not, and an empty model
        /// never warns. The id "SumProbabilities" links the warning to Repair.
        /// </summary>
        [Validate]
        public ValidationResult[] SumProbabilities() {
            if (stochasticSoilModel.StochasticSoilProfiles.Count > 0 && (Math.Abs((stochasticSoilModel.GetSumProbabilities()) - 1) > 0.001)) {
                    return new [] { new ValidationResult(ValidationResultType.Warning, "Sums of probabilities not equal to 1 (100%)", this, "ProbabilityOfOccurrence", "SumProbabilities", this)
};
            }

            return new ValidationResult[0];
        }

        /// <summary>
        /// Only the probability-sum warning can be repaired; the model adjusts the probabilities
        /// itself.
        /// </summary>
        public void Repair(object subject, string property, string id) {
            if (id == "SumProbabilities") {
                stochasticSoilModel.RepairSumOfProbabilities();
            }
        }

        /// <summary>
        /// Any id other than "SumProbabilities" has an empty description.
        /// </summary>
        public string GetRepairDescription(object subject, string property, string id) {
            switch (id) {
                case "SumProbabilities":
                    return "Modify probability to get total probability in SoilSegment of 100 %";
                default:
                    return "";
            }
        }
    }
}
