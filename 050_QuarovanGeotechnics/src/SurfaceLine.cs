/*
 * Models a dike cross-section as an ordered list of geometry points, a dictionary that maps every
 * characteristic point type to one of those points or to null, and a list of CharacteristicPoint
 * wrappers. Editing methods such as EnsurePointOfType, RemovePoint, Clear and Assign keep the
 * points and the dictionary in step, and lookup and measuring methods read the dictionary to find
 * segments, slopes and shoulder sizes. Initialize puts a null entry under every enum key and
 * subscribes three handlers to the static DataEventPublisher events, and Dispose unsubscribes
 * them. When KeepCharacteristicPointsAscending is set, the before-change handler takes a snapshot
 * of the points just before a characteristic point's X changes. The after-change handler then
 * clamps the moved point into the snapshot's X range and re-sorts both lists. The validation
 * methods check the X order of the points and the Z order of toe and top on each side of the dike.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Quarovan.Geometry;
using Quarovan.Geotechnics.GeotechnicalGeometry;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Extensions;
using Quarovan.Standard.Language;
using Quarovan.Standard.Validation;
using Quarovan.Geotechnics.SurfaceLines;

namespace Quarovan.Geotechnics
{
    /// <summary>
    /// A <see cref="SurfaceLine"/> is defined by a set of <see cref="GeometryPoint"/>
    /// for which characteristic points are determined
    /// </summary>
    [Obsolete("Use SurfaceLine2 instead.")]
    public class SurfaceLine : BaseSurfaceLine, IVisibleEnabled
    {
        /// <summary>
        /// Starts as true, so characteristic points count as lying on the line until the setter
        /// receives false.
        /// </summary>
        private bool areCharacteristicPointsPartOfSurfaceLine = true;
        /// <summary>
        /// Index in Points of the surface line point being moved. The before-change handler sets it
        /// and the after-change handler resets it to -1. While it is not -1, no second snapshot is
        /// taken.
        /// </summary>
        private int keepMovingPointsIndex = -1;
        /// <summary>
        /// Cloned copy of Points taken before a move. Its X range and interpolated Z are used after
        /// the move, and later edits to the live points do not affect it.
        /// </summary>
        private GeometryPointString keepMovingSurfaceLinePoints;
        /// <summary>
        /// Guard against re-entry for the CharacteristicPointsList getter.
        /// UpdateCharacteristicPointList reads CharacteristicPointsList again, so nested reads
        /// return the base list directly instead of recursing.
        /// </summary>
        private bool updating;

        /// <summary>
        /// This is to keep all the points on the surfaceline to the left of the point being moved away
        /// during a move. Initially implemented as a visual change, this lets you preview the impact of each
        /// step in a movement of a characteristic point.
        /// The code decides based on position of the point being moved whether or not to keep the characteristic 
        /// points in ascending order or not.
        /// </summary>
        [Browsable(false)]
        public static bool KeepCharacteristicPointsAscending { private get; set; }

        /// <summary>
        /// Get/set the are characteristic points part of surface line
        /// </summary>
        [Label("Characteristic points on surfaceline"),
         Description("Are characteristic points part of surfaceline")]
        public virtual bool AreCharacteristicPointsPartOfSurfaceLine
        {
            get
            {
                return areCharacteristicPointsPartOfSurfaceLine;
            }
            set
            {
                // The BeforeChange and AfterChange calls wrap the whole update, so listeners see
                // one change even when many points are touched.
                DataEventPublisher.BeforeChange(this, "AreCharacteristicPointsPartOfSurfaceLine");
                // True also marks every listed characteristic point as on the surface line and
                // announces a change to Points. False only clears the flag and leaves each
                // IsPointOnSurfaceLine value as it was.
                if (value)
                {
                    areCharacteristicPointsPartOfSurfaceLine = true;
                    foreach (CharacteristicPoint characteristicPoint in CharacteristicPointsList)
                    {
                        if (characteristicPoint.IsPointOnSurfaceLine == false)
                        {
                            characteristicPoint.IsPointOnSurfaceLine = true;
                        }
                    }

                    DataEventPublisher.DataListModified(Points);
                }
                else
                {
                    areCharacteristicPointsPartOfSurfaceLine = false;
                }
                DataEventPublisher.AfterChange(this, "AreCharacteristicPointsPartOfSurfaceLine");
            }
        }

        /// <summary>
        /// Number of points in surface line (Points have a hard reference to a <see cref="CharacteristicPoint"/> if the <see cref="CharacteristicPoint"/> is a surface line point, else they are just referenced in the<see cref="CharacteristicPointsList"/>.)
        /// </summary>
        [Browsable(false), Label("Number of Points in Surface Line")]
        public virtual int SurfaceLinePointCount
        {
            get
            {
                return Points.Count;
            }
        }

        /// <summary>
        /// Has dike or not
        /// </summary>
        [Description("Has dike"), Label("Has dike")]
        public virtual bool HasDike
        {
            get
            {
                // The line counts as having a dike only when all four toe and top points are
                // defined, two on each side.
                return (IsDefined(CharacteristicPointType.DikeToeAtRiver) && IsDefined(CharacteristicPointType.DikeTopAtRiver) && IsDefined(CharacteristicPointType.DikeTopAtPolder) && IsDefined(CharacteristicPointType.DikeToeAtPolder));
            }
        }

        /// <summary>
        /// Has shoulder inside or not
        /// </summary>
        [Label("Has shoulder inside"), Description("Has shoulder inside")]
        public virtual bool HasShoulderInside
        {
            get
            {
                // Reading these keys cannot fail, because the CharacteristicPoints getter fills in
                // missing types with null. Both shoulder points must be set.
                return CharacteristicPoints[CharacteristicPointType.ShoulderTopInside] != null &&
                    CharacteristicPoints[CharacteristicPointType.ShoulderBaseInside] != null;
            }
        }

        /// <summary>
        /// Has ditch
        /// </summary>
        [Label("Has ditch"), Description("Has ditch")]
        public virtual bool HasDitch
        {
            get
            {
                // A ditch needs both of its edge points. The bottom points are checked separately
                // in IsDitchCorrect.
                return CharacteristicPoints[CharacteristicPointType.DitchPolderSide] != null &&
                    CharacteristicPoints[CharacteristicPointType.DitchDikeSide] != null;
            }
        }

        /// <summary>
        /// List of characteristic points (Points which have a reference to a geometry point), which ARE also also used in the surfacelines
        /// Returns an updated (ordered by X) list of <see cref="CharacteristicPoint"/>
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public override IList<CharacteristicPoint> CharacteristicPointsList
        {
            get
            {
                // A nested read during an update returns the raw base list, which breaks the loop
                // described at the field.
                if (updating)
                {
                    return(base.CharacteristicPointsList);
                }

                updating = true;

                var hasCharacteristicPointsInList = base.CharacteristicPointsList.Any();
                var hasPointsOnSurfaceline = Points.Any();

                // The list is filled lazily, only when it is empty and Points is not. A list that
                // already has entries is returned without reordering, even if Points has changed
                // since it was built.
                if (!hasCharacteristicPointsInList)
                {
                    if (hasPointsOnSurfaceline)
                    {
                        UpdateCharacteristicPointList();
                    }
                }

                var list = base.CharacteristicPointsList;

                updating = false;

                return list;
            }
        }

        /// <summary>
        /// (Non) Characteristic points where available
        /// </summary>
        public override IDictionary<CharacteristicPointType, GeometryPoint> CharacteristicPoints
        {
            get
            {
                // Adds any enum type missing from the base dictionary with a null value, so every
                // indexer read returns null instead of throwing. The count check skips the loop
                // once every key exists. For example, after Clear the dictionary may briefly hold
                // fewer keys than the enum has values, and the loop refills them.
                Array enumValues = Enum.GetValues(typeof(CharacteristicPointType));
                if (base.CharacteristicPoints.Count < enumValues.Length)
                {
                    foreach (CharacteristicPointType type in enumValues)
                    {
                        if (!base.CharacteristicPoints.ContainsKey(type))
                        {
                            base.CharacteristicPoints[type] = null;
                        }
                    }
                }
                return base.CharacteristicPoints;
            }
        }

        /// <summary>
        /// Create a new surface line point
        /// </summary>
        public static GeometryPoint CreateSurfaceLinePoint(double x, double z)
        {
            return new GeometryPoint {X = x, Z = z};
        }

        /// <summary>
        /// Update the current list of characteristic points
        /// Update the CharacteristicPoints List by comparing the values with the currently set points on the surface
        /// </summary>
        public virtual void UpdateCharacteristicPointList()
        {

            // Wraps every point in Points that no existing CharacteristicPoint references
            // (compared with !=) in a new CharacteristicPoint owned by this line. ToList finishes
            // the query before anything is added, so the additions never feed back into the check.
            // The cost grows with the number of points times the number of list entries.
            var listToAdd = Points.Where(p => CharacteristicPointsList.All(charPoint => charPoint.GeometryPoint != p)).Select(p =>
                                                                        new CharacteristicPoint
                                                                            {SurfaceLine = this, GeometryPoint = p}).ToList();

            // The change is announced only when something was actually added.
            if (listToAdd.Any())
            {
                CharacteristicPointsList.AddRange(listToAdd);
                DataEventPublisher.DataListModified(CharacteristicPointsList);
            }
        }

        /// <summary>
        /// Clear surface line points
        /// </summary>
        public virtual void Clear()
        {
            // The finally block sends the three DataListModified notifications even if one of the
            // clears throws, so they match the three BeforeChange calls.
            try
            {
                DataEventPublisher.BeforeChange(this, "CharacteristicPointsList");
                DataEventPublisher.BeforeChange(this, "CharacteristicPoints");
                DataEventPublisher.BeforeChange(this, "Points");
                Points.Clear();
                // Clearing removes the keys themselves. The loop below puts every type back with a
                // null value so that later indexer reads keep working.
                CharacteristicPoints.Clear();
                CharacteristicPointsList.Clear();
                foreach (CharacteristicPointType type in Enum.GetValues(typeof(CharacteristicPointType)))
                {
                    CharacteristicPoints[type] = null;
                }
            }
            finally
            {
                DataEventPublisher.DataListModified(CharacteristicPointsList);
                DataEventPublisher.DataListModified(CharacteristicPoints);
                DataEventPublisher.DataListModified(Points);
            }
        }

        /// <summary>
        /// Remove point at specific type
        /// </summary>
        public virtual void RemovePoint(CharacteristicPointType type)
        {
            // The dictionary entry is cleared and any point at the same location is removed from
            // Points. Other types that refer to that point keep their entry.
            var point = Points.FirstOrDefault(p => p.LocationEquals(CharacteristicPoints[type]));
            CharacteristicPoints[type] = null;
            if (point != null)
            {
                Points.Remove(point);
            }
        }

        /// <summary>
        /// Get point segment between
        /// </summary>
        public virtual IEnumerable<GeometryPoint> GetPointSegmentBetween(double startX, double endX)
        {
            // Both bounds are exclusive, so equal bounds return nothing. For example, with startX
            // 2, endX 5 and points at X 2, 3 and 5, only the point at 3 is returned.
            if (endX < startX)
            {
                throw new ArgumentException("End value is smaller then the start value");
            }
            return PointsOrderdByX.Where(point => point != null && (point.X > startX && point.X < endX)).OrderBy(
                point => point.X);
        }

        /// <summary>
        /// Get point segment including
        /// </summary>
        public virtual IEnumerable<GeometryPoint> GetPointSegmentIncluding(double startX, double endX)
        {
            // Both bounds are included within the AlmostEquals tolerance through TestIncluding.
            // With the same example as above, the points at 2, 3 and 5 are all returned.
            if (endX < startX)
            {
                throw new ArgumentException("End value is smaller then the start value");
            }
            return PointsOrderdByX.Where(point => TestIncluding(point, startX, endX)).OrderBy(
                point => point.X);
        }

        /// <summary>
        /// Get the surface line points from a specific x coordinate
        /// </summary>
        public virtual IEnumerable<GeometryPoint> GetSurfaceLineTailIncluding(double startX)
        {
            // There is no upper bound. A point within tolerance of startX is included.
            return PointsOrderdByX.Where(point => point != null && (point.X > startX || point.X.AlmostEquals(startX))).
                OrderBy(point => point.X);
        }

        #region IAssignableByReference Members

        /// <summary>
        /// Cast and assign values from an object instance
        /// </summary>
        public virtual void Assign(SurfaceLine surfaceLine)
        {
            // Replaces the name, the points and the type assignments with those of surfaceLine.
            // Each source point is cloned, and the clone, not the source point, is added and
            // mapped. CharacteristicPointsList is not cleared here.
            Name = surfaceLine.Name;

            Points.Clear();

            foreach (CharacteristicPointType type in Enum.GetValues(typeof(CharacteristicPointType)))
            {
                CharacteristicPoints[type] = null;
            }

            foreach (GeometryPoint point in surfaceLine.Points)
            {
                var copyPoint = (GeometryPoint) point.Clone();
                Points.Add(copyPoint);

                // GetPointTypes matches by reference on the source line, so each clone receives
                // the types of its own source point. AddPointType accepts the clone because it was
                // just added to Points. A type whose point is not in the source's Points is not
                // copied.
                foreach (var pointType in surfaceLine.GetPointTypes(point))
                {
                    AddPointType(copyPoint, pointType);
                }
            }
            AreCharacteristicPointsPartOfSurfaceLine = surfaceLine.AreCharacteristicPointsPartOfSurfaceLine; // We want to trigger the extra code in the setter, do not optimize by assigning specific member!
        }

        #endregion

        /// <summary>
        /// Get all types for a specific point
        /// </summary>
        public virtual IEnumerable<CharacteristicPointType> GetPointTypes(GeometryPoint point)
        {
            // Matches by reference, not by location, so a separate point with the same coordinates
            // gets no types. The sequence is evaluated lazily against the live dictionary.
            return CharacteristicPoints.Where(entry => ReferenceEquals(entry.Value, point)).Select(
                entry => entry.Key);
        }

        /// <summary>
        /// Add point type
        /// </summary>
        public virtual void AddPointType(GeometryPoint point, CharacteristicPointType type)
        {
            // The type is stored only when some point in Points shares the location; otherwise
            // nothing happens. The stored value is the point passed in, not the matching point
            // already in the list.
            if (Points.Any(existingPoint => existingPoint.LocationEquals(point)))
            {
                CharacteristicPoints[type] = point; 
            }
        }

        /// <summary>
        /// The inner toe is the inner shoulder base when one is defined, and the polder-side dike
        /// toe otherwise. The result can be null.
        /// </summary>
        public virtual GeometryPoint GetDikeToeInward()
        {
            if (!IsDefined(CharacteristicPointType.ShoulderBaseInside))
            {
                return CharacteristicPoints[CharacteristicPointType.DikeToeAtPolder];
            }
            return CharacteristicPoints[CharacteristicPointType.ShoulderBaseInside];
        }

        /// <summary>
        /// Cotangent is run divided by rise, taken as an absolute value. For example, a top at (10,
        /// 5) and a toe at (22, 1) give |12 / -4| = 3. When top and toe have the same Z, the double
        /// division gives infinity.
        /// </summary>
        public virtual double GetCotangentOfInnerSlope()
        {
            GeometryPoint dikeTop = this[CharacteristicPointType.DikeTopAtPolder];
            GeometryPoint dikeToeInward = GetDikeToeInward();

            double cot = Math.Abs((dikeToeInward.X - dikeTop.X) / (dikeTop.Z - dikeToeInward.Z));
            return cot;
        }

        /// <summary>
        /// Check if a point is a characteristic point
        /// </summary>
        /// <param name="point"></param>
        /// <returns>True or False</returns>
        public virtual bool IsCharacteristicPoint(GeometryPoint point)
        {
            // Every dictionary value, unset types included, is passed to point.LocationEquals. A
            // match on any of them returns true.
            return CharacteristicPoints.Values.Any(point.LocationEquals);
        }

        /// <summary>
        /// Check if a point is of an non water retaining object type
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public virtual bool IsNonWaterRetainingObjectPoint(GeometryPoint point)
        {
            // Only the four non-water-retaining slots are compared, by location.
            return (point.LocationEquals(CharacteristicPoints[CharacteristicPointType.NonWaterRetainingObjectPoint1]) ||
                point.LocationEquals(CharacteristicPoints[CharacteristicPointType.NonWaterRetainingObjectPoint2]) ||
                point.LocationEquals(CharacteristicPoints[CharacteristicPointType.NonWaterRetainingObjectPoint3]) ||
                point.LocationEquals(CharacteristicPoints[CharacteristicPointType.NonWaterRetainingObjectPoint4]));
        }

        /// <summary>
        /// Get the number of characteristic points
        /// </summary>
        public virtual int GetCharacteristicPointCount()
        {
            // Counts the types that have a point. A point shared by two types is counted twice.
            return CharacteristicPoints.Cast<KeyValuePair<CharacteristicPointType, GeometryPoint>>().Where(
                entry => entry.Value != null).Count();
        }

        /// <summary>
        /// Overload for the XZ plane; Y is fixed at 0.
        /// </summary>
        public void EnsurePointOfType(double x, double z, CharacteristicPointType? type)
        {
            EnsurePointOfType(x, 0, z, type);
        }

        /// <summary>
        /// Add or reposition point of a specific characteristic type
        /// </summary>
        public virtual void EnsurePointOfType(double x, double y, double z, CharacteristicPointType? type)
        {
            // Resolves which point the type should refer to, and only then moves it, reuses an
            // existing point or creates a new one.
            GeometryPoint point = null;
            var locationPoint = new GeometryPoint {X = x, Y = y, Z = z};

            // Find or create characteristic point
            if (type != null)
            {
                point = CharacteristicPoints[type.Value];

                // The type already has a point somewhere else. If another type shares that point,
                // moving it would drag that type along, so a point at the new location is reused
                // or added instead. Otherwise the point is moved in place.
                if (point != null && !point.LocationEquals(locationPoint))
                {
                    // The existing point does not fit any more
                    bool sharedPoint = GetPointTypes(point).Count() > 1;

                    if (sharedPoint)
                    {
                        // Find a surface line point at that location
                        point = GetPointAt(locationPoint.X, locationPoint.Y, locationPoint.Z);
                        if (point == null)
                        {
                            // Create a new surface line point for this char point as well
                            point = locationPoint;
                            Points.Add(point);
                        }
                    }
                    else
                    {
                        point.X = x;
                        point.Y = y;
                        point.Z = z;
                    }
                }
            }
            // Reached when there is no type, or when the type had no point yet. A point already at
            // the location is reused before a new one is made.
            if (point == null)
            {
                // Find a surface line point at that location
                point = GetPointAt(x, y, z);
            }
            // New points are added at the end of Points without sorting, so ArePointsAscending can
            // return false afterwards. Calling again with the same coordinates reuses this point
            // instead of adding another.
            if (point == null)
            {
                // Create a new surface line point for this char point as well
                point = new GeometryPoint { X = x, Y = y, Z = z };
                Points.Add(point);
            }

            // Assign new position to the char point
            if (type != null)
            {
                // With a null type (EnsurePoint), the method only makes sure a point exists and
                // leaves the dictionary unchanged.
                CharacteristicPoints[type.Value] = point;
            }
        }

        public void EnsurePoint(double x, double z)
        {
            EnsurePointOfType(x, z, null);
        }

        /// <summary>
        /// Test if points are ordered from (left to right)
        /// </summary>
        public virtual bool ArePointsAscending()
        {
            // The check is not strict, so equal neighbouring X values pass. An empty list or a
            // single point returns true.
            for (int i = 1; i < Points.Count; i++)
            {
                if (Points[i].X < Points[i - 1].X) return false;
            }
            return true;
        }

        public virtual bool IsDitchCorrect()
        {
            // A line without a ditch counts as correct. With a ditch, both bottom points must be
            // set and the X order must run DitchDikeSide ≤ BottomDitchDikeSide ≤
            // BottomDitchPolderSide ≤ DitchPolderSide. For example, X values 40, 42, 45 and 47
            // pass, and swapping the two bottoms fails.
            bool isCorrect = !HasDitch;
            if (!isCorrect)
            {
                // Check ordering of ditch points   
                isCorrect = CharacteristicPoints[CharacteristicPointType.BottomDitchDikeSide] != null &&
                            CharacteristicPoints[CharacteristicPointType.BottomDitchPolderSide] != null;
                if (isCorrect)
                {
                    isCorrect =
                        CharacteristicPoints[CharacteristicPointType.DitchPolderSide].X >=
                        CharacteristicPoints[CharacteristicPointType.BottomDitchPolderSide].X &&
                        CharacteristicPoints[CharacteristicPointType.BottomDitchPolderSide].X >=
                        CharacteristicPoints[CharacteristicPointType.BottomDitchDikeSide].X &&
                        CharacteristicPoints[CharacteristicPointType.BottomDitchDikeSide].X >=
                        CharacteristicPoints[CharacteristicPointType.DitchDikeSide].X;
                }
            }
            return isCorrect;
        }

        /// <summary>
        /// Method to validate x-coordinates
        /// </summary>
        [Validate]
        public ValidationResult[] ValidateAscending()
        {
            // Returns an empty array when the order is valid, or one error with a localized
            // message when it is not.
            return !AreAllCharacteristicPointsXCoordinatesAscending()
                       ? new[]
                             {
                                 new ValidationResult(ValidationResultType.Error,
                                                      LocalizationManager.GetTranslatedText(this, "ChartPointsNotAscending"), this
                                                      )
                             }
                       : new ValidationResult[0];
        }

        /// <summary>
        /// Method to validate shape of dike
        /// </summary>
        [Validate]
        public ValidationResult[] ValidateDikeShape()
        {
            // Same pattern as ValidateAscending, driven by the toe-below-top check.
            return !AreAllCharacteristicPointsInCorrectShape()
                       ? new[]
                             {
                                 new ValidationResult(ValidationResultType.Error,
                                                      LocalizationManager.GetTranslatedText(this, "ImproperDikeShape"), this
                                                      )
                             }
                       : new ValidationResult[0];
        }

        /// <summary>
        /// Throws instead of returning results. The characteristic point order is checked first, so
        /// when both checks fail, the message is about the characteristic points.
        /// </summary>
        public void Validate()
        {
            if(!AreAllCharacteristicPointsXCoordinatesAscending())
            {
                throw new SurfaceLineException(string.Format("The characteristic point x coordinates are not ascending in surfaceline {0}", Name));
            }

            if (!ArePointsAscending())
            {
                throw new SurfaceLineException(string.Format("The point x coordinates are not ascending in surfaceline {0}", Name));
            }
        }

        /// <summary>
        /// Calculate cotangent slope inside dike
        /// </summary>
        public virtual double TanSlopeInside()
        {
            GeometryPoint dikeToeInward = GetDikeToeInward();
            GeometryPoint dikeTopPolder = CharacteristicPoints[CharacteristicPointType.DikeTopAtPolder];
            // Tangent is rise divided by run, with its sign kept. With a top at (10, 5) and a toe
            // at (22, 1), it is (5 - 1) / (22 - 10) ≈ 0.333, the reciprocal of the cotangent
            // above. It is positive when the toe lies right of and below the top.
            double tanAlpha = (dikeTopPolder.Z - dikeToeInward.Z) / (dikeToeInward.X - dikeTopPolder.X);
            return tanAlpha;
        }

        /// <summary>
        /// Determine the shoulder length (width) for a given surface line and shoulderTopInside point.
        /// </summary>
        /// <param name="shoulderTopInside">The surface line.</param>
        /// <returns>The shoulder length.</returns>
        public virtual double DetermineShoulderLengthForGivenShoulderTopInside(GeometryPoint shoulderTopInside)
        {
            GeometryPoint dikeTopAtPolder = this[CharacteristicPointType.DikeTopAtPolder];
            GeometryPoint dikeToeAtPolder = this[CharacteristicPointType.DikeToeAtPolder];
            // Without an inner shoulder, the polder-side dike toe takes the place of the shoulder
            // base.
            GeometryPoint shoulderBaseInside = HasShoulderInside
                                                   ? this[CharacteristicPointType.ShoulderBaseInside]
                                                   : dikeToeAtPolder;

            // The helper point shares shoulderTopInside's Z, so the second line passed to
            // LineHelper is horizontal at the shoulder top's height. The first line runs from the
            // polder-side dike top to the shoulder base.
            var helpPoint =
                GeometryPoint.CreateNewXZPoint(this[CharacteristicPointType.SurfaceLevelOutside].X,
                                shoulderTopInside.Z);

            GeometryPoint intersectionPoint = LineHelper.GetIntersectionPointWithExtrapolation(dikeTopAtPolder,
                                                                 shoulderBaseInside, shoulderTopInside, helpPoint);

            // Width is the horizontal distance from the returned point to the shoulder top. For
            // example, a returned X of 19 with a shoulder top at X 30 gives 11.
            return shoulderTopInside.X - intersectionPoint.X;

        }

        public virtual double DetermineShoulderHeight()
        {
            // Both shoulder points must be set; otherwise the result is 0. The height is measured
            // from the polder-side dike toe. For example, a shoulder top at Z 2 and a toe at Z 1
            // give 1.
            if (this[CharacteristicPointType.ShoulderTopInside] != null &&
                this[CharacteristicPointType.ShoulderBaseInside] != null)
            {
                var shoulderTop = this[CharacteristicPointType.ShoulderTopInside];
                var shoulderBase = this[CharacteristicPointType.DikeToeAtPolder];

                return shoulderTop.Z - shoulderBase.Z;
            }

            return 0;
        }

        public virtual double DetermineShoulderWidth()
        {
            // Uses the same guard as the height method: no inner shoulder gives 0.
            if (this[CharacteristicPointType.ShoulderTopInside] != null &&
                this[CharacteristicPointType.ShoulderBaseInside] != null)
            {
                var shoulderTopInside = this[CharacteristicPointType.ShoulderTopInside];

                return DetermineShoulderLengthForGivenShoulderTopInside(shoulderTopInside);
            }
            return 0;
        }

        public override void Dispose()
        {
            // The publisher events are static, so the handlers added in Initialize would keep this
            // instance referenced, and reacting to events, until they are removed here.
            DataEventPublisher.OnDataListModified -= DataEventPublisherOnOnDataListModified;
            DataEventPublisher.OnBeforeChange -= DataEventPublisherOnOnBeforeChange;
            DataEventPublisher.OnAfterChange -= DataEventPublisherOnOnAfterChange;
        }

        public override LocalizedGeometryPointString Clone()
        {
            // Clones by running Assign on a fresh line, so the copy gets cloned points and the
            // same type mapping.
            var newSurfaceLine = new SurfaceLine();
            newSurfaceLine.Assign(this);
            return newSurfaceLine;
        }

        #region IVisibleEnabled Members

        public override bool IsVisible(string property)
        {
            // Every property is reported as visible and enabled.
            return true;
        }

        public override bool IsEnabled(string property)
        {
            return true;
        }

        #endregion

        protected override void Initialize()
        {
            // Create (empty) dictionary object for all points
            foreach (CharacteristicPointType type in Enum.GetValues(typeof(CharacteristicPointType)))
            {
                CharacteristicPoints[type] = null;
            }

            // These handlers listen to the static publisher, so they receive events raised by any
            // object, not only this line. Dispose detaches them.
            DataEventPublisher.OnDataListModified += DataEventPublisherOnOnDataListModified;
            DataEventPublisher.OnBeforeChange += DataEventPublisherOnOnBeforeChange;
            DataEventPublisher.OnAfterChange += DataEventPublisherOnOnAfterChange;
        }

        protected virtual bool AreAllCharacteristicPointsXCoordinatesAscending()
        {
            GeometryPoint previousPoint = null;
            // Walks the types in enum declaration order and skips excluded types. Each checked
            // type is compared only with the checked type just before it, and only when both are
            // set. A later point with a smaller X returns false.
            if (CharacteristicPoints.Count > 1)
            {
                Array characteristicPointTypes = Enum.GetValues(typeof(CharacteristicPointType));

                foreach (CharacteristicPointType characteristicPointType in characteristicPointTypes)
                {
                    if (!IsCharacteristicPointToBeCheckedForAscendingXCoordinate(characteristicPointType))
                    {
                        continue;
                    }

                    // currentPoint holds the earlier type's point and previousPoint the point of
                    // the type being visited now.
                    GeometryPoint currentPoint = previousPoint;
                    previousPoint = CharacteristicPoints[characteristicPointType];

                    if (previousPoint != null && currentPoint != null)
                    {
                        if (previousPoint.X < currentPoint.X)
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        protected virtual bool AreAllCharacteristicPointsInCorrectShape()
        {
            // Each side is checked only when both its toe and its top are set, and the toe must be
            // strictly lower than the top. Sides that are not defined pass.
            var result = true;

            if ((CharacteristicPoints[CharacteristicPointType.DikeToeAtRiver] != null) &&
                (CharacteristicPoints[CharacteristicPointType.DikeTopAtRiver] != null))
            {
                result = result &&
                         (CharacteristicPoints[CharacteristicPointType.DikeToeAtRiver].Z <
                          CharacteristicPoints[CharacteristicPointType.DikeTopAtRiver].Z);
            }

            if ((CharacteristicPoints[CharacteristicPointType.DikeToeAtPolder] != null) &&
                (CharacteristicPoints[CharacteristicPointType.DikeTopAtPolder] != null))
            {
                result = result &&
                         (CharacteristicPoints[CharacteristicPointType.DikeToeAtPolder].Z <
                          CharacteristicPoints[CharacteristicPointType.DikeTopAtPolder].Z);
            }

            return result;
        }

        private IEnumerable<GeometryPoint> PointsOrderdByX
        {
            get
            {
                // A sorted view that is evaluated anew on each enumeration. Points itself is not
                // reordered.
                return Points.OrderBy(p => p.X);
            }
        }

        #region Event handling

        private void DataEventPublisherOnOnBeforeChange(object sender, PublishEventArgs publishEventArgs)
        {
            // Acts only when the static flag is set, the sender is a GeometryPoint used as a
            // characteristic point, the property is X, and no move is already pending. The flag is
            // static, so it affects every SurfaceLine.
            if (!KeepCharacteristicPointsAscending)
            {
                return;
            }

            var point = sender as GeometryPoint;

            if (point == null)
            {
                return;
            }

            if (!CharacteristicPoints.Values.Contains(point))
            {
                return;
            }

            if (publishEventArgs.Property != "X")
            {
                return;
            }

            if (keepMovingPointsIndex != -1)
            {
                return;
            }

            // Finds the surface line point at the same location as the moving characteristic point
            // and records its index.
            foreach (var entry in CharacteristicPoints)
            {
                if (entry.Value != null && entry.Value == point)
                {
                    keepMovingPointsIndex = -1;
                    for (int i = 0; i < Points.Count; i++)
                    {
                        if (Points[i].LocationEquals(point))
                        {
                            keepMovingPointsIndex = i;
                            break;
                        }
                    }

                    // The first and last points are not tracked. The index is reset and no
                    // snapshot is taken, so moving an end point is never clamped.
                    if (keepMovingPointsIndex == 0 || keepMovingPointsIndex == Points.Count - 1)
                    {
                        keepMovingPointsIndex = -1;
                        break;
                    }

                    // The snapshot stores clones so that the coming edit cannot change the
                    // reference range.
                    keepMovingSurfaceLinePoints = new GeometryPointString();

                    foreach (var surfaceLinePoint in Points)
                    {
                        var copy = (GeometryPoint) surfaceLinePoint.Clone();
                        keepMovingSurfaceLinePoints.Points.Add(copy);
                    }

                    break;
                }
            }
        }

        private void DataEventPublisherOnOnAfterChange(object sender, PublishEventArgs publishEventArgs)
        {
            // Does not check which point or property changed, so the first after-change from any
            // GeometryPoint finishes a pending move.
            var checkPoint = sender as GeometryPoint;

            if (checkPoint == null)
            {
                return;
            }

            if (keepMovingPointsIndex == -1)
            {
                return;
            }

            // The live point at the recorded index is fetched before the index is reset.
            var pointOnSurfaceLine = Points[keepMovingPointsIndex];

            CharacteristicPoint characteristicPoint =
                CharacteristicPointsList.FirstOrDefault(p => p.GeometryPoint.LocationEquals(checkPoint));

            if (characteristicPoint != null)
            {
                characteristicPoint.IsPointOnSurfaceLine = AreCharacteristicPointsPartOfSurfaceLine;
            }

            // Reset before the points are changed below, so any change events those assignments
            // raise return early at the guard above.
            keepMovingPointsIndex = -1;

            // On-line case: X is clamped 0.1 inside the snapshot range and Z is taken from the
            // snapshot at that X. For example, with a range of 0 to 50, an X of -3 becomes 0.1 and
            // Z is the snapshot's Z at 0.1.
            if (AreCharacteristicPointsPartOfSurfaceLine)
            {
                if (pointOnSurfaceLine.X < keepMovingSurfaceLinePoints.GetMinX())
                {
                    pointOnSurfaceLine.X = keepMovingSurfaceLinePoints.GetMinX() + 0.1;
                }

                if (pointOnSurfaceLine.X > keepMovingSurfaceLinePoints.GetMaxX())
                {
                    pointOnSurfaceLine.X = keepMovingSurfaceLinePoints.GetMaxX() - 0.1;
                }

                pointOnSurfaceLine.Z = keepMovingSurfaceLinePoints.GetZAtX(pointOnSurfaceLine.X);
            }
            else
            {
                // Off-line case: the characteristic point itself is clamped, then its coordinates
                // are copied onto the surface line point at the recorded index.
                if (checkPoint.X < keepMovingSurfaceLinePoints.GetMinX())
                {
                    checkPoint.X = keepMovingSurfaceLinePoints.GetMinX() + 0.1;
                }

                if (checkPoint.X > keepMovingSurfaceLinePoints.GetMaxX())
                {
                    checkPoint.X = keepMovingSurfaceLinePoints.GetMaxX() - 0.1;
                }

                pointOnSurfaceLine.X = checkPoint.X;
                pointOnSurfaceLine.Z = checkPoint.Z;
            }

            // Both lists are re-sorted after the move so their X order holds again, and then both
            // changes are announced.
            SortCharacteristicPointsByXAscending();
            Points.Sort();
            DataEventPublisher.DataListModified(CharacteristicPointsList);
            DataEventPublisher.DataListModified(Points);
        }

        private void DataEventPublisherOnOnDataListModified(object sender, PublishEventArgs publishEventArgs)
        {
            // When CharacteristicPointsList announces objects, only the first one is given this
            // line as its owner.
            if (ReferenceEquals(sender, CharacteristicPointsList))
            {
                if (publishEventArgs != null && publishEventArgs.Objects != null && publishEventArgs.Objects.Any())
                {
                    var characteristicPoint = publishEventArgs.Objects[0] as CharacteristicPoint;

                    if (characteristicPoint != null)
                    {
                        characteristicPoint.SurfaceLine = this;
                    }
                }
            }
        }
        #endregion

        #region Datalist Sorting

        private void SortCharacteristicPointsByXAscending()
        {
            CharacteristicPointsList.Sort(Compare);
        }

        private int Compare(CharacteristicPoint point1, CharacteristicPoint point2)
        {
            // Orders by X ascending; equal X values compare as 0.
            return point1.X.CompareTo(point2.X);
        }

        private bool TestIncluding(GeometryPoint point, double startX, double endX)
        {
            if (point == null)
            {
                return false;
            }
            double pointX = point.X;
            // Both ends are inclusive within the AlmostEquals tolerance. For example, with startX
            // 2 and endX 5, X 5 is kept and X 1 is dropped. A null point is always excluded.
            return (pointX >= startX || pointX.AlmostEquals(startX)) && (pointX < endX || pointX.AlmostEquals(endX));
        }

        private static bool IsCharacteristicPointToBeCheckedForAscendingXCoordinate(CharacteristicPointType characteristicPointType)
        {
            // None, the traffic loads and the four non-water-retaining points are left out of the
            // ascending-X check.
            switch (characteristicPointType)
            {
                case CharacteristicPointType.None:
                case CharacteristicPointType.TrafficLoadInside:
                case CharacteristicPointType.TrafficLoadOutside:
                case CharacteristicPointType.NonWaterRetainingObjectPoint1:
                case CharacteristicPointType.NonWaterRetainingObjectPoint2:
                case CharacteristicPointType.NonWaterRetainingObjectPoint3:
                case CharacteristicPointType.NonWaterRetainingObjectPoint4:
                {
                    return false;
                }
            }

            // all other points should be considered when verifying the x coordinates.
            return true;
        }
        #endregion

    }
}
