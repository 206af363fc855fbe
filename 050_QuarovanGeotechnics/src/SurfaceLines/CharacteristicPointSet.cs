/*
 * Keeps an ordered list of CharacteristicPoints plus a cache mapping each assigned
 * CharacteristicPointType (never None) to the geometry point carrying it, and keeps both
 * consistent with an optional bound point string. With GeometryMustContainPoint set, annotations
 * and Geometry.Points mirror each other: inserting or removing an annotation edits the geometry,
 * and list events on the geometry create or remove annotations. Without it, annotations are free
 * points whose Z is interpolated from the geometry at their X. The set listens to the static
 * DataEventPublisher from construction until Dispose, and pairs before/after events through
 * oldType to re-key the cache when a type changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geometry;
using Quarovan.Geotechnics.GeotechnicalGeometry;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Data;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Reflection;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace Quarovan.Geotechnics.SurfaceLines
{
    /// <summary>
    /// Class that implements a surface line characteristic point set.
    /// </summary>
    [XmlOldName("Quarovan.Geotechnics.CharacteristicPointSet")]
    public class CharacteristicPointSet : IList<CharacteristicPoint>, IList, IDisposable
    {
        /// <summary>
        /// Lock object for the non-generic ICollection contract; the set itself takes no locks and
        /// reports IsSynchronized as false.
        /// </summary>
        public object SyncRoot { get; } = new object();

        private readonly List<CharacteristicPoint> annotations;
        /// <summary>
        /// Each type maps to one geometry point, but several types may map to the same point, so a
        /// point cannot be turned back into a single type.
        /// </summary>
        private readonly Dictionary<CharacteristicPointType, GeometryPoint> typeCache;

        private LocalizedGeometryPointString geometry;
        private bool geometryMustContainPoint;

        /// <summary>
        /// Type captured before a CharacteristicPointType edit and consumed in the matching
        /// after-change event; being one field, it assumes such pairs do not interleave across
        /// points.
        /// </summary>
        private CharacteristicPointType? oldType;
        
        public CharacteristicPointSet()
        {
            typeCache = new Dictionary<CharacteristicPointType, GeometryPoint>();
            annotations = new List<CharacteristicPoint>();
            geometryMustContainPoint = false;
            
            // These are static events, so the set stays subscribed and keeps reacting to every
            // published change until Dispose is called.
            DataEventPublisher.OnBeforeChange += DataEventPublisherOnOnBeforeChange;
            DataEventPublisher.OnAfterChange += DataEventPublisherOnOnAfterChange;
            DataEventPublisher.OnDataListModified += DataEventPublisherOnOnDataListModified;
        }

        [XmlIgnore]
        public LocalizedGeometryPointString Geometry
        {
            get
            {
                return geometry;
            }
            set
            {
                // Every assignment runs a full sync; in contain mode this discards all annotations
                // and their types and rebuilds one None annotation per geometry point.
                geometry = value;
                FullSyncWithGeometry();
            }
        }

        [XmlIgnore]
        public bool GeometryMustContainPoint
        {
            get
            {
                return geometryMustContainPoint;
            }
            set
            {
                // Switching mode also resyncs: on rebuilds annotations from the geometry, off
                // removes annotations that reference geometry points and recomputes the rest.
                geometryMustContainPoint = value;
                FullSyncWithGeometry();

            }
        }

        public GeometryPoint GetGeometryPoint(CharacteristicPointType characteristicPointType)
        {
            // Returns null for a type no annotation holds, which always includes None since the
            // cache never stores it.
            if (!typeCache.ContainsKey(characteristicPointType))
            {
                return null;
            }
            return typeCache[characteristicPointType];
        }

        /// <summary>
        /// Sorts the characteristic point set according to the x-coordinates.
        /// </summary>
        public void Sort()
        {
            // In contain mode the geometry points are sorted as well, but the annotation list is
            // sorted separately with CharacteristicPoint's default ordering.
            if (GeometryMustContainPoint && Geometry != null)
            {
                this.Geometry.SortPointsByXAscending();
            }
            annotations.Sort();
        }

        /// <summary>
        /// Set <paramref name="characteristicPointType"/> on characteristic point with index <paramref name="index"/>.
        /// </summary>
        public void Annotate(int index, CharacteristicPointType characteristicPointType)
        {
            // Besides the change handlers reacting to the assignment, this explicit cache update
            // demotes another annotation holding the type on a different point and records the new
            // mapping.
            annotations[index].CharacteristicPointType = characteristicPointType;
            UpdateTypeCache(annotations[index]);
        }

        public void SynchronizeCacheWithAnnotations()
        {
            // Replays UpdateTypeCache in list order; with two holders of one type on different
            // points, the earlier annotation keeps it because the later one is reset to None
            // before it is reached.
            foreach (CharacteristicPoint characteristicPoint in annotations)
            {
                UpdateTypeCache(characteristicPoint);
            }
        }

        public void RefreshHeight()
        {
            foreach (var annotation in annotations)
            {
                UpdateCharacteristicPointHeight(annotation);
            }
        }

        public IDictionary<CharacteristicPointType, GeometryPoint> AsReadOnlyDictionary()
        {
            // ReadOnlyDictionary wraps the live cache, so callers see later changes but cannot
            // edit it.
            return new ReadOnlyDictionary<CharacteristicPointType, GeometryPoint>(typeCache);
        }

        public void Dispose()
        {
            // Nothing else removes these handlers from the static publisher.
            DataEventPublisher.OnBeforeChange -= DataEventPublisherOnOnBeforeChange;
            DataEventPublisher.OnAfterChange -= DataEventPublisherOnOnAfterChange;
            DataEventPublisher.OnDataListModified -= DataEventPublisherOnOnDataListModified;
        }

        private void UpdateCharacteristicPointHeight(CharacteristicPoint characteristicPoint)
        {
            // Only points off the geometry are touched: no geometry gives NaN, points in
            // Geometry.Points keep their own Z, NaN X gives NaN, otherwise Z is the geometry
            // height at X from GetZAtUnsortedX.
            if (geometry == null)
            {
                characteristicPoint.Z = double.NaN;
                return;
            }

            if (!geometry.Points.Contains(characteristicPoint.GeometryPoint))
            {
                if (double.IsNaN(characteristicPoint.X))
                {
                    characteristicPoint.Z = double.NaN;
                    return;
                }

                characteristicPoint.Z = this.geometry.GetZAtUnsortedX(characteristicPoint.X);
            }
        }

        private void FullSyncWithGeometry()
        {
            if (GeometryMustContainPoint)
            {
                // Clearing skips list events and loses every assigned type; Add then finds each
                // point already in the geometry and does not insert it again.
                ClearCharacteristicPointSet();
                if (geometry == null)
                {
                    return;
                }

                foreach (var point in geometry.Points)
                {
                    var characteristicPoint = new CharacteristicPoint()
                    {
                        GeometryPoint = point,
                        CharacteristicPointType = CharacteristicPointType.None
                    };

                    Add(characteristicPoint);
                }
            }
            else
            {
                // A snapshot is iterated because Remove changes the list; outside contain mode
                // Remove leaves the geometry alone, so only the annotation is dropped.
                foreach (var characteristicPoint in annotations.ToArray())
                {
                    if (geometry != null && geometry.Points.Contains(characteristicPoint.GeometryPoint))
                    {
                        Remove(characteristicPoint);
                        continue;
                    }
                    UpdateCharacteristicPointHeight(characteristicPoint);
                }
            }
        }

        private void ClearCharacteristicPointSet()
        {
            // Clears without list events and leaves each removed point's PointSet unchanged.
            ClearAnnotations();
            typeCache.Clear();
        }

        private void ClearAnnotations()
        {
            annotations.Clear();
        }

        private void UpdateTypeCache(CharacteristicPoint item)
        {
            if (item.CharacteristicPointType == CharacteristicPointType.None)
            {
                return;
            }
            // Only the first annotation found on a different geometry point is demoted;
            // annotations sharing one geometry point may hold the same type, and the cache entry
            // is then overwritten with this point.
            var oldCharacteristicPoint = annotations.FirstOrDefault(cp => cp.CharacteristicPointType == item.CharacteristicPointType && cp.GeometryPoint != item.GeometryPoint);
            
            if (oldCharacteristicPoint != null)
            {
                oldCharacteristicPoint.CharacteristicPointType = CharacteristicPointType.None;
            }

            typeCache[item.CharacteristicPointType] = item.GeometryPoint;
        }

        #region IList implementation

        public bool IsSynchronized
        {
            get { return false; }
        }

        public bool IsFixedSize
        {
            get { return false; }
        }

        object IList.this[int index]
        {
            get { return this[index]; }
            // Casts directly, so other types throw InvalidCastException; the object overloads
            // below do the same except Contains.
            set { this[index] = (CharacteristicPoint) value; }
        }

        public int Count
        {
            get
            {
                return annotations.Count;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public CharacteristicPoint this[int index]
        {
            get
            {
                return annotations[index];
            }
            set
            {
                // Replacement is remove then insert at the same index, so in contain mode the old
                // geometry point goes if unused and the new one lands where the next annotation's
                // point sits.
                RemoveAt(index);
                Insert(index, value);
            }
        }

        public int Add(object value)
        {
            Add((CharacteristicPoint) value);
            // Reports the last index, since Add appends through Insert(Count, ...).
            return Count - 1;
        }

        public bool Contains(object value)
        {
            // Values that are not CharacteristicPoints, including null, are reported absent
            // instead of cast.
            var point = value as CharacteristicPoint;
            if (point == null)
            {
                return false;
            }

            return Contains(point);
        }

        public void CopyTo(Array array, int index)
        {
            CopyTo((CharacteristicPoint[]) array, index);
        }

        public int IndexOf(object value)
        {
            return IndexOf((CharacteristicPoint)value);
        }

        public void Insert(int index, object value)
        {
            Insert(index, (CharacteristicPoint) value);
        }

        public void Remove(object value)
        {
            Remove((CharacteristicPoint) value);
        }

        public bool Remove(CharacteristicPoint item)
        {
            bool removed = false;
            DataEventPublisher.SuspendThenInvokeAndResumeDataPublishing(() =>
            {
                // The type entry is removed by key, which is harmless for None because None is
                // never cached.
                removed = PerformCollectionRemoveWithEvents(annotations, item, this);
                
                if (removed)
                {
                    typeCache.Remove(item.CharacteristicPointType);
                    
                    // The geometry point goes only if no remaining annotation references it; that
                    // removal is sent with Geometry.Points as sender, and OnDataListModified then
                    // finds no annotation on the point, so nothing more is removed.
                    if (GeometryMustContainPoint && Geometry != null && Geometry.Points.Contains(item.GeometryPoint) 
                                                                      && !annotations.Any(cp=>cp.GeometryPoint == item.GeometryPoint))
                    {
                        PerformCollectionRemoveWithEvents(Geometry.Points, item.GeometryPoint);

                        var characteristicPointsForZvalueUpdate = GetCharacteristicPointsForZvalueUpdate();
                    }
                }
            });

            return removed;
        }

        public void Add(CharacteristicPoint item)
        {
            Insert(Count, item);
        }

        public void Clear()
        {
            // In contain mode the geometry is emptied too so both lists stay matched.
            ClearCharacteristicPointSet();
            if (GeometryMustContainPoint && Geometry != null)
            {
                Geometry.Points.Clear();
            }
        }

        public bool Contains(CharacteristicPoint item)
        {
            return annotations.Contains(item);
        }

        public void CopyTo(CharacteristicPoint[] array, int arrayIndex)
        {
            annotations.CopyTo(array, arrayIndex);
        }

        public int IndexOf(CharacteristicPoint item)
        {
            return annotations.IndexOf(item);
        }

        public void Insert(int index, CharacteristicPoint item)
        {
            DataEventPublisher.SuspendThenInvokeAndResumeDataPublishing(() =>
            {
                // Takes ownership of the item; the check avoids a redundant notification when it
                // already belongs here.
                if (!ReferenceEquals(item.PointSet, this))
                {
                    item.PointSet = this;
                }

                // Read before inserting, to place the geometry point at the position of the
                // annotation now at the index. Example: annotations on g0,g2, inserting b with new
                // point gb at 1 finds g2 at geometry index 1, giving g0,gb,g2; at the end, or if
                // not found, it appends.
                var originalGeometryPoint = index < annotations.Count ? annotations[index].GeometryPoint : null;

                // The annotation goes in before its geometry point, so when the geometry list
                // event reaches OnDataListModified the point is already referenced and no second
                // annotation is created.
                PerformListInsertWithEvents(annotations, item, index, this);

                // Points already in the geometry are not inserted again, which lets several
                // annotations share one geometry point.
                if (GeometryMustContainPoint && Geometry != null && !Geometry.Points.Contains(item.GeometryPoint))
                {
                    var indexOfGeometryPoint = Geometry.Count;

                    if (originalGeometryPoint != null)
                    {
                        for (int i = 0; i < Geometry.Count; i++)
                        {
                            if (ReferenceEquals(Geometry.Points[i], originalGeometryPoint))
                            {
                                indexOfGeometryPoint = i;
                                break;
                            }
                        }
                    }
                    
                    PerformListInsertWithEvents(Geometry.Points, item.GeometryPoint, indexOfGeometryPoint);
                }
                // Height comes after the geometry insert so a point now in the geometry keeps its
                // own Z instead of an interpolated one.
                UpdateCharacteristicPointHeight(item);
                UpdateTypeCache(item);
            });
        }

        public void RemoveAt(int index)
        {
            Remove(annotations[index]);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<CharacteristicPoint> GetEnumerator()
        {
            // Enumerates the internal list directly, so adding or removing during enumeration
            // throws InvalidOperationException.
            return annotations.GetEnumerator();
        }

        private void DataEventPublisherOnOnDataListModified(object sender, PublishEventArgs e)
        {
            // Reacts only to events whose sender is the bound geometry's point list itself.
            if (this.Geometry == null || !ReferenceEquals(this.Geometry.Points, sender))
            {
                return;
            }

            var dataListModified = e as DataListModifiedArgs;
            if (dataListModified != null)
            {
                if (GeometryMustContainPoint)
                {
                    switch (dataListModified.Action)
                    {
                        case ListModifyAction.Add:
                            // Points appended to the geometry by other code get a None annotation
                            // at the end, skipping points an annotation already references.
                            foreach (var geometryPoint in e.Objects.Cast<GeometryPoint>().Where(gp => !annotations.Any(cp=> cp.GeometryPoint == gp)))
                            {
                                Add(new CharacteristicPoint()
                                {
                                    GeometryPoint = geometryPoint,
                                    CharacteristicPointType = CharacteristicPointType.None
                                });
                            }
                            break;
                        case ListModifyAction.Clear:
                            break;
                        case ListModifyAction.Insert:
                            // The geometry index serves as the annotation index; the two coincide
                            // while each geometry point has exactly one annotation.
                            foreach (var geometryPoint in e.Objects.Cast<GeometryPoint>().Where(gp => !annotations.Any(cp => cp.GeometryPoint == gp)))
                            {
                                Insert(
                                        this.Geometry.Points.IndexOf(geometryPoint),
                                        new CharacteristicPoint()
                                        {
                                            GeometryPoint = geometryPoint,
                                            CharacteristicPointType = CharacteristicPointType.None
                                        });
                            }
                            break;
                        case ListModifyAction.Remove:
                            // Referencing annotations are collected first since Remove changes the
                            // list; the point has already left the geometry, so Remove drops only
                            // the annotation and its type.
                            foreach (var characteristicPoint in e.Objects.Cast<GeometryPoint>().SelectMany(
                                point => annotations.Where(cp => cp.GeometryPoint == point).ToArray()))
                            {
                                Remove(characteristicPoint);
                            }
                            break;
                    }
                }
                else
                {
                    // Outside contain mode any list change reshapes the profile, so off-geometry
                    // heights are recomputed.
                    UpdateHeightAllCharacteristicPoints();
                }
                return;
            }

            // Other geometry-list events rebuild the annotations while keeping types: one per
            // cached type mapped to a point, else one None. Example: g0,g1 with GroundLevelIn and
            // GroundLevelOut cached on g1 gives None at g0, then both types at g1 in cache
            // enumeration order.
            if (GeometryMustContainPoint)
            {
                ClearAnnotations();

                foreach (var geometryPoint in this.Geometry.Points)
                {
                    var characteristicPointType = typeCache.ContainsValue(geometryPoint) ? typeCache.First(kvp => kvp.Value == geometryPoint).Key : CharacteristicPointType.None;

                    if (characteristicPointType == CharacteristicPointType.None)
                    {
                        Add(new CharacteristicPoint()
                        {
                            GeometryPoint = geometryPoint,
                            CharacteristicPointType = characteristicPointType
                        });
                    }
                    else
                    {
                        List<CharacteristicPointType> otherCharacteristicPointTypesForSamePoint = new List<CharacteristicPointType>();
                        foreach (var kvp in typeCache)
                        {
                            if (kvp.Value == geometryPoint)
                            {
                                otherCharacteristicPointTypesForSamePoint.Add(kvp.Key);
                            }
                        }

                        foreach (var type in otherCharacteristicPointTypesForSamePoint)
                        {
                            Add(new CharacteristicPoint()
                            {
                                GeometryPoint = geometryPoint,
                                CharacteristicPointType = type
                            });
                        }
                    }
                }
                // Drops entries whose point left the geometry; keys are copied first because the
                // dictionary changes in the loop.
                foreach (var characteristicPointType in typeCache.Where(kvp => !this.Geometry.Points.Contains(kvp.Value)).Select(kvp => kvp.Key).ToArray())
                {
                    typeCache.Remove(characteristicPointType);
                }

                return;
            }

            UpdateHeightAllCharacteristicPoints();
        }

        private void DataEventPublisherOnOnBeforeChange(object sender, PublishEventArgs e)
        {
            var characteristicPoint = sender as CharacteristicPoint;
            if (characteristicPoint != null && annotations.Contains(characteristicPoint))
            {
                // Records the old type only for this set's annotations and only for a type edit,
                // so the after handler knows which entry to retire.
                if (e.Property == characteristicPoint.GetMemberName(cp => cp.CharacteristicPointType))
                {
                    oldType = characteristicPoint.CharacteristicPointType;
                }
            }
        }

        private void DataEventPublisherOnOnAfterChange(object sender, PublishEventArgs e)
        {
            var characteristicPoint = sender as CharacteristicPoint;
            if (characteristicPoint != null && annotations.Contains(characteristicPoint))
            {
                if (oldType.HasValue)
                {
                    if (e.Property == characteristicPoint.GetMemberName(cp => cp.CharacteristicPointType))
                    {
                        RemoveTypeCacheEntryForChangesCharacteristicPoint(characteristicPoint);
                        UpdateTypeCache(characteristicPoint);
                    }
                }
                // An X change re-interpolates Z for off-geometry points, and a Z edit on such a
                // point is replaced by the interpolated height.
                if (e.Property == characteristicPoint.GetMemberName(cp => cp.X) || e.Property == characteristicPoint.GetMemberName(cp => cp.Z))
                {
                    UpdateCharacteristicPointHeight(characteristicPoint);
                }
                //Add new property to typeCache
                if (e.Property == characteristicPoint.GetMemberName(cp=>cp.GeometryPoint))
                {
                    UpdateTypeCache(characteristicPoint);
                }
            }

            var geometryPoint = sender as GeometryPoint;

            // Any change to a point of the bound geometry alters the profile, so all off-geometry
            // annotations are re-interpolated.
            if (geometry != null && geometry.Points.Contains(geometryPoint))
            {
                UpdateHeightAllCharacteristicPoints();
            }
        }

        private void UpdateHeightAllCharacteristicPoints()
        {
            var characteristicPointsForZvalueUpdate = GetCharacteristicPointsForZvalueUpdate();

            foreach (var characteristicPoint in characteristicPointsForZvalueUpdate)
            {
                UpdateCharacteristicPointHeight(characteristicPoint);
            }
        }

        private IEnumerable<CharacteristicPoint> GetCharacteristicPointsForZvalueUpdate()
        {
            // Snapshot of annotations not on the geometry, or all of them without geometry; these
            // are the only ones UpdateCharacteristicPointHeight changes.
            return annotations.Where(cp => geometry == null || !geometry.Points.Contains(cp.GeometryPoint)).ToArray();
        }

        /// <summary>
        /// Removes a type cache entry because a change in a characteristic point.
        /// - The type cache entry needs to be removed since a <see cref="CharacteristicPoint"/> can have 
        ///   more then one <see cref="CharacteristicPointType"/>.
        /// - It this particular example: 
        ///     - point123 = (x=0.0, y=0.0, z=0.0)
        ///     - cp_GroundLevelIn = (geometryPoint=point123, type=GroundLevelIn) - 
        ///     - cp_GroundLevelOut = (geometryPoint=point123, type=GroundLevelOut)
        ///   - the type cache will contain the following elements
        ///     - (GroundLevelIn, point123)
        ///     - (GroundLevelOut, point123)
        /// - Changing a value in cp_GroundLevelOut results in the following list of characteristic points
        ///   - cp_UnkownPoint = (geometryPoint=point123, type=None)
        /// - Using the cache to regain the characteristic point type (throught the GeometryPoint) results in the
        ///   characteristic point with type GroundLevelIn which is not the correct value.
        /// </summary>
        private void RemoveTypeCacheEntryForChangesCharacteristicPoint(CharacteristicPoint characteristicPoint)
        {
            // The entry is removed only if the old type still maps to this point's geometry point,
            // so a type already moved elsewhere keeps its entry; oldType is cleared either way.
            if (typeCache.ContainsKey(oldType.Value) && typeCache[oldType.Value] == characteristicPoint.GeometryPoint)
            {
                typeCache.Remove((CharacteristicPointType)oldType);
            }
            oldType = null;
        }

        private static void PerformListInsertWithEvents<T>(IList<T> list, T item, int index, object senderReference = null)
        {
            DataEventPublisher.BeforeChange(senderReference ?? list);
            list.Insert(index, item);
            // Add when the item ended up last, else Insert. Example: with three items, inserting
            // at 3 gives Count 4 and index 3, so Add; inserting at 1 is Insert.
            var listModifyAction = index == list.Count - 1 ? ListModifyAction.Add : ListModifyAction.Insert;
            DataEventPublisher.DataListModified(senderReference ?? list, listModifyAction, item);
        }

        private static bool PerformCollectionRemoveWithEvents<T>(ICollection<T> list, T item, object sender = null)
        {
            // BeforeChange is raised even when the item is absent, DataListModified only after an
            // actual removal; the sender defaults to the collection.
            DataEventPublisher.BeforeChange(sender ?? list);
            var couldRemove = list.Remove(item);
            if (couldRemove)
            {
                DataEventPublisher.DataListModified(sender ?? list, ListModifyAction.Remove, item);
            }

            return couldRemove;
        }

        #endregion
    }
}
