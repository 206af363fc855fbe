using System;
using System.Linq;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// Defines a 2D surface line
    /// </summary>
    [XmlOldName(new[] {"Quarovan.Geotechnics.SurfaceLine2"})]
    public class SurfaceLine2 : GeometryObject
    {
        #region Fields

        private CharacteristicPointSet characteristicPoints;
        private GeometryPointString geometry;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of <see cref="SurfaceLine2"/>
        /// </summary>
        public SurfaceLine2()
        {
            geometry = new GeometryPointString();
            // The point set starts without requiring its points to lie on the geometry.
            characteristicPoints = new CharacteristicPointSet
                                       {
                                           GeometryMustContainPoint = false
                                       };
            characteristicPoints.Geometry = geometry;
            Name = "DefaultNameSurfaceLine2";
        }

        #endregion

        #region Properties

        #region XML serializable properties

        /// <summary>
        /// Gets or sets the geometry of the <see cref="SurfaceLine2"/>
        /// </summary>
        [XmlOldName(new []{"SurfaceLine"})]
        public GeometryPointString Geometry
        {
            get { return geometry; }
            set
            {
                geometry = value;
                // Keeps the characteristic points tied to the same geometry object as the line;
                // both setters must do this.
                CharacteristicPoints.Geometry = geometry;
            }
        }

        /// <summary>
        /// Gets or sets the characteristic points of a <see cref="SurfaceLine2"/>
        /// </summary>
        public CharacteristicPointSet CharacteristicPoints
        {
            get { return characteristicPoints; }
            set
            {
                characteristicPoints = value;
                // A null value throws NullReferenceException here.
                characteristicPoints.Geometry = geometry;
            }
        }

        #endregion

        #endregion

        #region Public methods

        #region Adding characteristic points

        /// <summary>
        /// Add a new <see cref="CharacteristicPoint"/> to the <see cref="SurfaceLine2"/>
        /// </summary>
        /// <param name="geometryPoint">The <see cref="GeometryPoint"/> to add as characteristic point.</param>
        /// <param name="annotations">An array of <see cref="CharacteristicPointType"/></param>
        public void AddCharacteristicPoint(GeometryPoint geometryPoint, params CharacteristicPointType[] annotations)
        {
            if (annotations == null || annotations.Length == 0)
            {
                // Without annotations the point is still stored, typed as None.
                CharacteristicPoints.Add(new CharacteristicPoint
                                             {
                                                 GeometryPoint = geometryPoint,
                                                 CharacteristicPointType = CharacteristicPointType.None
                                             });
            }
            else
            {
                // One point with several annotations is stored once per annotation, all sharing
                // the same GeometryPoint object.
                foreach (CharacteristicPointType annotation in annotations)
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
        /// Add a new <see cref="CharacteristicPoint"/> to the <see cref="SurfaceLine2"/>. The <see cref="GeometryPoint"/>
        /// will be constructes with the x and z.
        /// </summary>
        /// <param name="x">x coordinate of the geometry point to add as characteristic point.</param>
        /// <param name="z">z coordinate of the geometry point to add as characteristic point.</param>
        /// <param name="annotations">An array of <see cref="CharacteristicPointType"/></param>
        public void AddCharacteristicPoint(double x, double z, params CharacteristicPointType[] annotations)
        {
            var geometryPoint = new GeometryPoint(x, z);
            AddCharacteristicPoint(geometryPoint, annotations);
        }
        #endregion

        /// <summary>
        /// Sorts the points in the order in which they are defined. First the <see cref="GeometryPointString"/> and
        /// the for every <see cref="GeometryPoint"/> in the string the <see cref="CharacteristicPoint"/> associated
        /// to it.
        /// </summary>
        public void SortPoints()
        {
            CharacteristicPoints.Sort();
        }

        /// <summary>
        /// Validates the <see cref="SurfaceLine2"/> results. It will <see cref="SurfaceLine2Validator"/> to validate
        /// the <see cref="SurfaceLine2"/>.
        /// </summary>
        /// <returns>An array containing all <see cref="ValidationResult"/> for the <see cref="SurfaceLine2"/></returns>
        [Validate]
        public ValidationResult[] Validate()
        {
            return new SurfaceLine2Validator().Validate(this).ToArray();
        }

        /// <summary>
        ///  Returns a string that represents the current <see cref="SurfaceLine2"/>.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Gets the geometry bounds of the surface line by taking the bounds from the <see cref="CharacteristicPointSet"/>.
        /// </summary>
        /// <returns>The <see cref="GeometryBounds"/>.</returns>
        public override GeometryBounds GetGeometryBounds()
        {
            // Returns null rather than empty bounds when no geometry is set.
            return CharacteristicPoints.Geometry != null ? CharacteristicPoints.Geometry.GetGeometryBounds() : null;
        }

        #endregion
    }
}
