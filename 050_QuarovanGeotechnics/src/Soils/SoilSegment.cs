using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Quarovan.Geographic;
using Quarovan.Geotechnics.ConePenetrationTest;
using Quarovan.Geotechnics.Mechanisms;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Mathematics;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Data;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Extensions;
using Quarovan.Standard.Language;
using Quarovan.Standard.Validation;

namespace Quarovan.Geotechnics.Soils
{
    [TrackChanges]
    [XmlOldName("Quarovan.Geotechnics.SoilSegment")]
    public class SoilSegment :
        IGeographicString,
        IGeographic,
        IName,
        IListCloneable,
        IDomain,
        IVisibleEnabled,
        IDisposable
    {
        private List<IGeographicPoint> points = new List<IGeographicPoint>();

        private string segmentId = "";
        private Mechanism mechanism;
        private StochasticSoilModel stochasticSoilModel = new StochasticSoilModel();
        private Soil defaultFillMaterialName;
        private SurfaceLine2 surfaceLine;
        private bool createSettlementZones;

        /// <summary>
        /// List of cone penetration tests in with field Xlocal and a reference to underlying data..
        /// </summary>
        public List<ConePenetrationTestPerSegment> Cpts { get; } = new List<ConePenetrationTestPerSegment>();

        /// <summary>
        /// List of borings in with field Xlocal and a reference to underlying data.
        /// </summary>
        public List<BoringPerSegment> Borings { get; } = new List<BoringPerSegment>();

        /// <summary>
        /// The handler is attached to a static publisher. Dispose must detach it, or the publisher
        /// keeps this instance alive and it keeps relaying changes.
        /// </summary>
        public SoilSegment()
        {
            Name = "SoilSegment";
            DataEventPublisher.OnAfterChange += DataEventPublisherOnOnAfterChange;
        }

        #region Properties

        /// <summary>
        /// Segment name
        /// </summary>
        [PropertyOrder(0, 1)]
        [Label("Segment")]
        [Browsable(false)]
        public string SegmentId
        {
            get => segmentId;
            set
            {
                DataEventPublisher.BeforeChange(this, new object[] { "Segment" });
                segmentId = value;
                DataEventPublisher.AfterChange(this, new object[] { "Segment" });
            }
        }

        /// <summary>
        /// Points of segment.
        /// </summary>
        [Browsable(false)]
        [XmlElement("Points")]
        public virtual string PointsWKT
        {
            get => WKTSupport.GetWKT(this);
            // Replaces all points without raising change events.
            set
            {
                points.Clear();
                points.AddRange(WKTSupport.GetGeographic(value));
            }
        }

        /// <summary>
        /// Segment dike soil model type.
        /// </summary>
        [Browsable(false)]
        [Validate]
        public StochasticSoilModel StochasticSoilModel
        {
            get => stochasticSoilModel;
            set
            {
                DataEventPublisher.BeforeChange(this, new object[] { nameof(StochasticSoilModel) });
                stochasticSoilModel = value;
                DataEventPublisher.AfterChange(this, new object[] { nameof(StochasticSoilModel) });
            }
        }

        /// <summary>
        /// Mechanism.
        /// </summary>
        [PropertyOrder(1, 1)]
        public Mechanism Mechanism
        {
            get => mechanism;
            set
            {
                DataEventPublisher.BeforeChange(this, new object[] { nameof(Mechanism) });
                mechanism = value;
                DataEventPublisher.AfterChange(this, new object[] { nameof(Mechanism) });
            }
        }

        /// <summary>
        /// A callback that may be set from an external component to retrieve a list of <see cref="ConePenetrationTestData"/> .
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public static Func<SoilSegment, IEnumerable<ConePenetrationTestData>> GetCpts { get; set; }

        /// <summary>
        /// A callback that may be set from an external component to retrieve a list of <see cref="Boring"/> .
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public static Func<SoilSegment, IEnumerable<Boring>> GetBorings { get; set; }

        /// <summary>
        /// A callback that may be set from an external component to retrieve a list of <see cref="SurfaceLine2"/> .
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public static Func<SoilSegment, IEnumerable<SurfaceLine2>> GetSurfaceLines { get; set; }


        /// <summary>
        /// Default fill material.
        /// </summary>
        [Browsable(false)]
        public Soil DefaultFillMaterialName
        {
            get => defaultFillMaterialName;
            set
            {
                DataEventPublisher.BeforeChange<SoilSegment>(this, x => x.DefaultFillMaterialName);
                defaultFillMaterialName = value;
                DataEventPublisher.AfterChange<SoilSegment>(this, x => x.DefaultFillMaterialName);
            }
        }

        /// <summary>
        /// Surface line.
        /// </summary>
        [Browsable(false)]
        public SurfaceLine2 SurfaceLine
        {
            get => surfaceLine;
            set
            {
                DataEventPublisher.BeforeChange<SoilSegment>(this, x => x.SurfaceLine);
                surfaceLine = value;
                DataEventPublisher.AfterChange<SoilSegment>(this, x => x.SurfaceLine);
            }
        }


        /// <summary>
        /// A domain provider that may be set from an external component.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public static IDomain DomainProvider { get; set; }

        /// <summary>
        /// Create settlement zones.
        /// </summary>
        [Browsable(false)]
        public bool CreateSettlementZones
        {
            get => createSettlementZones;
            set
            {
                DataEventPublisher.BeforeChange<SoilSegment>(this, x => x.CreateSettlementZones);
                createSettlementZones = value;
                DataEventPublisher.AfterChange<SoilSegment>(this, x => x.CreateSettlementZones);
            }
        }

        /// <summary>
        /// A callback that may be set from an external component to handle after updating the surfacelines and creating 2D profiles.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public static Func<List<StochasticSoilProfile>, bool> UpdateForNewSoilSurfaceProfiles { get; set; }

        /// <summary>
        /// The points of this soil model containing their x-coordinates and y-coordinates.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public IList<IGeographicPoint> Points => points;

        #endregion

        #region IName Members

        /// <summary>
        /// name of dike section profile.
        /// </summary>
        [PropertyOrder(0, 0)]
        [Label("Name")]
        [Data]
        public string Name
        {
            get => stochasticSoilModel.Name;
            set
            {
                DataEventPublisher.BeforeChange(this, new object[] { nameof(Name) });
                stochasticSoilModel.Name = value;
                DataEventPublisher.AfterChange(this, new object[] { nameof(Name) });
            }
        }

        #endregion

        #region IGeographic Members

        /// <summary>
        /// Gets the length of the soil segment.
        /// </summary>
        /// <returns>Length</returns>
        public double GetSegmentLength()
        {
            // For an empty point list the index is −1, so the length is 0.
            return GetSegmentLengthUpToAndIncludingIndex(points.Count - 1);
        }

        /// <summary>
        /// Assigns Location.
        /// </summary>
        public void Assign(SoilSegment soilSegment)
        {
            // Name is written before the model is replaced. The cloned model carries the source's
            // name anyway.
            Name = soilSegment.Name;
            // Fields are set directly here, so no change events are raised for the mechanism,
            // points or model.
            mechanism = soilSegment.Mechanism;
            points = new List<IGeographicPoint>();
            foreach (var p in soilSegment.Points)
            {
                var p2 = new GeographicPoint();
                p.CloneProperties(p2);
                points.Add(p2);
            }
            stochasticSoilModel = new StochasticSoilModel();
            stochasticSoilModel = (StochasticSoilModel)soilSegment.StochasticSoilModel.Clone();
        }

        /// <summary>
        /// Sets the Xlocal value of the cpts by calculating the distance to the soil segment.
        /// </summary>
        public void SetXlocalForCpts()
        {
            // At least two points are needed to form a line. Otherwise every Xlocal is left
            // unchanged.
            if (points != null && points.Count > 1)
            {
                foreach (var cpt in Cpts)
                {
                    // Entries without test data keep their previous Xlocal.
                    if (cpt.ConePenetrationTestData != null)
                    {
                        var testPoint = new GeographicPoint(cpt.ConePenetrationTestData.X, cpt.ConePenetrationTestData.Y);
                        var closestPoint = GetPointClosestToTest(testPoint);
                        // IndexOf returns the first occurrence of the returned vertex.
                        int closestPointIndex = Points.IndexOf(closestPoint);

                        double lengthFromPointAtClosestIndexToProjectedTestPoint =
                            GetLengthFromPointAtIndexToProjectedTestPoint(closestPointIndex, testPoint);

                        double segmentLengthUpToAndIncludingClosestPoint =
                            GetSegmentLengthUpToAndIncludingIndex(closestPointIndex);

                        cpt.Xlocal = segmentLengthUpToAndIncludingClosestPoint + lengthFromPointAtClosestIndexToProjectedTestPoint;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the X location of the boring by calculating the distance to the soil segment.
        /// </summary>
        public void SetXlocalForBorings()
        {
            if (points != null && points.Count > 1)
            {
                foreach (var boring in Borings)
                {
                    // Entries without a boring keep their previous Xlocal.
                    if (boring.Boring != null)
                    {
                        var testPoint = new GeographicPoint(boring.Boring.X, boring.Boring.Y);
                        var closestPoint = GetPointClosestToTest(testPoint);
                        int closestPointIndex = Points.IndexOf(closestPoint);

                        double lengthFromPointAtClosestIndexToProjectedTestPoint =
                            GetLengthFromPointAtIndexToProjectedTestPoint(closestPointIndex, testPoint);

                        double segmentLengthUpToAndIncludingClosestPoint =
                            GetSegmentLengthUpToAndIncludingIndex(closestPointIndex);

                        boring.Xlocal = segmentLengthUpToAndIncludingClosestPoint + lengthFromPointAtClosestIndexToProjectedTestPoint;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the total length of the surfaceline up to and including the line segment at the specified index
        /// </summary>
        /// <param name="index">Referring to the number of the start point of the line element</param>
        public double GetSegmentLengthUpToAndIncludingIndex(int index)
        {
            double length = 0;

            for (int i = 1; i <= index; i++)
            {
                length += Distance(points[i], points[i - 1]);
            }

            return length;
        }

        /// <summary>
        /// Converts 1D profiles only when some exist. The update callback and the selection
        /// notification still run whenever a model is present, even if nothing was converted.
        /// </summary>
        public void Replace1DProfilesByCreating2DProfiles()
        {
            if (stochasticSoilModel != null && stochasticSoilModel.Has1DProfiles())
            {
                stochasticSoilModel.Replace1DProfilesByCreating2DProfiles(surfaceLine,
                    defaultFillMaterialName, createSettlementZones);
            }

            if (stochasticSoilModel != null)
            {
                UpdateForNewSoilSurfaceProfiles?.Invoke(stochasticSoilModel.StochasticSoilProfiles);
            }

            // Raised even when the model is null.
            DataEventPublisher.SelectionChanged(this);
        }

        [Validate]
        public ValidationResult[] SumProbabilities()
        {
            // An empty model produces no error. Otherwise the sum must be within 0.001 of 1, so
            // 0.9995 passes and 0.998 is reported.
            if (stochasticSoilModel.StochasticSoilProfiles.Count > 0 &&
                Math.Abs(stochasticSoilModel.GetSumProbabilities() - 1.0) > 0.001)
            {
                return new[]
                {
                    new ValidationResult(ValidationResultType.Error,
                        LocalizationManager.GetTranslatedText(this, "ValidateSegmentProbabilities"), this)
                };
            }

            return Array.Empty<ValidationResult>();
        }

        #endregion IGeographic Members

        public override string ToString()
        {
            return Name;
        }

        public void Dispose()
        {
            DataEventPublisher.OnAfterChange -= DataEventPublisherOnOnAfterChange;
        }

        /// <summary>
        /// Gets the domain for selection of a property
        /// </summary>
        /// <param name="property">The property name</param>
        /// <returns>A list that can be populated by DataGridViewComboBoxItems of different types or
        /// a list with uniform content that can be presented to the user as a combobox.</returns>
        public System.Collections.ICollection GetDomain(string property)
        {
            switch (property)
            {
                case nameof(Cpts):
                    return GetCptsDomain();
                case nameof(Borings):
                    return GetBoringsDomain();
                case nameof(DefaultFillMaterialName):
                    return GetFillMaterialDomain();
                case nameof(SurfaceLine):
                    return GetSurfaceLineDomain();
                case nameof(Mechanism):
                    return MechanismSupport.Mechanisms;
                default:
                    return null;
            }
        }
        /// <summary>
        /// Clones a soil segment.
        /// </summary>
        /// <param name="list">The list the clone will be added to.</param>
        /// <returns>A clone of the soil segment.</returns>
        public object Clone(System.Collections.IList list)
        {
            var clone = new SoilSegment();
            clone.Assign(this);
            var usedSoilModels = GetListOfUsedStochasticSoilModels(list);
            clone.StochasticSoilModel.Name = UniqueNameProvider.ProvideNewUniqueName(usedSoilModels, clone.StochasticSoilModel.Name);
            return clone;
        }
        /// <summary>
        /// Gets if the property should be visible
        /// </summary>
        /// <param name="property">The property name</param>
        /// <returns>true if visible; false if not.</returns>
        public bool IsVisible(string property)
        {
            var isEnabled = (GetSurfaceLineDomain()?.Count ?? 0) > 0 && Has1DProfiles() && mechanism == Mechanism.Stability;

            switch (property)
            {
                case nameof(Cpts):
                    // Cpts and Borings are shown only when the external callback supplies at least
                    // one candidate.
                    return (GetCptsDomain()?.Count ?? 0) > 0;
                case nameof(Borings):
                    return (GetBoringsDomain()?.Count ?? 0) > 0;
                case nameof(SurfaceLine):
                case nameof(DefaultFillMaterialName):
                case nameof(Replace1DProfilesByCreating2DProfiles):
                case nameof(CreateSettlementZones):
                    return isEnabled;
                default:
                    return true;
            }
        }
        /// <summary>
        /// Gets if the property should be enabled
        /// </summary>
        /// <param name="property">The property name</param>
        /// <returns>true if enabled; false if disabled.</returns>
        public bool IsEnabled(string property)
        {
            switch (property)
            {
                // Conversion needs at least one fill soil, 1D profiles and a chosen surface line.
                case nameof(Replace1DProfilesByCreating2DProfiles):
                    if (GetFillMaterialDomain().Count > 0 && Has1DProfiles())
                    {
                        return surfaceLine != null;
                    }
                    return false;

                case nameof(CreateSettlementZones):
                    // Settlement zones require a chosen surface line that has a dike.
                    return (surfaceLine is not null && surfaceLine.HasDike());
                default:
                    return true;
            }
        }

        /// <summary>
        /// Returns the first vertex at the minimum distance, so on a tie the earlier vertex wins;
        /// returns null when there are no points.
        /// </summary>
        private IGeographicPoint GetPointClosestToTest(IGeographicPoint testPoint)
        {
            double minDistance = double.MaxValue;
            IGeographicPoint closestPoint = null;
            foreach (var point in points)
            {
                double distance = Distance(point, testPoint);
                if (distance < minDistance)
                {
                    minDistance = distance;
                    closestPoint = point;
                }
            }

            return closestPoint;
        }

        /// <summary>
        /// Gets the distance from the point device at index and the projected point
        /// on the line between the point device at index and the next/previous point device
        /// </summary>
        /// <param name="index"> the index of the device</param>
        /// <param name="testPoint">the position of the test</param>
        /// <returns>The signed distance along the segment; negative towards the previous point.</returns>
        private double GetLengthFromPointAtIndexToProjectedTestPoint(int index, IGeographicPoint testPoint)
        {
            double? lengthA = null;
            double? lengthB = null;
            if (index > 0)
            {
                Routines2D.GetPointOnLineClosestTo(testPoint.X, testPoint.Y, points[index - 1].X, points[index - 1].Y, points[index].X,
                    points[index].Y, out var projectedX, out var projectedY);

                var projectedPointOnLeft = new GeographicPoint(projectedX, projectedY);

                if (IsPointInLimitsofLine(testPoint.X, testPoint.Y, points[index - 1].X, points[index - 1].Y,
                    points[index].X, points[index].Y))
                {
                    lengthA = Distance(Points[index], projectedPointOnLeft);
                }
            }

            if (index < points.Count - 1)
            {
                Routines2D.GetPointOnLineClosestTo(testPoint.X, testPoint.Y, Points[index].X, points[index].Y,
                    points[index + 1].X, points[index + 1].Y, out var projectedX, out var projectedY);
                var projectedPointOnRight = new GeographicPoint(projectedX, projectedY);
                if (IsPointInLimitsofLine(testPoint.X, testPoint.Y, points[index].X, points[index].Y,
                        points[index + 1].X, points[index + 1].Y))
                {
                    lengthB = Distance(Points[index], projectedPointOnRight);
                }
            }

            // When the foot lies on neither neighbouring line, the test is placed at the closest
            // vertex itself.
            if (lengthA == null && lengthB == null)
            {
                return 0;
            }

            if (lengthA == null)
            {
                return lengthB.Value;
            }

            if (lengthB == null)
            {
                return -lengthA.Value;
            }

            // When both lines qualify, the shorter offset wins. On a tie the previous line wins,
            // so the result is negative.
            return lengthA <= lengthB ? -lengthA.Value : lengthB.Value;
        }

        /// <summary>
        /// Uses the law of cosines to find how far along the line the perpendicular foot of the
        /// point lies, measured from (lineX1, lineY1). For example, the line (0,0)-(10,0) and the
        /// point (3,4) give a = 5, b = √65 and c = 10, so (25 − 65 + 100) / 20 = 3, which is inside
        /// the line.
        /// </summary>
        private bool IsPointInLimitsofLine(double pointX, double pointY, double lineX1, double lineY1, double lineX2, double lineY2)
        {
            double cLength = Routines2D.Compute2DDistance(lineX1, lineY1, lineX2, lineY2);
            double aLength = Routines2D.Compute2DDistance(lineX1, lineY1, pointX, pointY);
            double bLength = Routines2D.Compute2DDistance(lineX2, lineY2, pointX, pointY);
            double lengthFromLeftPointOfLine = (Math.Pow(aLength, 2) - Math.Pow(bLength, 2) + Math.Pow(cLength, 2)) / (2 * cLength);

            // The bounds are strict, so a foot that lands exactly on either end point counts as
            // outside.
            if (lengthFromLeftPointOfLine <= 0 || lengthFromLeftPointOfLine >= cLength)
            {
                return false;
            }

            return true;
        }

        private List<StochasticSoilModel> GetListOfUsedStochasticSoilModels(System.Collections.IList list)
        {
            var usedSoilModels = new List<StochasticSoilModel>();
            // Entries that are not SoilSegment, or that have no model, are skipped.
            foreach (var soilSegment in list)
            {
                var s = soilSegment as SoilSegment;
                if (s != null && s.StochasticSoilModel != null)
                {
                    usedSoilModels.Add(s.StochasticSoilModel);
                }
            }
            return usedSoilModels;
        }

        private ICollection GetCptsDomain()
        {
            // Returns null when no callback is registered.
            return GetCpts?.Invoke(this).ToList();
        }

        private ICollection GetBoringsDomain()
        {
            return GetBorings?.Invoke(this).ToList();
        }
        
        private ICollection GetFillMaterialDomain()
        {
            return DomainProvider.GetDomain("Soil");
        }

        private ICollection GetSurfaceLineDomain()
        {
            return GetSurfaceLines?.Invoke(this).ToList();
        }

        private double Distance(IGeographicPoint point1, IGeographicPoint point2)
        {
            return Routines2D.Compute2DDistance(point1.X, point1.Y, point2.X, point2.Y);
        }

        private bool Has1DProfiles()
        {
            return stochasticSoilModel.Has1DProfiles();
        }

        /// <summary>
        /// A change to a profile, cone penetration test or boring that this segment owns is
        /// republished as a change of the segment itself, so listeners of the segment see it.
        /// </summary>
        private void DataEventPublisherOnOnAfterChange(object sender, PublishEventArgs e)
        {
            if (sender is StochasticSoilProfile stochasticProfile && stochasticSoilModel.StochasticSoilProfiles.Contains(stochasticProfile))
            {
                DataEventPublisher.AfterChange(this);
            }

            if (sender is ConePenetrationTestPerSegment conePenetrationTestPerSegment && Cpts.Contains(conePenetrationTestPerSegment))
            {
                DataEventPublisher.AfterChange(this);
            }

            if (sender is BoringPerSegment boringPerSegment && Borings.Contains(boringPerSegment))
            {
                DataEventPublisher.AfterChange(this);
            }
        }
    }
}
