using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Quarovan.Geometry;
using Quarovan.Geotechnics.GeotechnicalGeometry;
using Quarovan.Geotechnics.Mechanisms;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Geotechnics
{
    /// <summary>
    /// The BaseSurfaceLine class defines a surface line with 
    /// characteristic points, basing this class 
    /// on the <see cref="LocalizedGeometryPointString"/> class.
    /// </summary>
    [Obsolete("Please use SurfaceLine2 instead.")]
    public class BaseSurfaceLine : LocalizedGeometryPointString, IDomain, IDisposable
    {
        private readonly Dictionary<CharacteristicPointType, GeometryPoint> characteristicPoints = new Dictionary<CharacteristicPointType, GeometryPoint>();

        private readonly Dictionary<GeometryPoint, CharacteristicPoint> characteristicPointsCache =
            new Dictionary<GeometryPoint, CharacteristicPoint>();

        private readonly List<CharacteristicPoint> characteristicPointsList = new List<CharacteristicPoint>();

        private CharacteristicPointType characteristicPointType;

        private bool dirty = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseSurfaceLine"/> class.
        /// </summary>
        public BaseSurfaceLine()
        {
            Initialize();
        }

        /// <summary>
        /// Gets the specified characteristic point.
        /// </summary>
        /// <param name="type">The characteristic point to retrieve.</param>
        public virtual GeometryPoint this[CharacteristicPointType type]
        {
            get
            {
                if (!CharacteristicPoints.ContainsKey(type))
                {
                    return null;
                }

                return CharacteristicPoints[type];
            }
        }

        /// <summary>
        /// Gets the type of specified characteristic point.
        /// </summary>
        /// <param name="point">The characteristic point type to retrieve.</param>
        public virtual CharacteristicPointType this[GeometryPoint point]
        {
            get
            {
                // When no type maps to the point, this returns the enum's default value. The
                // comparison uses the operator that GeometryPoint provides.
                return CharacteristicPoints.Keys.FirstOrDefault(pointType => CharacteristicPoints[pointType] == point);
            }
        }

        /// <summary>
        /// Gets the characteristic points as a list.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        [Domain]
        public virtual IList<CharacteristicPoint> CharacteristicPointsList
        {
            get
            {
                SynchronizePoints();
                return characteristicPointsList;
            }
        }

        /// <summary>
        /// Gets the characteristic points as a dictionary.
        /// </summary>
        public virtual IDictionary<CharacteristicPointType, GeometryPoint> CharacteristicPoints
        {
            get
            {
                return characteristicPoints;
            }
        }

        /// <summary>
        /// Gets a reference of this.
        /// </summary>
        public virtual LocalizedGeometryPointString SurfaceLine
        {
            get
            {
                return this;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets or sets the characteristic point type.
        /// </summary>
        [Domain]
        [Browsable(false)]
        public CharacteristicPointType CharacteristicPointType
        {
            get
            {
                return characteristicPointType;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "CharacteristicPointType");
                characteristicPointType = value;
                DataEventPublisher.AfterChange(this, "CharacteristicPointType");
            }
        }

        /// <summary>
        /// Determines whether the <see cref="CharacteristicPointType"/> corresponding to this <see cref="BaseSurfaceLine"/> exists.
        /// </summary>
        /// <param name="characteristicPointType">
        /// The point to query.
        /// </param>
        /// <returns>
        /// True if a characteristic point exists, otherwise false.
        /// </returns>
        public virtual bool IsDefined(CharacteristicPointType characteristicPointType)
        {
            // A point whose X is NaN counts as not defined, even when it is present in the
            // dictionary.
            return this[characteristicPointType] != null && !double.IsNaN(this[characteristicPointType].X);
        }

        /// <summary>
        /// Adds the specified <see cref="GeometryPoint"/> to this surface line.
        /// </summary>
        /// <param name="point">The point to add.</param>
        /// <param name="type">The characteristic point type of the specified point.</param>
        public virtual void AddPoint(GeometryPoint point, CharacteristicPointType type)
        {
            // The dictionary keeps one point per type, so adding a second point of the same type
            // replaces the mapping but leaves the old point in Points.
            CharacteristicPoints[type] = point;
            Points.Add(point);
            // The key-point list is rebuilt lazily on its next read.
            dirty = true;
        }

        /// <summary>
        /// Gets a range of <see cref="CharacteristicPoint"/>s including both 
        /// <paramref name="startType"/> and <paramref name="endType"/>.
        /// </summary>
        /// <param name="startType"><see cref="CharacteristicPointType"/> of the start of the range.</param>
        /// <param name="endType"><see cref="CharacteristicPointType"/> of the end of the range.</param>
        public virtual CharacteristicPoint[] GetRange(CharacteristicPointType startType, CharacteristicPointType endType)
        {
            // The range runs in profile order from the first point of startType to the first
            // endType that follows. If endType is never reached, an empty array is returned rather
            // than a partial range. If endType comes before startType, only the points from the
            // list start up to endType are checked, none of them are included, and an empty array
            // is returned.
            var characteristicPointsForRange = new List<CharacteristicPoint>();
            bool include = false;
            foreach (var characteristicPoint in CharacteristicPointsList)
            {
                var currentType = characteristicPoint.CharacteristicPointType;

                if (currentType == startType)
                {
                    include = true;
                }

                if (include)
                {
                    characteristicPointsForRange.Add(characteristicPoint);
                }

                // This is checked after the add, so the end point is included. When startType
                // equals endType, the result is that single point.
                if (currentType == endType)
                {
                    return characteristicPointsForRange.ToArray();
                }
            }

            return new CharacteristicPoint[0];
        }

        public override LocalizedGeometryPointString Clone()
        {
            // Activator keeps the runtime subtype, which must have a public parameterless
            // constructor.
            var clone = (BaseSurfaceLine)Activator.CreateInstance(GetType());

            foreach (var geometryPoint in Points)
            {
                clone.Points.Add((GeometryPoint) geometryPoint.Clone());
            }

            foreach (var pair in CharacteristicPoints)
            {
                // The clone's type mapping refers to its own copied points, so its key-point list
                // is built from Points with the right types on first read.
                int index = Points.IndexOf(pair.Value);
                if (index >= 0)
                {
                    clone.CharacteristicPoints[pair.Key] = clone.Points[index];
                }
            }

            return clone;
        }
        
        /// <summary>
        /// Clean up event subscriptions
        /// </summary>
        public virtual void Dispose()
        {
            // Handlers subscribe to static publisher events, so an instance that is not disposed
            // stays reachable and keeps reacting to events.
            DataEventPublisher.OnDataListModified -= DataEventPublisher_OnDataListModified;
            DataEventPublisher.OnAfterChange -= DataEventPublisher_OnAfterChange;
        }

        #region IDomain Members

        public ICollection GetDomain(string property)
        {
            if (property == "CharacteristicPointType")
            {
                // Offers only the point types whose mechanism is visible, for editors choosing a
                // type.
                return
                    Enum.GetValues(typeof(CharacteristicPointType)).Cast<CharacteristicPointType>().Where(
                        pointType => MechanismSupport.IsMechanismVisible(pointType)).ToList();
            }

            return null;
        }

        #endregion

        protected virtual void Initialize()
        {
            DataEventPublisher.OnDataListModified += DataEventPublisher_OnDataListModified;
            DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;
        }

        /// <summary>
        /// Rebuilds the ordered key-point list from Points only when a change has marked it dirty.
        /// An empty Points list clears the list and returns early, leaving the dirty flag
        /// set, so the next read tries again.
        /// </summary>
        protected virtual void SynchronizePoints()
        {
            if (!dirty)
            {
                return;
            }
            
            if (Points.Count == 0)
            {
                characteristicPointsList.Clear();
                return;
            }

            // Cleared before the rebuild, because the loop below reads and writes through members
            // whose events may call back into this method; clearing it first stops that from
            // recursing.
            dirty = false;

            characteristicPointsList.Clear();
            
            // Iterates over a copy so that handlers fired while wrappers are created cannot
            // invalidate the enumeration of Points.
            foreach (GeometryPoint point in Points.ToArray())
            {
                // Wrappers are reused per geometry point, so a point keeps the same
                // CharacteristicPoint object across rebuilds. Its type is looked up only the first
                // time the point is seen.
                if (!characteristicPointsCache.ContainsKey(point))
                {
                    CharacteristicPointType characteristicPointType = GetCharacteristicPointType(point);
                    var characteristicPoint = new CharacteristicPoint
                    {
                        SurfaceLine = this,
                        GeometryPoint = point,
                        CharacteristicPointType = characteristicPointType
                    };
                    characteristicPointsCache[point] = characteristicPoint;
                }

                characteristicPointsList.Add(characteristicPointsCache[point]);
            }

            OnPointListDirty();
        }

        protected virtual void OnPointListDirty() {}

        private void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            var characteristicPoint = sender as CharacteristicPoint;
            if (characteristicPoint != null)
            {
                // A changed type on a key point moves the dictionary entry to the new type. Any
                // other type that still points at the same geometry point is then removed, so that
                // each geometry point carries only one type.
                if (e.Property != null && e.Property == "CharacteristicPointType" &&
                    CharacteristicPointsList.Contains(characteristicPoint))
                {
                    CharacteristicPoints[characteristicPoint.CharacteristicPointType] =
                        characteristicPoint.GeometryPoint;
                    foreach (CharacteristicPointType pointType in Enum.GetValues(typeof(CharacteristicPointType)))
                    {
                        if (this[pointType] == characteristicPoint.GeometryPoint &&
                            pointType != characteristicPoint.CharacteristicPointType)
                        {
                            // This removes from the backing field while enumerating the enum
                            // values rather than the dictionary, so no collection-modified
                            // exception can arise.
                            characteristicPoints.Remove(pointType);
                        }
                    }
                }
                else if (e.Property != null &&
                         (e.Property == "X" || e.Property == "Z"))
                {
                    // A moved key point forces an immediate rebuild so that dependants see the
                    // change through OnPointListDirty.
                    if (CharacteristicPointsList.Contains(characteristicPoint))
                    {
                        dirty = true;
                        SynchronizePoints();
                    }
                }
            }
        }

        private void DataEventPublisher_OnDataListModified(object sender, PublishEventArgs e)
        {
            if (sender == Points)
            {
                dirty = true;
                return;
            }

            // Edits made to the key-point list by the user are mirrored into Points and the cache.
            // During undo or redo this is skipped, because those lists are restored by the undo
            // stack itself and mirroring would apply each change twice.
            if (sender == characteristicPointsList && !UndoRedoManager.Instance.IsUndoingRedoing)
            {
                // BeforeChange is announced for all three collections so that one undo step
                // restores them together and keeps them in step.
                DataEventPublisher.BeforeChange(characteristicPointsList);
                DataEventPublisher.BeforeChange(Points);
                DataEventPublisher.BeforeChange(characteristicPointsCache);
                foreach (var obj in e.Objects)
                {
                    var characteristicPoint = (CharacteristicPoint)obj;
                    if (characteristicPointsList.Contains(characteristicPoint))
                    {
                        characteristicPoint.SurfaceLine = this;
                        // A newly added key point takes the X of the current last point, so it
                        // starts at the end of the profile. With Points ending at X = 12.5, the
                        // new point gets X = 12.5.
                        if (Points.Count > 0)
                        {
                            characteristicPoint.X = Points[Points.Count - 1].X;
                        }

                        // The Contains check prevents a geometry point already in the profile from
                        // being added twice.
                        if (!Points.Contains(characteristicPoint.GeometryPoint))
                        {
                            Points.Add(characteristicPoint.GeometryPoint);
                        }

                        characteristicPointsCache[characteristicPoint.GeometryPoint] = characteristicPoint;
                    }
                    else
                    {
                        // Objects no longer present in the list are treated as removed, so their
                        // geometry point leaves the profile and their cached wrapper is dropped.
                        Points.Remove(characteristicPoint.GeometryPoint);
                        characteristicPointsCache.Remove(characteristicPoint.GeometryPoint);
                    }
                }

                // One list notification goes out for Points after all items are processed, and the
                // sender == Points branch above then marks the list dirty.
                DataEventPublisher.DataListModified(Points);
            }
        }

        private CharacteristicPointType GetCharacteristicPointType(GeometryPoint point)
        {
            // A point with no mapping gets the None type.
            CharacteristicPointType characteristicPointType = CharacteristicPointType.None;
            foreach (var pair in CharacteristicPoints)
            {
                if (pair.Value == point)
                {
                    characteristicPointType = pair.Key;
                    break;
                }
            }

            return characteristicPointType;
        }
    }
}
