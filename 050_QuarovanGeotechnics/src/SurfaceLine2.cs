using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Quarovan.Geometry;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Validation;
using Quarovan.Geotechnics.GeotechnicalGeometry;
using Quarovan.Geotechnics.Validation;

namespace Quarovan.Geotechnics.SurfaceLines
{
    /// <summary>
    /// Class containing data for a <see cref="SurfaceLine2"/>.
    /// </summary>
    [TrackChanges]
    public partial class SurfaceLine2 : GeometryObject, ICloneable, IDisposable
    {
        private CharacteristicPointSet characteristicPoints;
        private LocalizedGeometryPointString geometry;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="SurfaceLine2"/> class.
        /// </summary>
        public SurfaceLine2()
        {
            geometry = new LocalizedGeometryPointString();
            // A new line requires every characteristic point to be a point of its geometry.
            characteristicPoints = new CharacteristicPointSet {Geometry = geometry, GeometryMustContainPoint = true};
            LandwardDirection = LandwardDirection.PositiveX;
            name = "";
        }

        /// <summary>
        /// Gets or sets the <see cref="GeotechnicalGeometry.LocalizedGeometryPointString"/> of this <see cref="SurfaceLine2"/>.
        /// </summary>
        [XmlOldName("SurfaceLine")]
        public LocalizedGeometryPointString Geometry
        {
            get
            {
                return geometry;
            }
            set
            {
                geometry = value;
                // The point set is kept on the same geometry instance as this line.
                CharacteristicPoints.Geometry = geometry;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="Geotechnics.CharacteristicPointSet"/> of this <see cref="SurfaceLine2"/>.
        /// </summary>
        /// <remarks>The <see cref="CharacteristicPointSet.Geometry"/> of 
        /// the <paramref name="value"/> will be overridden with the geometry
        /// of this <see cref="SurfaceLine2"/>.
        /// WARNING: THE CharacteristicPoints SHOULD BE EQUAL TO THE POINTS OF THE GEOMETRY! </remarks>
        public CharacteristicPointSet CharacteristicPoints
        {
            get
            {
                return characteristicPoints;
            }
            set
            {
                // The old set is disposed before it is replaced, so it must not be shared with
                // another line.
                characteristicPoints.Dispose();
                characteristicPoints = value;
                characteristicPoints.Geometry = geometry;
            }
        }
        
        /// <summary>
        /// Gets or sets the <see cref="Geotechnics.LandwardDirection"/>.
        /// </summary>
        public LandwardDirection LandwardDirection { get; set; }

        /// <summary>
        /// Adds the <paramref name="geometryPoint"/> as <see cref="CharacteristicPoint"/> with the specified
        /// <see cref="Geotechnics.CharacteristicPointType">annotations</see>.  
        /// </summary>
        /// <remarks>The <see cref="CharacteristicPointSet.GeometryMustContainPoint"/> does not have to be true.</remarks>
        /// <param name="geometryPoint">The <see cref="GeometryPoint"/> for the <see cref="CharacteristicPoint"/>.</param>
        /// <param name="annotations">The annotations.</param>
        public void AddCharacteristicPoint(GeometryPoint geometryPoint, params CharacteristicPointType[] annotations)
        {
            // No annotations means one untyped entry. Otherwise one entry is added per type, all
            // sharing the same point object.
            if (annotations == null || annotations.Length == 0)
            {
                CharacteristicPoints.Add(new CharacteristicPoint
                {
                    GeometryPoint = geometryPoint,
                    CharacteristicPointType = CharacteristicPointType.None
                });
            }
            else
            {
                foreach (var annotation in annotations)
                {
                    CharacteristicPoints.Add(new CharacteristicPoint
                    {
                        GeometryPoint = geometryPoint,
                        CharacteristicPointType = annotation
                    });
                }
            }
        }
        
        /// <summary>
        /// Gets the <see cref="CharacteristicPointType"/> annotations for the given <paramref name="geometryPoint"/>.
        /// </summary>
        /// <remarks>It is assumed here that the given <see cref="GeometryPoint"/> belongs to the <see cref="Geometry"/>.
        /// (In other words: the <see cref="GeometryPoint"/> is also known by the <see cref="CharacteristicPoints"/>.</remarks>
        /// <param name="geometryPoint"></param>
        /// <returns></returns>
        public IEnumerable<CharacteristicPointType> GetCharacteristicPoints(GeometryPoint geometryPoint)
        {
            // Matches by reference, so an equal-valued copy of a point yields nothing.
            return CharacteristicPoints.Where(cp => ReferenceEquals(cp.GeometryPoint, geometryPoint))
                .Select(cp => cp.CharacteristicPointType);
        }

        /// <summary>
        /// Assigns a <param name="source"></param> <see cref="SurfaceLine2"/>.
        /// </summary>
        public void Assign(SurfaceLine2 source)
        {
            SetValuesFromOtherSurfaceLine(source);
        }

        /// <summary>
        /// Clones this <see cref="SurfaceLine2"/>.
        /// </summary>
        /// <returns>A clone of this surface line</returns>
        public SurfaceLine2 Clone()
        {
            var clone = new SurfaceLine2();
            clone.Assign(this);
            return clone;
        }

        /// <summary>
        /// Clones this <see cref="SurfaceLine2"/> with deep cloning of characteristic points
        /// </summary>
        /// <returns>A clone of this surface line</returns>
        public SurfaceLine2 FullDeepClone()
        {
            var clone = new SurfaceLine2();
            clone.SetValuesFromOtherSurfaceLine(this, true);
            return clone;
        }

        /// <summary>
        /// Sorts the <see cref="GeometryPoint">geometry points</see> and the
        /// <see cref="CharacteristicPoints"/> in this <see cref="SurfaceLine2"/>.
        /// </summary>
        public void SortPoints()
        {
            CharacteristicPoints.Sort();
        }

        [Validate]
        public ValidationResult[] Validate()
        {
            return new SurfaceLine2Validator().Validate(this).ToArray();
        }

        public override string ToString()
        {
            return Name;
        }

        #region ICloneable Members

        object ICloneable.Clone()
        {
            return Clone();
        }
        #endregion

        #region IGeometryObject Members

        public override GeometryBounds GetGeometryBounds()
        {
            if (CharacteristicPoints.Geometry != null)
            {
                return CharacteristicPoints.Geometry.GetGeometryBounds();
            }
            return null;
        }

        /// <summary>
        /// Whether the point lies on the line (within tolerance), as its geometry tells; so the
        /// line can be selected in a view.
        /// </summary>
        public override bool ContainsPoint(Mathematics.Point3D point, double tolerance)
        {
            return Geometry.ContainsPoint(point, tolerance);
        }

        #endregion
        
        public void Dispose()
        {
            CharacteristicPoints.Dispose();
        }

        private void SetValuesFromOtherSurfaceLine(SurfaceLine2 source, bool cloneGeometry = false)
        {
            // Cleared before the geometry is replaced. The flag is copied before the annotations
            // are gathered, because the method used to gather them depends on it.
            CharacteristicPoints.Clear();
            Name = source.Name;
            LandwardDirection = source.LandwardDirection;
            CharacteristicPoints.GeometryMustContainPoint = source.CharacteristicPoints.GeometryMustContainPoint;
            // Without cloneGeometry the two lines share one geometry instance, so point edits show
            // in both.
            Geometry = cloneGeometry ? source.Geometry.Clone() : source.Geometry;
            Dictionary<GeometryPoint, CharacteristicPointType[]> annotations = GetCharacteristicAnnotationsInSource(source, cloneGeometry);
            if (CharacteristicPoints.GeometryMustContainPoint)
            {
                foreach (var kvp in annotations)
                {
                    for (int i = 0; i < kvp.Value.Length; i++)
                    {
                        // The point's existing entry is looked up by reference. It is assumed to
                        // be present because the set must contain every geometry point; index
                        // stays -1 otherwise.
                        int index = -1;
                        for (int j = 0; j < CharacteristicPoints.Count; j++)
                        {
                            if (ReferenceEquals(CharacteristicPoints[j].GeometryPoint, kvp.Key))
                            {
                                index = j;
                                break;
                            }
                        }
                        // The first type annotates the existing entry. Further types insert extra
                        // entries directly after it, at index + i.
                        if (i == 0)
                        {
                            CharacteristicPoints.Annotate(index, kvp.Value[i]);
                        }
                        else
                        {
                            CharacteristicPoints.Insert(index + i, new CharacteristicPoint(CharacteristicPoints, kvp.Key)
                                                                       {
                                                                           CharacteristicPointType = kvp.Value[i]

                                                                       });
                        }
                    }
                }
            }
            else
            {
                foreach (var kvp in annotations)
                {
                    // In this mode every point is cloned, so the copy shares no points with the
                    // source.
                    AddCharacteristicPoint((GeometryPoint)kvp.Key.Clone(), kvp.Value);
                }
            }
        }

        private Dictionary<GeometryPoint, CharacteristicPointType[]> GetCharacteristicAnnotationsInSource(SurfaceLine2 source, bool cloneGeometry)
        {
            if (!CharacteristicPoints.GeometryMustContainPoint)
            {
                return GetCharacteristicAnnotationsInSource_GeometryMustNotContainPoints(source);
            }
            else
            {
                return GetCharacteristicAnnotationsInSource_GeometryMustContainPoints(source, cloneGeometry);
            }

        }

        private Dictionary<GeometryPoint, CharacteristicPointType[]> GetCharacteristicAnnotationsInSource_GeometryMustContainPoints(SurfaceLine2 source, bool cloneGeometry)
        {
            var result = new Dictionary<GeometryPoint, CharacteristicPointType[]>();
            for (int i = 0; i < source.Geometry.Count; i++)
            {
                CharacteristicPointType[] annotations = source.GetCharacteristicPoints(source.Geometry.Points[i])
                    .Where(cpt => cpt != CharacteristicPointType.None).ToArray();
                if (annotations.Length > 0)
                {
                    // Keyed by this line's point at the same index, which is the source point
                    // itself or its clone, so both geometries must have the same point count and
                    // order.
                    result[Geometry.Points[i]] = annotations;
                }
            }
            return result;
        }

        private static Dictionary<GeometryPoint, CharacteristicPointType[]> GetCharacteristicAnnotationsInSource_GeometryMustNotContainPoints(SurfaceLine2 source)
        {
            var result = new Dictionary<GeometryPoint, CharacteristicPointType[]>();
            foreach (var charPoint in source.CharacteristicPoints)
            {
                // One entry per distinct point object; a point with several types gets all of them
                // at once.
                if (!result.ContainsKey(charPoint.GeometryPoint))
                {
                    result[charPoint.GeometryPoint] =
                        source.GetCharacteristicPoints(charPoint.GeometryPoint).ToArray();
                }
            }
            return result;
        }

        private void CheckInvariants()
        {
        }

        [Obsolete("This property is only available to be used by Xml serialization classes.")]
        [Browsable(false)]
        public bool GeometryMustIncludePoint_Xml
        {
            get
            {
                return CharacteristicPoints.GeometryMustContainPoint;
            }
            set
            {
                CharacteristicPoints.GeometryMustContainPoint = value;
            }
        }
    }
}
