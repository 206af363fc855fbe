/*
 * Keeps a surface line whose characteristic points live in a list separate from the original point
 * string, and can snap each point's Z onto that line at the point's X. The constructor subscribes
 * to DataEventPublisher events. When the line, its point list or one of its points changes, the
 * handlers schedule UpdateCharacteristicPoints through Delayed, and that method recomputes the Z
 * of every characteristic point. The base dictionary of characteristic points is filled lazily
 * from the list. Two validators flag X coordinates that are not ascending, using ids that Repair
 * and GetRepairDescription map to repairs that push points right by 0.01. Clone copies the line
 * with event publishing suspended and with a mechanism set swapped in for the duration.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Extensions;
using Quarovan.Standard.Language;
using Quarovan.Standard.Validation;
using Quarovan.Geometry;
using Quarovan.Geotechnics.GeotechnicalGeometry;
using Quarovan.Geotechnics.Mechanisms;
using Quarovan.Standard;

namespace Quarovan.Geotechnics.SurfaceLines
{
    [Obsolete("Use SurfaceLine2 instead, with GeometryMustContainPoint set to false.")]
    [XmlOldName("Quarovan.Geotechnics.SchematizedSurfaceLine")]
    public class SchematizedSurfaceLine : BaseSurfaceLine, IRepairer
    {
        /// <summary>
        /// These ids tie each validation warning to its repair: Repair and GetRepairDescription
        /// switch on the same strings.
        /// </summary>
        private const string charPointsAscendingId = "CharPointsAscendingID";
        private const string surfacePointsAscendingId = "SurfacePointsAscendingID";

        /// <summary>
        /// This guard is set while the change handler writes a characteristic point's Z. If that
        /// write raises AfterChange again, the handler skips it instead of recursing.
        /// </summary>
        private bool snapping;
        /// <summary>
        /// Snapping is on by default for new instances.
        /// </summary>
        private bool snapToOriginalPoints = true;
        private LocalizedGeometryPointString surfaceLine = new LocalizedGeometryPointString();

        public SchematizedSurfaceLine()
        {
            // The publisher keeps these handlers attached to this instance, so Dispose must remove
            // them.
            DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;
            DataEventPublisher.OnDataListModified += DataEventPublisher_OnDataListModified;
        }

        /// <summary>
        /// Delegates to the original point string. AddPoint with type None appends points through
        /// this property.
        /// </summary>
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
                // The change is bracketed on this object, so subscribers see "LatitudeAngle"
                // reported for the surface line and not for the underlying point string.
                DataEventPublisher.BeforeChange(this, "LatitudeAngle");
                SurfaceLine.LatitudeAngle = value;
                DataEventPublisher.AfterChange(this, "LatitudeAngle");
            }
        }

        [XmlIgnore]
        public override IDictionary<CharacteristicPointType, GeometryPoint> CharacteristicPoints
        {
            get
            {
                // The dictionary is rebuilt from the list only while it is empty, for example
                // after XMLCharacteristicPoints has been deserialised. None entries are skipped,
                // and a later entry of the same type overwrites an earlier one. Once the
                // dictionary has any entry, later list changes reach it only if they are also
                // written to it directly, as AddPoint does.
                if (base.CharacteristicPoints.Count == 0)
                {
                    foreach (CharacteristicPoint characteristicPoint in CharacteristicPointsList)
                    {
                        if(characteristicPoint.CharacteristicPointType != CharacteristicPointType.None)
                        {
                            base.CharacteristicPoints[characteristicPoint.CharacteristicPointType] = characteristicPoint.GeometryPoint;
                        }
                        
                    }
                }

                return base.CharacteristicPoints;
            }
        }
        [Label("Original points")]
        [Description("Original points")]
        [Browsable(false)]
        public override LocalizedGeometryPointString SurfaceLine
        {
            get
            {
                return surfaceLine;
            }
            set
            {
                // Assigning the current value raises no events and schedules no re-snap.
                if (value == surfaceLine)
                {
                    return;
                }

                DataEventPublisher.BeforeChange(this, "SurfaceLine");
                surfaceLine = value;

                // Delay updating the characteristic points until the surface line has been updated in the DataPublisher layer.
                Delayed.Invoke(UpdateCharacteristicPoints);

                DataEventPublisher.AfterChange(this, "SurfaceLine");
            }
        }

        /// <summary>
        /// The list, not the dictionary, is serialised under the element name CharacteristicPoints.
        /// On reading, the CharacteristicPoints getter rebuilds the dictionary from it.
        /// </summary>
        [XmlElement("CharacteristicPoints")]
        [Browsable(false)]
        [ReadOnly(true)]
        public IList<CharacteristicPoint> XMLCharacteristicPoints
        {
            get
            {
                return CharacteristicPointsList;
            }
        }

        [Browsable(false)]
        public bool SnapToOriginalPoints
        {
            get
            {
                return snapToOriginalPoints;
            }
            set
            {
                if (value == snapToOriginalPoints)
                {
                    return;
                }

                DataEventPublisher.BeforeChange(this, "SnapToOriginalPoints");
                snapToOriginalPoints = value;

                // Turning snapping on puts each characteristic point on the original line at its
                // own X; with publishing stopped (as during Clone) heights are left as they are.
                if (value && !DataEventPublisher.IsDataEventPublishStopped)
                {
                    foreach (CharacteristicPoint characteristicPoint in CharacteristicPointsList)
                    {
                        characteristicPoint.Z = SurfaceLine.GetZAtX(characteristicPoint.X);
                    }
                }

                DataEventPublisher.AfterChange(this, "SnapToOriginalPoints");
            }
        }

        /// <summary>
        /// Rebuilds the list in two passes. First it adds one entry per original point, typed with
        /// the first dictionary key mapped to that point, or None. Then each dictionary entry
        /// claims a list entry with identical X and Z whose type is its own or None. If no such
        /// entry exists, a new entry is added. The result is sorted with CharacteristicPoint's own
        /// ordering.
        /// </summary>
        public void ForceSynchronizeCharacteristicPointsList()
        {
            CharacteristicPointsList.Clear();

            foreach (var geometryPoint in surfaceLine.Points)
            {
                var characteristicPoints = new CharacteristicPoint();
                characteristicPoints.GeometryPoint = geometryPoint;

                // When several types map to the same line point, only the first key found is set
                // here. The second pass then finds no entry of the other types or of None at that
                // spot, so it adds a separate entry for each of them.
                if (CharacteristicPoints.Values.Contains(geometryPoint))
                {

                    var characteristicPointType = CharacteristicPoints
                        .Where(kvp => kvp.Value == geometryPoint)
                        .Select(kvp => kvp.Key)
                        .FirstOrDefault();

                    characteristicPoints.CharacteristicPointType = characteristicPointType;
                }

                CharacteristicPointsList.Add(characteristicPoints);
            }

            var newCharacteristicPoints = new List<CharacteristicPoint>();
            var charPointARR = CharacteristicPoints.ToArray();
            
            for (int i = 0; i < charPointARR.Count(); i++)
            {
                var charPointDict = charPointARR[i];
                // A difference below double.Epsilon means only exactly equal coordinates match.
                // The query is deferred, so Any and First each run it again over the current list.
                var pointList = CharacteristicPointsList.Where((cp) => Math.Abs(cp.X - charPointDict.Value.X) < double.Epsilon 
                                                                     && Math.Abs(cp.Z - charPointDict.Value.Z) < double.Epsilon 
                                                                     && (cp.CharacteristicPointType == charPointDict.Key || cp.CharacteristicPointType == CharacteristicPointType.None));

                if (!pointList.Any() || pointList.First() == null)
                {
                    // New entries are collected separately and added after the loop, so later
                    // dictionary entries cannot match and retype them.
                    var point = new CharacteristicPoint {SurfaceLine = this,GeometryPoint = charPointDict.Value,CharacteristicPointType = charPointDict.Key};
                    newCharacteristicPoints.Add(point);

                    continue;
                }

                // This retypes the first match, whether it was None or already of this type.
                pointList.First().CharacteristicPointType = charPointDict.Key;
            }

            CharacteristicPointsList.AddRange(newCharacteristicPoints);
            // This uses CharacteristicPoint's default comparison, whereas Clone sorts by type.
            CharacteristicPointsList.Sort();
        }

        /// <summary>
        /// Copies all data from this SchematizedSurfaceLine instance to 'clone'.
        /// </summary>
        /// <param name="clone">SchematizedSurfaceLine instance to be used for copying data to.</param>
        public void Clone(SchematizedSurfaceLine clone, Mechanism[] mechanisms)
        {
            // The entire copy into clone runs inside InvokeWithoutPublishingEvents, which is also
            // the state that makes the SnapToOriginalPoints setter leave heights unchanged.
            DataEventPublisher.InvokeWithoutPublishingEvents(() =>
            {
                // The given mechanisms are installed so that IsMechanismVisible below filters by
                // them. The previous set is put back at the end of the lambda.
                var oldMechanisms = MechanismSupport.Mechanisms;
                MechanismSupport.Mechanisms = mechanisms;

                clone.Name = Name;

                // clone surface line
                clone.SurfaceLine = SurfaceLine.Clone();

                // clone characteristic point list
                clone.CharacteristicPoints.Clear();
                // Both the dictionary and the list are emptied, so the clone's dictionary is
                // refilled from the copied list the next time it is read.
                clone.CharacteristicPointsList.Clear();
                // Only typed points whose mechanism is visible are copied. Each geometry point is
                // cloned, so the clone does not share points with this line.
                foreach (CharacteristicPoint characteristicPoint in CharacteristicPointsList)
                {
                    // Skip normal points; it should not be possible to put these in the properties-list.
                    if (characteristicPoint.CharacteristicPointType != CharacteristicPointType.None && MechanismSupport.IsMechanismVisible(characteristicPoint.CharacteristicPointType))
                    {
                        CharacteristicPoint clonedCharacteristicPoint = new CharacteristicPoint();
                        GeometryPoint clonedGeometryPoint = (GeometryPoint)characteristicPoint.GeometryPoint.Clone();
                        clonedCharacteristicPoint.SurfaceLine = clone;
                        clonedCharacteristicPoint.GeometryPoint = clonedGeometryPoint;
                        clonedCharacteristicPoint.CharacteristicPointType = characteristicPoint.CharacteristicPointType;

                        clone.CharacteristicPointsList.Add(clonedCharacteristicPoint);
                    }
                }

                // The copied list is ordered by the enum order of the point types.
                clone.CharacteristicPointsList.Sort(
                        (point, characteristicPoint) =>
                        {
                            return point.CharacteristicPointType.CompareTo(characteristicPoint.CharacteristicPointType);
                        });

                MechanismSupport.Mechanisms = oldMechanisms;
            });
        }

        /// <summary>
        /// Returns an empty array when the points are fine. Otherwise it returns one warning
        /// carrying surfacePointsAscendingId, which Repair recognises.
        /// </summary>
        [Validate]
        public ValidationResult[] ValidateSurfacelineXAscending()
        {
            var results = new List<ValidationResult>();

            // The check is strict: two neighbouring points with equal X also count as not
            // ascending.
            if (!ArePointsXCoordinatesAscending())
            {
                results.Add(new ValidationResult(ValidationResultType.Warning,
                    LocalizationManager.GetTranslatedText(typeof(SchematizedSurfaceLine), "SurfacePointsNotAscending"),
                    this, "Points", surfacePointsAscendingId, this));
            }

            return results.ToArray();
        }

        [Validate]
        public ValidationResult[] ValidateCharPointsAscending()
        {
            var results = new List<ValidationResult>();

            // Only the points from CharacteristicPointsThatMusthaveAscendingX are checked. They
            // are taken in type order, so X must grow strictly along the enum order of the types.
            if (!AreCharacteristicPointsXCoordinatesAscending())
            {
                results.Add(new ValidationResult(ValidationResultType.Warning,
                    LocalizationManager.GetTranslatedText(typeof(SchematizedSurfaceLine), "ChartPointsNotAscending"),
                    this, "CharacteristicPointsList", charPointsAscendingId, this));
            }

            return results.ToArray();
        }

        /// <summary>
        /// Returns the start characteristic point, then each line point lying more than 0.001 right
        /// of the start and more than 0.001 left of the end, in list order, then the end point. A
        /// type missing from the dictionary leaves that side unbounded and adds no end point there.
        /// Example: with start X=2, end X=5 and line X values 2.0005, 3 and 4.9995, the result is
        /// start, the point at 3, end.
        /// </summary>
        public GeometryPointString GetPartOfSurfaceLine(CharacteristicPointType startPointType,
            CharacteristicPointType endPointType)
        {
            GeometryPoint startPoint = CharacteristicPoints.ContainsKey(startPointType)
                ? CharacteristicPoints[startPointType]
                : null;
            GeometryPoint endPoint = CharacteristicPoints.ContainsKey(endPointType)
                ? CharacteristicPoints[endPointType]
                : null;

            GeometryPointString geometryPointString = new GeometryPointString();
            if (startPoint != null)
            {
                geometryPointString.Points.Add(startPoint);
            }

            foreach (GeometryPoint point in Points)
            {
                bool greaterThenStartPoint = (startPoint == null || point.X > (startPoint.X + 0.001));
                bool smallerThenEndPoint = (endPoint == null || point.X < (endPoint.X - 0.001));
                if (greaterThenStartPoint && smallerThenEndPoint)
                {
                    geometryPointString.Points.Add(point);
                }
            }

            if (endPoint != null)
            {
                geometryPointString.Points.Add(endPoint);
            }

            return geometryPointString;
        }

        /// <summary>
        /// For a typed point, this finds or creates the list entry of that type. If snapping is on
        /// and the line has points, the caller's point object gets its Z set from the line at its
        /// X. The point is then stored in both the list entry and the dictionary. A point of type
        /// None is appended to the original line instead.
        /// </summary>
        public override void AddPoint(GeometryPoint point, CharacteristicPointType type)
        {
            if (type != CharacteristicPointType.None)
            {
                CharacteristicPoint characteristicPoint = GetCharacteristicPoint(type);

                if (SnapToOriginalPoints && Points.Count > 0)
                {
                    point.Z = GetZAtX(point.X);
                }

                characteristicPoint.GeometryPoint = point;
                CharacteristicPoints[type] = point;
            }
            else
            {
                Points.Add(point);
            }
        }

        public override bool IsEnabled(string property)
        {
            // The characteristic point list is always reported as not editable, whatever the base
            // class says.
            if (property == "CharacteristicPointsList")
            {
                return false;
            }

            return base.IsEnabled(property);
        }

        public override void Dispose()
        {
            DataEventPublisher.OnAfterChange -= DataEventPublisher_OnAfterChange;
            DataEventPublisher.OnDataListModified -= DataEventPublisher_OnDataListModified;
            base.Dispose();
        }

        /// <summary>
        /// An id that matches neither constant does nothing.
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

        public string GetRepairDescription(object subject, string property, string id)
        {
            switch (id)
            {
                case surfacePointsAscendingId:
                    return LocalizationManager.GetTranslatedText(GetType(), "MakeSurfacePointsAscending");
                case charPointsAscendingId:
                    return LocalizationManager.GetTranslatedText(GetType(), "MakeCharPointsAscending");
                default:
                    return null;
            }
        }

        protected override void SynchronizePoints()
        {
        }

        /// <summary>
        /// Returns true for zero or one point. Equal neighbouring X values return false.
        /// </summary>
        protected bool ArePointsXCoordinatesAscending()
        {
            GeometryPoint[] geometryPoints = surfaceLine.Points.ToArray();
            for (int i = 1; i < geometryPoints.Length; i++)
            {
                if (geometryPoints[i].X <= geometryPoints[i - 1].X)
                {
                    return false;
                }
            }

            return true;
        }

        protected bool AreCharacteristicPointsXCoordinatesAscending()
        {
            CharacteristicPoint[] toBeEvaluated = CharacteristicPointsThatMusthaveAscendingX().ToArray();

            for (int i = 1; i < toBeEvaluated.Length; i++)
            {
                if (toBeEvaluated[i].X <= toBeEvaluated[i-1].X)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns the first list entry of the given type. If none exists, it appends a new entry
        /// without geometry. The dictionary is not touched here; AddPoint writes it next.
        /// </summary>
        private CharacteristicPoint GetCharacteristicPoint(CharacteristicPointType type)
        {
            foreach (CharacteristicPoint characteristicPoint in CharacteristicPointsList)
            {
                if (characteristicPoint.CharacteristicPointType == type)
                {
                    return characteristicPoint;
                }
            }

            CharacteristicPoint newtChracteristicPoint = new CharacteristicPoint();
            newtChracteristicPoint.SurfaceLine = this;
            newtChracteristicPoint.CharacteristicPointType = type;
            CharacteristicPointsList.Add(newtChracteristicPoint);

            return newtChracteristicPoint;
        }

        private void DataEventPublisher_OnDataListModified(object sender, PublishEventArgs e)
        {
            // Only modifications of the original point list itself trigger a re-snap. The re-snap
            // is delayed like the other triggers.
            if (sender == SurfaceLine.Points)
            {
                // Make sure the characteristic point is updated first.
                Delayed.Invoke(UpdateCharacteristicPoints);

            }
        }

        private void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            // A characteristic point of this line moved in X or Z: if snapping is on, its Z is put
            // back onto the line at its new X.
            if ((sender is CharacteristicPoint) && CharacteristicPointsList.Contains((CharacteristicPoint)sender)
                && e.Properties.Length > 0 && (e.Properties[0].Equals("X") || e.Properties[0].Equals("Z")))
            {
                if (!snapping)
                {
                    snapping = true;

                    CharacteristicPoint point = (CharacteristicPoint)sender;
                    if (SnapToOriginalPoints)
                    {
                        point.Z = SurfaceLine.GetZAtX(point.X);
                    }

                    snapping = false;
                }
            }
            else if ((sender is GeometryPoint) && (e.Properties.Length > 0))
            {
                GeometryPoint point = (GeometryPoint)sender;
                if (SurfaceLine.Points.Contains(point))
                {
                    if (e.Properties[0].Equals("X") || e.Properties[0].Equals("Z"))
                    {
                        // Make sure the characteristic point is updated first.
                        Delayed.Invoke(UpdateCharacteristicPoints);
                    }
                }
            }
        }

        private void UpdateCharacteristicPoints()
        {
            // Nothing is re-snapped while publishing is stopped, during undo or redo, with
            // snapping off, or without a surface line.
            if (!DataEventPublisher.IsDataEventPublishStopped &&
                !UndoRedoManager.Instance.IsUndoingRedoing && SnapToOriginalPoints &&
                SurfaceLine != null)
            {
                foreach (CharacteristicPoint characteristicPoint in CharacteristicPointsList)
                {
                    characteristicPoint.Z = SurfaceLine.GetZAtX(characteristicPoint.X);
                }
            }
        }

        /// <summary>
        /// Makes the X-coordinates ascending when there are non-ascending points.
        /// This also guarantees all the points to be unique.
        /// </summary>
        private void MakePointsXCoordinatesAscending()
        {
            // After sorting, each X not greater than the previous one is set to the previous X
            // plus 0.01. For example, X values 1, 1, 1 become 1, 1.01, 1.02. Because each step
            // compares with the already adjusted previous point, the shifts chain along the line.
            surfaceLine.Points.Sort();

            GeometryPoint[] geometryPoints = surfaceLine.Points.ToArray();
            for (int i = 1; i < geometryPoints.Length; i++)
            {
                if (geometryPoints[i].X <= geometryPoints[i - 1].X)
                {
                    geometryPoints[i].X = geometryPoints[i - 1].X + 0.01;
                }
            }
        }

        private void MakeCharacteristicPointsXCoordinatesAscending()
        {
            // Points are visited in type order, so any point whose X does not exceed the point
            // before it is moved to that X plus 0.01. Example: type A at X=5 followed by type B at
            // X=3 moves B to 5.01, and later points chain from there.
            CharacteristicPoint[] sortedList = CharacteristicPointsThatMusthaveAscendingX().ToArray();

            for (int i = 1; i < sortedList.Length; i++)
            {
                if (sortedList[i].X <= sortedList[i - 1].X)
                {
                    sortedList[i].X = sortedList[i - 1].X + 0.01;
                }
            }
        }

        /// <summary>
        /// Returns CharacteristicPoints with non NaN X coordinate and type which should have ascending X coordinate
        /// </summary>
        /// <returns></returns>
        private IEnumerable<CharacteristicPoint> CharacteristicPointsThatMusthaveAscendingX() => CharacteristicPointsList
            .Where(p => !double.IsNaN(p.X)
                && p.CharacteristicPointType != CharacteristicPointType.None
                && p.CharacteristicPointType != CharacteristicPointType.TrafficLoadOutside
                && p.CharacteristicPointType != CharacteristicPointType.TrafficLoadInside
                && p.CharacteristicPointType != CharacteristicPointType.NonWaterRetainingObjectPoint1
                && p.CharacteristicPointType != CharacteristicPointType.NonWaterRetainingObjectPoint2
                && p.CharacteristicPointType != CharacteristicPointType.NonWaterRetainingObjectPoint3
                && p.CharacteristicPointType != CharacteristicPointType.NonWaterRetainingObjectPoint4
                && p.CharacteristicPointType != CharacteristicPointType.DunesBoundaryProfile
                && p.CharacteristicPointType != CharacteristicPointType.DunesTransectLocation)
            .OrderBy(p => p.CharacteristicPointType);
    }
}
