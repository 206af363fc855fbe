/*
 * Presents a SurfaceLine2 through the SurfaceLine API by forwarding almost every member to the
 * wrapped instance held in a single field. Point and type queries go to the wrapped line's
 * characteristic-point collection. Location, naming and time properties go to its Geometry point
 * string, so both views read and write the same underlying data. Members that change the
 * collection in bulk (UpdateCharacteristicPointList, Clear) raise data events so listeners can
 * refresh. The parameterless constructor and the serializer property exist for XML serialization.
 * An instance built that way has no wrapped line until that property is set, and most members
 * would then dereference null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Quarovan.Geographic;
using Quarovan.Geometry;
using Quarovan.Geotechnics.GeotechnicalGeometry;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Geotechnics.Validation;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Extensions;
using CharacteristicPointType = Quarovan.Geotechnics.SurfaceLines.CharacteristicPointType;
using SurfaceLineExtensions = Quarovan.Geotechnics.SurfaceLines.SurfaceLine2Extensions;

namespace Quarovan.Geotechnics.Adapters
{
    public class SurfaceLineAdapter : SurfaceLine
    {
        /// <summary>
        /// This is the adapter's only state: every overridden member reads or writes through this
        /// instance, so the adapter keeps no point data of its own.
        /// </summary>
        private SurfaceLine2 wrapperSurfaceLine;

        public SurfaceLineAdapter(SurfaceLine2 surfaceLine2)
        {
            // Rejecting null here means every forwarding member can rely on the field being set
            // when the adapter was built through this constructor.
            if (surfaceLine2 == null)
            {
                throw new ArgumentNullException(nameof(surfaceLine2));
            }
            wrapperSurfaceLine = surfaceLine2;
        }

        /// <summary>
        /// Returns the wrapped instance itself rather than a copy, so any change made through it is
        /// visible through this adapter too.
        /// </summary>
        public SurfaceLine2 GetWrappedSurfaceLine()
        {
            return wrapperSurfaceLine;
        }

        [XmlIgnore]
        public override IList<CharacteristicPoint> CharacteristicPointsList => wrapperSurfaceLine.CharacteristicPoints;
        
        /// <summary>
        /// Built from the wrapped characteristic-point list on each access and keyed by point type,
        /// so it always reflects the list's current content.
        /// </summary>
        [XmlIgnore]
        public override IDictionary<CharacteristicPointType, GeometryPoint> CharacteristicPoints => wrapperSurfaceLine.CharacteristicPoints.AsReadOnlyDictionary();

        /// <summary>
        /// The flag lives on the wrapped collection, so setting it here changes the rule for every
        /// other user of the same SurfaceLine2.
        /// </summary>
        [XmlIgnore]
        public override bool AreCharacteristicPointsPartOfSurfaceLine
        {
            get => wrapperSurfaceLine.CharacteristicPoints.GeometryMustContainPoint;

            set => wrapperSurfaceLine.CharacteristicPoints.GeometryMustContainPoint = value;
        }

        [XmlIgnore]
        public override bool HasDike => wrapperSurfaceLine.HasDike();

        [XmlIgnore]
        public override bool HasShoulderInside => wrapperSurfaceLine.HasShoulderInside();

        [XmlIgnore]
        public override bool HasDitch => wrapperSurfaceLine.HasDitch();

        public override void UpdateCharacteristicPointList()
        {
            // Selects the geometry points for which no characteristic point holds that
            // GeometryPoint (compared with !=), and wraps each in a new CharacteristicPoint bound
            // to the wrapped collection. For example, with geometry points A, B and C, where only
            // A and C have characteristic points, one new entry is created for B.
            var missingPointsWithTypes = wrapperSurfaceLine.Geometry.Points
.Where(p => CharacteristicPointsList.All(charPoint => charPoint.GeometryPoint != p))
.Select(p => new CharacteristicPoint(wrapperSurfaceLine.CharacteristicPoints, p))
.ToList();

            // The list-modified event is raised only when something was added, so calling this on
            // a complete list produces no notification.
            if (missingPointsWithTypes.Any())
            {
                // add all missing points at once, to account for collections that throw events for each added point
                wrapperSurfaceLine.CharacteristicPoints.AddRange(missingPointsWithTypes);

                DataEventPublisher.DataListModified(CharacteristicPointsList);
            }
        }

        public override void Clear()
        {
            // Before-change notifications for all three views go out first, then the collection is
            // cleared, then each view is reported as modified, so listeners see the old state
            // before the clear and the new state after it.
            DataEventPublisher.BeforeChange(this, nameof(CharacteristicPointsList));
            DataEventPublisher.BeforeChange(this, nameof(CharacteristicPoints));
            DataEventPublisher.BeforeChange(this, nameof(Points));
            wrapperSurfaceLine.CharacteristicPoints.Clear();
            DataEventPublisher.DataListModified(CharacteristicPointsList);
            DataEventPublisher.DataListModified(CharacteristicPoints);
            DataEventPublisher.DataListModified(Points);
        }

        public override void RemovePoint(CharacteristicPointType type)
        {
            // Only the first characteristic point with this type is removed. A type that is not
            // present is ignored without error.
            var point = wrapperSurfaceLine.CharacteristicPoints.FirstOrDefault(cp => cp.CharacteristicPointType == type);

            if (point != null)
            {
                wrapperSurfaceLine.CharacteristicPoints.Remove(point);
            }
        }

        public override IEnumerable<GeometryPoint> GetPointSegmentBetween(double startX, double endX)
        {
            return wrapperSurfaceLine.GetPointSegmentBetween(startX, endX);
        }

        public override IEnumerable<GeometryPoint> GetPointSegmentIncluding(double startX, double endX)
        {
            return wrapperSurfaceLine.GetPointSegmentIncluding(startX, endX);
        }

        public override IEnumerable<GeometryPoint> GetSurfaceLineTailIncluding(double startX)
        {
            return wrapperSurfaceLine.GetSurfaceLineTailIncluding(startX);
        }

        public override LocalizedGeometryPointString Clone()
        {
            // The new adapter wraps the result of FullDeepClone rather than this adapter's own
            // instance, so the two adapters hold different SurfaceLine2 objects.
            return new SurfaceLineAdapter(wrapperSurfaceLine.FullDeepClone());
        }

        public override void Assign(SurfaceLine surfaceLine)
        {
            // The name goes straight to the wrapped line, bypassing the Name setter, so neither
            // its empty and unchanged checks nor the Geometry name update in SetName run here.
            wrapperSurfaceLine.Name = surfaceLine.Name;

            wrapperSurfaceLine.CharacteristicPoints.Clear();

            // Each source point is cloned and added with every type the source reports for it, so
            // this line ends up with its own GeometryPoint objects. A null surfaceLine throws on
            // the first access above.
            foreach (var gp in surfaceLine.Points)
            {
                wrapperSurfaceLine.AddCharacteristicPoint((GeometryPoint)gp.Clone(), surfaceLine.GetPointTypes(gp).ToArray());
            }

            wrapperSurfaceLine.CharacteristicPoints.GeometryMustContainPoint = surfaceLine.AreCharacteristicPointsPartOfSurfaceLine;
        }

        public override IEnumerable<CharacteristicPointType> GetPointTypes(GeometryPoint point)
        {
            return wrapperSurfaceLine.GetCharacteristicPoints(point);
        }

        public override void AddPointType(GeometryPoint point, CharacteristicPointType type)
        {
            // The type is added only when the geometry already has a point at the same location
            // (LocationEquals); otherwise the call does nothing. AddPoint, by contrast, forwards
            // without this check.
            if (wrapperSurfaceLine.Geometry.Points.Any(gp => gp.LocationEquals(point)))
            {
                wrapperSurfaceLine.AddCharacteristicPoint(point, type);
            }
        }

        public override GeometryPoint GetDikeToeInward()
        {
            // The base result is tried first, and the DikeToeAtPolder entry is the fallback. A
            // point whose X is NaN counts as undefined in both steps. For example, a base result
            // with X = NaN and a polder toe at X = 12.5 returns the polder toe; if both are
            // missing or NaN, the result is null.
            GeometryPoint point = base.GetDikeToeInward();

            if (point != null && !double.IsNaN(point.X))
            {
                return point;
            }

            point = CharacteristicPoints[Geotechnics.SurfaceLines.CharacteristicPointType.DikeToeAtPolder];

            if (point != null && !double.IsNaN(point.X))
            {
                return point;
            }

            return null;
        }

        public override double GetCotangentOfInnerSlope()
        {
            return wrapperSurfaceLine.GetCotangentOfInnerSlope();
        }

        public override bool IsCharacteristicPoint(GeometryPoint point)
        {
            return wrapperSurfaceLine.GetCharacteristicPoints(point).Any();
        }

        public override bool IsNonWaterRetainingObjectPoint(GeometryPoint point)
        {
            return wrapperSurfaceLine.IsNonWaterRetainingObjectPoint(point);
        }

        public override int GetCharacteristicPointCount()
        {
            // Entries typed None are left out of the count, so it counts typed characteristic
            // points only.
            return wrapperSurfaceLine.CharacteristicPoints.Count(cp => cp.CharacteristicPointType != CharacteristicPointType.None);
        }

        public override void EnsurePointOfType(double x, double y, double z, CharacteristicPointType? type)
        {
            wrapperSurfaceLine.EnsurePointOfType(x, y, z, type);
        }

        public override bool IsDitchCorrect()
        {
            return wrapperSurfaceLine.IsDitchCorrect();
        }

        public override double TanSlopeInside()
        {
            return wrapperSurfaceLine.TanSlopeInside();
        }

        public override double DetermineShoulderLengthForGivenShoulderTopInside(GeometryPoint shoulderTopInside)
        {
            return wrapperSurfaceLine.DetermineShoulderLengthForGivenShoulderTopInside(shoulderTopInside);
        }

        public override double DetermineShoulderHeight()
        {
            return wrapperSurfaceLine.DetermineShoulderHeight();
        }

        public override double DetermineShoulderWidth()
        {
            return wrapperSurfaceLine.DetermineShoulderWidth();
        }

        public override void Dispose()
        {
        }

        /// <summary>
        /// Left empty because the adapter's state comes only from the constructor argument or the
        /// serializer property.
        /// </summary>
        protected override void Initialize()
        {
        }

        protected override bool AreAllCharacteristicPointsXCoordinatesAscending()
        {
            // The validator returns a sequence of findings; an empty sequence means the
            // characteristic points are in ascending X order, and any finding makes this return
            // false.
            SurfaceLine2Validator validator = new SurfaceLine2Validator();
            return !validator.ValidateCharacteristicPointsAreOrdered(wrapperSurfaceLine).Any();
        }

        protected override bool AreAllCharacteristicPointsInCorrectShape()
        {
            // Same pattern as the ordering check: the shape is accepted only when
            // ValidateDikeShape reports nothing.
            SurfaceLine2Validator validator = new SurfaceLine2Validator();
            return !validator.ValidateDikeShape(wrapperSurfaceLine).Any();
        }

        [XmlIgnore]
        public override GeometryPoint this[CharacteristicPointType type]
        {
            get
            {
                // Yields the geometry point of the first entry with this type, or null when no
                // entry has it.
                var point = wrapperSurfaceLine.CharacteristicPoints.FirstOrDefault(cp => cp.CharacteristicPointType == type);
                return point == null ? null : point.GeometryPoint;
            }
        }

        /// <summary>
        /// Gives the first type the wrapped line reports for the point. When it reports none,
        /// FirstOrDefault yields the enum's default value.
        /// </summary>
        [XmlIgnore]
        public override CharacteristicPointType this[GeometryPoint point] => wrapperSurfaceLine.GetCharacteristicPoints(point).FirstOrDefault();
        [XmlIgnore]
        public override LocalizedGeometryPointString SurfaceLine => wrapperSurfaceLine.Geometry;

        public override bool IsDefined(CharacteristicPointType characteristicPointType)
        {
            return wrapperSurfaceLine.HasAnnotation(characteristicPointType);
        }

        public override void AddPoint(GeometryPoint point, CharacteristicPointType type)
        {
            wrapperSurfaceLine.AddCharacteristicPoint(point, type);
        }

        public override SurfaceLines.CharacteristicPoint[] GetRange(CharacteristicPointType startType, CharacteristicPointType endType)
        {
            return wrapperSurfaceLine.GetRange(startType, endType);
        }

        /// <summary>
        /// Left empty because Points and CharacteristicPointsList both read the wrapped line
        /// directly, so there is no separate copy to keep in step.
        /// </summary>
        protected override void SynchronizePoints()
        {
        }

        /// <summary>
        /// This and the location and time properties below are stored on the wrapped line's
        /// Geometry, not on the SurfaceLine2 itself.
        /// </summary>
        [XmlIgnore]
        public override GeographicPoint OriginalXy
        {
            get => wrapperSurfaceLine.Geometry.OriginalXy;
            set => wrapperSurfaceLine.Geometry.OriginalXy = value;
        }

        [XmlIgnore]
        public override GeographicPoint Origin => wrapperSurfaceLine.Geometry.Origin;

        [XmlIgnore]
        public override double LatitudeAngle
        {
            get => wrapperSurfaceLine.Geometry.LatitudeAngle;
            set => wrapperSurfaceLine.Geometry.LatitudeAngle = value;
        }

        [XmlIgnore]
        public override double Offset
        {
            get => wrapperSurfaceLine.Geometry.Offset;
            set => wrapperSurfaceLine.Geometry.Offset = value;
        }

        [XmlIgnore]
        public override DikeSideType LeftDikeSideType
        {
            get => wrapperSurfaceLine.Geometry.LeftDikeSideType;
            set => wrapperSurfaceLine.Geometry.LeftDikeSideType = value;
        }

        [XmlIgnore]
        public override bool IsTimeDependent
        {
            get => wrapperSurfaceLine.Geometry.IsTimeDependent;
            set => wrapperSurfaceLine.Geometry.IsTimeDependent = value;
        }

        [XmlIgnore]
        public override DateTime FromTime
        {
            get => wrapperSurfaceLine.Geometry.FromTime;
            set => wrapperSurfaceLine.Geometry.FromTime = value;
        }

        [XmlIgnore]
        public override DateTime UntilTime
        {
            get => wrapperSurfaceLine.Geometry.UntilTime;
            set => wrapperSurfaceLine.Geometry.UntilTime = value;
        }

        [XmlIgnore]
        public override bool IsLocalized => wrapperSurfaceLine.Geometry.IsLocalized;

        public override GeographicString GetGeograpicString()
        {
            return wrapperSurfaceLine.Geometry.GetGeograpicString();
        }

        public override GeometryPoint GetGeometryPoint(GeographicPoint geographicPoint)
        {
            return wrapperSurfaceLine.Geometry.GetGeometryPoint(geographicPoint);
        }

        public override int GetIndex(double x, IndexSearchType indexSearchType)
        {
            return wrapperSurfaceLine.Geometry.GetIndex(x, indexSearchType);
        }

        public override void ConvertGlobalToLocalXZSurfaceLine()
        {
            wrapperSurfaceLine.Geometry.ConvertGlobalToLocalXZSurfaceLine();
        }

        public override GeometryPoint GetLocalPoint(GeometryPoint geometryPoint)
        {
            return wrapperSurfaceLine.Geometry.GetLocalPoint(geometryPoint);
        }

        [XmlIgnore]
        public override IList<GeometryPoint> Points => wrapperSurfaceLine.Geometry.Points;

        public override void AddOrRemoveListObject(object aPoint, bool aToAdd, int aIndex)
        {
            // aPoint must be a GeometryPoint, or this cast throws InvalidCastException.
            GeometryPoint point = (GeometryPoint)aPoint;

            if (aToAdd)
            {
                // Adding inserts a new characteristic point for the geometry point at aIndex in
                // the characteristic-point collection.
                wrapperSurfaceLine.CharacteristicPoints.Insert(aIndex, new SurfaceLines.CharacteristicPoint(wrapperSurfaceLine.CharacteristicPoints, point));
            }
            else
            {
                // Every entry holding this GeometryPoint is removed, not just the first. ToArray
                // takes a snapshot so the collection is not modified while the query over it is
                // still being enumerated.
                foreach (var item in wrapperSurfaceLine.CharacteristicPoints.Where(cp => cp.GeometryPoint == point).ToArray())
                {
                    wrapperSurfaceLine.CharacteristicPoints.Remove(item);
                }
            }
        }

        public override void SortPointsByXAscending()
        {
            wrapperSurfaceLine.SortPoints();
        }

        public override bool Equals(GeometryPointString other)
        {
            // Equality is decided by the wrapped Geometry point string alone; characteristic point
            // types do not take part.
            return wrapperSurfaceLine.Geometry.Equals(other);
        }

        public override bool IsIdentical(GeometryPointString other)
        {
            return wrapperSurfaceLine.Geometry.IsIdentical(other);
        }

        [XmlIgnore]
        public override string Name
        {
            get => wrapperSurfaceLine.Name;
            set
            {
                // An empty string or an unchanged name is ignored. A null value passes the empty
                // check and reaches SetName unless the current name is also null.
                if (value == "" || wrapperSurfaceLine.Name == value)
                {
                    return;
                }

                SetName(value);
            }
        }

        public override string Description
        {
            get => wrapperSurfaceLine.Geometry.Description;
            set => wrapperSurfaceLine.Geometry.Description = value;
        }

        public override void SetName(string name)
        {
            // The Geometry name is set first and then the wrapped line's, which keeps the two
            // names equal. Calling SetName directly skips the checks in the Name setter.
            wrapperSurfaceLine.Geometry.SetName(name);
            wrapperSurfaceLine.Name = name;
        }

        #region Serialization

        /// <summary>
        /// Because the Obsolete attribute is set to error, any other call site fails to compile.
        /// The wrapped line stays null until the serializer assigns WrappedSurfaceLine_Serializer.
        /// </summary>
        [Obsolete("Only exists for serialization", true)]
        public SurfaceLineAdapter() { }

        /// <summary>
        /// The serializer reads and writes the wrapped line through this property. Most forwarding
        /// properties are marked XmlIgnore, so the saved form is mainly the wrapped SurfaceLine2.
        /// </summary>
        [Obsolete("Only exists for serialization", true)]
        public SurfaceLine2 WrappedSurfaceLine_Serializer
        {
            get => wrapperSurfaceLine;
            set { wrapperSurfaceLine = value; }
        }

        #endregion Serialization
    }
}
