/*
 * Models a surface line as an original point string plus a list of characteristic points, and
 * keeps each characteristic point's Z on the line interpolated at its X while SnapToOriginalPoints
 * is on. The constructor subscribes to the shared DataEventPublisher events and Dispose removes
 * them. A change to a characteristic point's X or Z re-snaps that point at once. A change to the
 * surface line's points, or to their list, queues UpdateCharacteristicPoints through
 * Delayed.Invoke so that every characteristic point is re-snapped. Two validators report
 * non-ascending X, and Repair fixes them using the same ids.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Quarovan.Geometry;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Extensions;
using Quarovan.Standard.Language;
using Quarovan.Standard.Validation;
using Quarovan.Geotechnics.GeotechnicalGeometry;
using Quarovan.Geotechnics.Mechanisms;

namespace Quarovan.Geotechnics
{
    /// <summary>
    /// Represents a schematized soil/water surface line
    /// </summary>
    [Obsolete("Use SurfaceLine2 instead, with GeometryMustContainPoint set to false.")]
    public class SchematizedSurfaceLine : BaseSurfaceLine, IRepairer
    {
        /// <summary>
        /// Starts as true, so a new instance snaps characteristic points to the surface line until
        /// this is switched off.
        /// </summary>
        private bool snapToOriginalPoints = true;

        /// <summary>
        /// These ids tie each validation result to its case in Repair and GetRepairDescription, so
        /// the three places must use the same constant.
        /// </summary>
        private const string charPointsAscendingId = "CharPointsAscendingID";
        private const string surfacePointsAscendingId = "SurfacePointsAscendingID";

        /// <summary>
        /// Set while the after-change handler assigns Z, so that if that assignment raises another
        /// after-change event for the same point, the nested call does nothing instead of
        /// recursing.
        /// </summary>
        private bool snapping;
        private LocalizedGeometryPointString surfaceLine = new LocalizedGeometryPointString();

        /// <summary>
        /// Creates a new instance of <see cref="SchematizedSurfaceLine"/>
        /// </summary>
        public SchematizedSurfaceLine()
        {
            // Dispose removes both handlers; until then they run for every change the publisher
            // reports, not just changes to this object.
            DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;
            DataEventPublisher.OnDataListModified += DataEventPublisher_OnDataListModified;
        }

        /// <summary>
        /// Enumeration of characteristic points for Xml usage.
        /// </summary>
        [XmlElement("CharacteristicPoints")]
        [ReadOnly(true)]
        [Browsable(false)]
        public IList<CharacteristicPoint> XMLCharacteristicPoints
        {
            get
            {
                return CharacteristicPointsList;
            }
        }

        /// <summary>
        /// Gets or sets whether the points in the <see cref="SchematizedSurfaceLine">surface line</see>
        /// should stick to the grid of the original surface line.
        /// </summary>
        [Browsable(false)]
        public bool SnapToOriginalPoints
        {
            get
            {
                return snapToOriginalPoints;
            }
            set
            {
                if (value != snapToOriginalPoints)
                {
                    DataEventPublisher.BeforeChange(this, "SnapToOriginalPoints");
                    snapToOriginalPoints = value;
                    // Only switching snapping on moves points; switching it off leaves every Z as
                    // it is. While publishing is stopped, nothing is moved.
                    if (value && !DataEventPublisher.IsDataEventPublishStopped)
                    {
                        // Each characteristic point's Z is recomputed from the surface line, so every
                        // characteristic point is pulled onto the current interpolation of its own X.
                        foreach (var charPoint in CharacteristicPointsList)
                        {
                            charPoint.Z = SurfaceLine.GetZAtX(charPoint.X);
                        }
                    }
                    DataEventPublisher.AfterChange(this, "SnapToOriginalPoints");
                }
            }
        }

        [XmlIgnore]
        public override IList<GeometryPoint> Points
        {
            get
            {
                return SurfaceLine.Points;
            }
        }

        public override double LatitudeAngle
        {
            get
            {
                return SurfaceLine.LatitudeAngle;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "LatitudeAngle");
                SurfaceLine.LatitudeAngle = value;
                DataEventPublisher.AfterChange(this, "LatitudeAngle");
            }
        }


        /// <summary>
        /// Gets the characteristic points.
        /// </summary>
        [XmlIgnore]
        public override IDictionary<CharacteristicPointType, GeometryPoint> CharacteristicPoints
        {
            get
            {
                // The base dictionary is filled from the list only when it is empty, so later list
                // edits do not reach it until it is cleared. Points of type None are skipped, and
                // if two points share a type, the later one in the list wins.
                if (base.CharacteristicPoints.Count == 0)
                {
                    foreach (var charPoint in CharacteristicPointsList)
                    {
                        if (charPoint.CharacteristicPointType != CharacteristicPointType.None)
                        {
                            base.CharacteristicPoints[charPoint.CharacteristicPointType] = charPoint.GeometryPoint;
                        }
                    }
                }
                return base.CharacteristicPoints;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="LocalizedGeometryPointString"/> of this <see cref="SchematizedSurfaceLine"/>.
        /// </summary>
        [Browsable(false)]
        [Label("Original points")]
        [Description("Original points")]
        public override LocalizedGeometryPointString SurfaceLine
        {
            get
            {
                return surfaceLine;
            }
            set
            {
                // Assigning the same instance again does nothing, so no change events are raised
                // for it.
                if (!ReferenceEquals(value, surfaceLine))
                {
                    DataEventPublisher.BeforeChange(this, "SurfaceLine");
                    surfaceLine = value;
                    // The re-snap is queued rather than run here, so characteristic points move
                    // onto the new line only when Delayed runs it.
                    Delayed.Invoke(UpdateCharacteristicPoints);
                    DataEventPublisher.AfterChange(this, "SurfaceLine");
                }
            }
        }

        /// <summary>
        /// Forces the synchronization of the <see cref="BaseSurfaceLine.CharacteristicPoints"/> with the <see cref="CharacteristicPointsList"/>
        /// </summary>
        public void ForceSynchronizeCharacteristicPointsList()
        {
            // First pass: one characteristic point per surface line point, typed by finding that
            // same point object among the dictionary values.
            CharacteristicPointsList.Clear();

            foreach (var geometryPoint in surfaceLine.Points)
            {
                var charPoint = new CharacteristicPoint {GeometryPoint = geometryPoint};
                if (CharacteristicPoints.Values.Contains(geometryPoint))
                {
                    var charPointType =
                        CharacteristicPoints.Where(kvp => ReferenceEquals(kvp.Value, geometryPoint)).Select(
                            kvp => kvp.Key).FirstOrDefault();
                    charPoint.CharacteristicPointType = charPointType;
                }
                CharacteristicPointsList.Add(charPoint);
            }

            // Second pass: each dictionary entry is matched by exact X and Z to a listed point of
            // the same type or of type None. If a match exists it takes the entry's type; if not,
            // a new point is made. For example, an entry of some type at (5, 2) with no surface
            // line point at (5, 2) becomes a new characteristic point.
            var listToAdd = new List<CharacteristicPoint>();
            var charPointDictArray = CharacteristicPoints.ToArray();

            for (int i = 0; i < charPointDictArray.Count(); i++)
            {
                var charPointDict = charPointDictArray[i];

                var charPoints = CharacteristicPointsList.Where(cp =>
                                        Math.Abs(cp.X - charPointDict.Value.X) < double.Epsilon
                                        && Math.Abs(cp.Z - charPointDict.Value.Z) < double.Epsilon
                                        && (cp.CharacteristicPointType == charPointDict.Key ||
                                            cp.CharacteristicPointType == CharacteristicPointType.None));

                if (!charPoints.Any() || charPoints.First() == null)//not in the list: add new
                {
                    var newCharPoint = new CharacteristicPoint();
                    newCharPoint.SurfaceLine = this;
                    newCharPoint.GeometryPoint = charPointDict.Value;
                    newCharPoint.CharacteristicPointType = charPointDict.Key;

                    listToAdd.Add(newCharPoint);
                }
                else
                {
                    charPoints.First().CharacteristicPointType = charPointDict.Key;//update type
                }
            }

            // New points are gathered first and added only after the loop, because the lazy Where
            // above reads CharacteristicPointsList and would otherwise see entries added during
            // the loop.
            CharacteristicPointsList.AddRange(listToAdd);
            CharacteristicPointsList.Sort();
        }

        /// <summary>
        /// Clones this <see cref="SchematizedSurfaceLine"/> to a <paramref name="clone"/>, disregarding the
        /// specified <paramref name="mechanisms"/>.
        /// </summary>
        /// <param name="clone">The clone.</param>
        /// <param name="mechanisms">The mechanisms to disregard.</param>
        public void Clone(SchematizedSurfaceLine clone, Mechanism[] mechanisms)
        {
            // With events suppressed, the clone's setters do not publish changes, and
            // UpdateCharacteristicPoints does nothing while publishing is stopped.
            DataEventPublisher.InvokeWithoutPublishingEvents(() =>
            {
                // MechanismSupport.Mechanisms is shared state. It is swapped here so that
                // IsMechanismVisible judges by the given mechanisms, and it is put back at the end
                // of the lambda.
                var savedMechanisms = MechanismSupport.Mechanisms;
                MechanismSupport.Mechanisms = mechanisms;

                clone.Name = Name;
                clone.SurfaceLine = SurfaceLine.Clone();

                // Clearing the dictionary makes the clone rebuild it from its list the next time
                // CharacteristicPoints is read.
                clone.CharacteristicPoints.Clear();

                clone.CharacteristicPointsList.Clear();

                foreach (var charPoint in CharacteristicPointsList)
                {
                    // Points of type None, and points whose type is not visible under the given
                    // mechanisms, are not copied. Each copied point gets its own cloned
                    // GeometryPoint, which is not one of the clone's surface line points.
                    if (charPoint.CharacteristicPointType != CharacteristicPointType.None &&
                        MechanismSupport.IsMechanismVisible(charPoint.CharacteristicPointType))
                    {
                        var newCharPoint = new CharacteristicPoint();
                        var clonedGeometryPoint = (GeometryPoint) charPoint.GeometryPoint.Clone();

                        newCharPoint.SurfaceLine = clone;
                        newCharPoint.GeometryPoint = clonedGeometryPoint;
                        newCharPoint.CharacteristicPointType = charPoint.CharacteristicPointType;
                        clone.CharacteristicPointsList.Add(newCharPoint);
                    }
                }
                // The clone's list is ordered by characteristic point type, not by the default
                // Sort used in ForceSynchronizeCharacteristicPointsList.
                clone.CharacteristicPointsList.Sort((point, characteristicPoint) =>
                                                 point.
                                                     CharacteristicPointType.CompareTo(
                                                    characteristicPoint.CharacteristicPointType));

                MechanismSupport.Mechanisms = savedMechanisms;
            });
        }

        /// <summary>
        /// Returns an empty array when X is strictly ascending. Otherwise it returns one error
        /// carrying surfacePointsAscendingId, which Repair uses to choose
        /// MakePointsXCoordinatesAscending.
        /// </summary>
        [Validate]
        public ValidationResult[] ValidateSurfacelineXAscending()
        {
            var result = new List<ValidationResult>();
            if (!ArePointsXCoordinatesAscending())
            {
                result.Add(new ValidationResult(ValidationResultType.Error,
                                                LocalizationManager.GetTranslatedText(typeof (SchematizedSurfaceLine),
                                                                                      "SurfacePointsNotAscending"),
                                                this, "Points", surfacePointsAscendingId,
                                                this));
            }
            return result.ToArray();
        }

        /// <summary>
        /// Same pattern, but for the filtered characteristic points. Its id makes Repair choose
        /// MakeCharacteristicPointsXCoordinatesAscending.
        /// </summary>
        [Validate]
        public ValidationResult[] ValidateCharPointsAscending()
        {
            var result = new List<ValidationResult>();
            if (!AreCharacteristicPointsXCoordinatesAscending())
            {
                result.Add(new ValidationResult(ValidationResultType.Error,
                                                LocalizationManager.GetTranslatedText(typeof (SchematizedSurfaceLine),
                                                                                      "ChartPointsNotAscending"),
                                                this, "CharacteristicPointsList", charPointsAscendingId,
                                                this));
            }
            return result.ToArray();
        }

        /// <summary>
        /// Returns the <see cref="GeometryPointString"/> that indicates the surface line between two
        /// characteristic points.
        /// </summary>
        /// <param name="startPointType">the start point</param>
        /// <param name="endPointType">the end point</param>
        /// <returns>a geometry point string</returns>
        public GeometryPointString GetPartOfSurfaceLine(CharacteristicPointType startPointType,
                                                        CharacteristicPointType endPointType)
        {
            // A type that is not present gives null, which leaves that side of the range open.
            GeometryPoint startPoint = CharacteristicPoints.ContainsKey(startPointType)
                                           ? CharacteristicPoints[startPointType]
                                           : null;
            GeometryPoint endPoint = CharacteristicPoints.ContainsKey(endPointType)
                                         ? CharacteristicPoints[endPointType]
                                         : null;

            var result = new GeometryPointString();

            if (startPoint != null)
            {
                result.Points.Add(startPoint);
            }
            // The result is in order only if Points is ascending in X, since surface line points
            // are taken in list order between the start and end points.
            foreach (var point in Points)
            {
                // Points within 0.001 of either bound are dropped, so the characteristic point
                // stands in for them. With a start X of 10 and an end X of 20, a point at 10.0005
                // is dropped, 10.5 is kept and 19.9995 is dropped.
                bool startFilterAllowsPoint = (startPoint == null || point.X > startPoint.X + 0.001);
                bool endFilterAllowsPoint = (endPoint == null || point.X < endPoint.X - 0.001);
                if (startFilterAllowsPoint)
                {
                    if (endFilterAllowsPoint)
                    {
                        result.Points.Add(point);
                    }
                }
            }
            if (endPoint != null)
            {
                result.Points.Add(endPoint);
            }
            return result;
        }

        /// <summary>
        /// Adds the specified point to the <see cref="LocalizedGeometryPointString">geometry</see>.
        /// </summary>
        /// <remarks>If <see cref="SnapToOriginalPoints"/> is set to true, the <see cref="GeometryPoint.Z"/> of the <paramref name="point"/>
        /// will be corrected to the value in the <see cref="LocalizedGeometryPointString"/>.</remarks>
        /// <param name="point">the point to add</param>
        /// <param name="type">the type of point</param>
        public override void AddPoint(GeometryPoint point, CharacteristicPointType type)
        {
            // A typed point replaces the geometry point of the characteristic point of that type,
            // creating it if needed, and its dictionary entry. It is not added to the surface line
            // itself, and snapping changes the Z of the caller's object.
            if (type != CharacteristicPointType.None)
            {
                CharacteristicPoint charPoint = GetCharacteristicPoint(type);
                if (SnapToOriginalPoints && Points.Count > 0)
                {
                    point.Z = GetZAtX(point.X);
                }
                charPoint.GeometryPoint = point;
                CharacteristicPoints[type] = point;
            }
            else
            {
                // A point of type None is appended to the surface line points as they stand,
                // without sorting.
                Points.Add(point);
            }
        }

        /// <summary>
        /// The characteristic point list is always reported as not editable; every other property
        /// defers to the base class.
        /// </summary>
        public override bool IsEnabled(string property)
        {
            switch (property)
            {
                case "CharacteristicPointsList":
                    return false;
                default:
                    return base.IsEnabled(property);
            }
        }

        public override void Dispose()
        {
            DataEventPublisher.OnAfterChange -= DataEventPublisher_OnAfterChange;
            DataEventPublisher.OnDataListModified -= DataEventPublisher_OnDataListModified;
            base.Dispose();
        }

        /// <summary>
        /// Ids other than the two validation ids are ignored.
        /// </summary>
        public void Repair(object subject, string property, string id)
        {
            switch (id)
            {
                case surfacePointsAscendingId:
                    MakePointsXCoordinatesAscending();
                    break;
                case charPointsAscendingId:
                    MakeCharacteristicPointsXCoordinatesAscending();
                    break;
            }
        }

        /// <summary>
        /// Returns null for any id that Repair does not handle.
        /// </summary>
        public string GetRepairDescription(object subject, string property, string id)
        {
            switch (id)
            {
                case surfacePointsAscendingId:
                    return LocalizationManager.GetTranslatedText(GetType(), "MakeSurfacePointsAscending");
                case charPointsAscendingId:
                    return LocalizationManager.GetTranslatedText(GetType(), "MakeCharPointsAscending");
            }
            return null;
        }

        /// <summary>
        /// Left empty because Points reads straight from SurfaceLine, so there is nothing to
        /// synchronize.
        /// </summary>
        protected override void SynchronizePoints()
        {
        }

        /// <summary>
        /// A repeated X counts as not ascending. An empty line or a single point passes.
        /// </summary>
        protected bool ArePointsXCoordinatesAscending()
        {
            GeometryPoint[] array = surfaceLine.Points.ToArray();
            for (int i = 1; i < array.Length; i++)
            {
                if (array[i].X <= array[i - 1].X)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Checks only the filtered subset, taken in type order, so X must grow in the order of the
        /// type enum.
        /// </summary>
        protected bool AreCharacteristicPointsXCoordinatesAscending()
        {
            CharacteristicPoint[] array = CharacteristicPointsThatMusthaveAscendingX().ToArray();
            for (int i = 1; i < array.Length; i++)
            {
                if (array[i].X <= array[i - 1].X)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the first point of the requested type. Otherwise it appends a new point of that
        /// type with no geometry point yet.
        /// </summary>
        private CharacteristicPoint GetCharacteristicPoint(CharacteristicPointType type)
        {
            foreach (var cp in CharacteristicPointsList)
            {
                if (cp.CharacteristicPointType == type)
                {
                    return cp;
                }
            }
            var result = new CharacteristicPoint();
            result.SurfaceLine = this;
            result.CharacteristicPointType = type;
            CharacteristicPointsList.Add(result);
            return result;
        }

        private void DataEventPublisher_OnDataListModified(object sender, PublishEventArgs e)
        {
            // Compared by reference, so only the points list of the current surface line triggers
            // a re-snap.
            if (ReferenceEquals(sender, SurfaceLine.Points))
            {
                Delayed.Invoke(UpdateCharacteristicPoints);
            }
        }

        /// <summary>
        /// Handles the <see cref="IDataEventPublisher.OnAfterChange"/> event.
        /// </summary>
        private void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            // When a listed characteristic point's X or Z changes and snapping is on, its Z is
            // reset to the line's value at its X. A Z set directly is therefore overridden.
            if (sender is CharacteristicPoint && CharacteristicPointsList.Contains((CharacteristicPoint) sender) &&
                e.Properties.Length > 0)
            {
                if (e.Properties[0].Equals("X") || e.Properties[0].Equals("Z"))
                {
                    if (!snapping)
                    {
                        snapping = true;
                        var charPoint = (CharacteristicPoint) sender;
                        if (SnapToOriginalPoints)
                        {
                            charPoint.Z = SurfaceLine.GetZAtX(charPoint.X);
                        }
                        snapping = false;
                    }
                    return;
                }
            }
            // When a surface line point moves, every characteristic point must follow, so a full
            // re-snap is queued.
            if (sender is GeometryPoint && e.Properties.Length > 0)
            {
                var gp = (GeometryPoint) sender;
                if (SurfaceLine.Points.Contains(gp))
                {
                    if (e.Properties[0].Equals("X") || e.Properties[0].Equals("Z"))
                    {
                        Delayed.Invoke(UpdateCharacteristicPoints);
                    }
                }
            }
        }

        private void UpdateCharacteristicPoints()
        {
            // Skipped while publishing is stopped (for example inside Clone), during undo or redo
            // so that restored values stay as they are, when snapping is off, or when there is no
            // surface line.
            if (!DataEventPublisher.IsDataEventPublishStopped && !UndoRedoManager.Instance.IsUndoingRedoing &&
                SnapToOriginalPoints && SurfaceLine != null)
            {
                foreach (var charPoint in CharacteristicPointsList)
                {
                    charPoint.Z = SurfaceLine.GetZAtX(charPoint.X);
                }
            }
        }

        private void MakePointsXCoordinatesAscending()
        {
            // Sorts first, then pushes each X that does not exceed the one before it to that value
            // plus 0.01. For example, X values 1, 1, 1 become 1, 1.01, 1.02. The array holds the
            // same point objects, so the list's points change.
            surfaceLine.Points.Sort();
            GeometryPoint[] charPointsArray = surfaceLine.Points.ToArray();
            for (int i = 1; i < charPointsArray.Length; i++)
            {
                if (charPointsArray[i].X <= charPointsArray[i - 1].X)
                {
                    charPointsArray[i].X = charPointsArray[i - 1].X + 0.01;
                }
            }
        }

        private void MakeCharacteristicPointsXCoordinatesAscending()
        {
            // Same nudge, applied in type order to the filtered points only. Each X change may
            // re-snap Z through the after-change handler.
            CharacteristicPoint[] charPointsArray = CharacteristicPointsThatMusthaveAscendingX().ToArray();
            for (int i = 1; i < charPointsArray.Length; i++)
            {
                if (charPointsArray[i].X <= charPointsArray[i - 1].X)
                {
                    charPointsArray[i].X = charPointsArray[i - 1].X + 0.01;
                }
            }
        }

        /// <summary>
        /// Leaves out points with NaN X, points of type None, and the traffic-load,
        /// non-water-retaining-object and dune types. The rest are ordered by the type's enum
        /// value, which sets the required left-to-right order.
        /// </summary>
        private IEnumerable<CharacteristicPoint> CharacteristicPointsThatMusthaveAscendingX()
        {
            return CharacteristicPointsList.Where(p =>
                                                  !double.IsNaN(p.X)
                                                  && p.CharacteristicPointType != CharacteristicPointType.None
                                                  && p.CharacteristicPointType !=
                                                  CharacteristicPointType.TrafficLoadInside
                                                  && p.CharacteristicPointType !=
                                                  CharacteristicPointType.TrafficLoadOutside
                                                  && p.CharacteristicPointType !=
                                                  CharacteristicPointType.NonWaterRetainingObjectPoint1
                                                  && p.CharacteristicPointType !=
                                                  CharacteristicPointType.NonWaterRetainingObjectPoint2
                                                  && p.CharacteristicPointType !=
                                                  CharacteristicPointType.NonWaterRetainingObjectPoint3
                                                  && p.CharacteristicPointType !=
                                                  CharacteristicPointType.NonWaterRetainingObjectPoint4
                                                  && p.CharacteristicPointType !=
                                                  CharacteristicPointType.DunesBoundaryProfile
                                                  && p.CharacteristicPointType !=
                                                  CharacteristicPointType.DunesTransectLocation
                ).OrderBy(p => p.CharacteristicPointType);
        }
    }
}
