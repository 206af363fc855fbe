/*
 * Keeps an ordered list of CharacteristicPoint items and a map from each type other than None to a
 * GeometryPoint. When GeometryMustContainPoint is set and Geometry is present, it also keeps
 * Geometry.Points in step with the list. Insert is the only path for adding: Add and the indexer
 * setter both reach it, and the setter first removes through RemoveAt and Remove. Inserting a type
 * already held by an item on a different geometry point resets that older item's type to None.
 * Removing an item drops its type from the map, and removes its geometry point from Geometry only
 * when no remaining item still uses it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// Represents a collection of <see cref="CharacteristicPoint"/>, and is added to a <see cref="GeometryPointString"/>
    /// </summary>
    /// <remarks>It's possible to set a <see cref="GeometryPointString"/> as geometry-container for this collection.
    /// However you are required to add the <see cref="CharacteristicPoint"/> to either the PointSet or the Geometry, not to both.</remarks>
    [XmlOldName("Quarovan.Geotechnics.CharacteristicPointSet")]
    public class CharacteristicPointSet : IList<CharacteristicPoint>, IList
    {
        /// <summary>
        /// Holds the items in list order. Count, enumeration, indexing and Sort all read this list.
        /// </summary>
        private readonly List<CharacteristicPoint> annotations;
        /// <summary>
        /// Maps a type to a geometry point. It is written only by UpdateTypeCache and never for
        /// None.
        /// </summary>
        private readonly Dictionary<CharacteristicPointType, GeometryPoint> typeCache;

        /// <summary>
        /// Object that can be used for locking and other thread-quarantees during adding/removing of points
        /// </summary>
        public object SyncRoot { get; } = new object();

        /// <summary>
        /// Constructor
        /// </summary>
        public CharacteristicPointSet()
        {
            typeCache = new Dictionary<CharacteristicPointType, GeometryPoint>();
            annotations = new List<CharacteristicPoint>();

            GeometryMustContainPoint = false;
        }

        /// <summary>
        /// Container for this characteristic point. All other types of geometry-containers are allowed,
        /// but will not be updated on addition and removal of <see cref="CharacteristicPoint"/> instances.
        /// </summary>
        public GeometryPointString Geometry { get; set; }

        /// <summary>
        /// Should the <see cref="Geometry"/> contain each <see cref="CharacteristicPoint"/>
        /// </summary>
        public bool GeometryMustContainPoint { get; set; }

        /// <summary>
        /// Returns null when no item of that type was inserted, or when its entry has since been
        /// removed or cleared.
        /// </summary>
        public GeometryPoint GetGeometryPoint(CharacteristicPointType characteristicPointType)
        {
            if (!typeCache.ContainsKey(characteristicPointType))
            {
                return null;
            }

            return typeCache[characteristicPointType];
        }

        /// <summary>
        /// Sort the geometry and the characteristic points
        /// </summary>
        /// <remarks>Sorting is required to make <see cref="GeometryPointString"/>-implemenations happy</remarks>
        public void Sort()
        {
            // Geometry points are sorted by X only when this set manages their membership. The
            // annotations are sorted separately with their type's default comparer.
            if (GeometryMustContainPoint && Geometry != null)
            {
                Geometry.SortPointsByXAscending();
            }

            annotations.Sort();
        }

        private void ClearCharacteristicPointSet()
        {
            ClearAnnotations();
            typeCache.Clear();
        }

        private void ClearAnnotations()
        {
            annotations.Clear();
        }

        private void UpdateTypeCache(CharacteristicPoint item)
        {
            if (item.CharacteristicPointType != CharacteristicPointType.None)
            {
                // The new item is already in annotations, so the different-GeometryPoint condition
                // also stops it from matching itself. Items that share its geometry point keep
                // their type, and only the first match is reset.
                CharacteristicPoint invalidated = annotations.FirstOrDefault(cp => cp.CharacteristicPointType == item.CharacteristicPointType && cp.GeometryPoint != item.GeometryPoint);
                if (invalidated != null)
                {
                    invalidated.CharacteristicPointType = CharacteristicPointType.None;
                }

                // The last insert wins: the entry always points at the newest item's geometry
                // point for this type.
                typeCache[item.CharacteristicPointType] = item.GeometryPoint;
            }
        }

        #region IList-implementation

        public bool IsSynchronized
        {
            get { return false; }
        }

        public bool IsFixedSize
        {
            get { return false; }
        }

        /// <summary>
        /// The non-generic setter casts, so a value of any other type throws InvalidCastException.
        /// </summary>
        object IList.this[int index]
        {
            get { return this[index]; }
            set { this[index] = (CharacteristicPoint)value; }
        }

        public int Count
        {
            get { return annotations.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public CharacteristicPoint this[int index]
        {
            get { return annotations[index]; }
            set
            {
                // Replacing is done as remove then insert, so the geometry and type bookkeeping of
                // both paths runs. After the removal, index refers to the former next item, and
                // the new item is placed before it.
                RemoveAt(index);
                Insert(index, value);
            }
        }

        public int Add(object value)
        {
            Add((CharacteristicPoint)value);
            // Add always appends, so the new item's index is Count - 1.
            return Count - 1;
        }

        public bool Contains(object value)
        {
            var item = value as CharacteristicPoint;
            if (item == null)
            {
                return false;
            }

            return Contains(item);
        }

        public void CopyTo(System.Array array, int index)
        {
            // The cast requires a CharacteristicPoint[]; any other array type throws
            // InvalidCastException.
            CopyTo((CharacteristicPoint[])array, index);
        }

        public int IndexOf(object value)
        {
            return IndexOf((CharacteristicPoint)value);
        }

        public void Insert(int index, object value)
        {
            Insert(index, (CharacteristicPoint)value);
        }

        public void Remove(object value)
        {
            Remove((CharacteristicPoint)value);
        }

        public bool Remove(CharacteristicPoint item)
        {
            // The item is removed first, so the Any check below sees only the items that remain.
            bool removed = PerformCollectionRemoveWithEvents(annotations, item);
            if (removed && item != null)
            {
                typeCache.Remove(item.CharacteristicPointType);

                // A geometry point shared by several items stays in Geometry until the last of
                // them is removed.
                if (GeometryMustContainPoint && Geometry != null &&
                    Geometry.Points.Contains(item.GeometryPoint) &&
                    !annotations.Any(cp => cp.GeometryPoint == item.GeometryPoint))
                {
                    PerformCollectionRemoveWithEvents(Geometry.Points, item.GeometryPoint);
                }
            }

            return removed;
        }

        public void Add(CharacteristicPoint item)
        {
            Insert(Count, item);
        }

        public void Clear()
        {
            ClearCharacteristicPointSet();
            // Unlike Remove, this empties Points and CalcPoints of Geometry completely, including
            // points that no item referenced.
            if (GeometryMustContainPoint && Geometry != null)
            {
                Geometry.Points.Clear();
                Geometry.CalcPoints.Clear();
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
            if (item != null)
            {
                // Claims the item by pointing its PointSet at this set. Nothing here removes it
                // from a set it belonged to before.
                if (item.PointSet != this)
                {
                    item.PointSet = this;
                }

                // Captured before inserting: the item now at index is the one the new item will
                // precede, so its geometry point marks where the new geometry point goes. It is
                // null when inserting at the end.
                var pointBefore = index < annotations.Count ? annotations[index].GeometryPoint : null;

                PerformListInsertWithEvents(annotations, item, index);

                // A geometry point already in Geometry is not added again, which lets several
                // items share one point.
                if (GeometryMustContainPoint && Geometry != null && !Geometry.Points.Contains(item.GeometryPoint))
                {
                    // Appending is the fallback, used at the end of the list or when pointBefore
                    // is not found. Example: with items A(p1) and B(p3) and geometry p1, p2, p3,
                    // inserting C(p4) at index 1 finds p3 at geometry index 2, giving p1, p2, p4,
                    // p3.
                    int geometryPointIndex = Geometry.Points.Count;

                    if (pointBefore != null)
                    {
                        for (int i = 0; i < Geometry.Points.Count; i++)
                        {
                            if (Geometry.Points[i] == pointBefore)
                            {
                                geometryPointIndex = i;
                                break;
                            }
                        }
                    }

                    PerformListInsertWithEvents(Geometry.Points, item.GeometryPoint, geometryPointIndex);
                }

                UpdateTypeCache(item);
            }
        }

        public void RemoveAt(int index)
        {
            // A bad index throws ArgumentOutOfRangeException from the list indexer before anything
            // is changed.
            Remove(annotations[index]);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<CharacteristicPoint> GetEnumerator()
        {
            return annotations.GetEnumerator();
        }

        /// <summary>
        /// Both helpers only forward to the list's own Insert and Remove.
        /// </summary>
        private static void PerformListInsertWithEvents<T>(IList<T> list, T item, int index)
        {
            list.Insert(index, item);
        }

        private static bool PerformCollectionRemoveWithEvents<T>(ICollection<T> list, T item)
        {
            return list.Remove(item);
        }

        #endregion
    }
}
