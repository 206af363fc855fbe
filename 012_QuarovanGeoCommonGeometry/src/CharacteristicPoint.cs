using System.Xml.Serialization;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// Object that represents a characteristic point, which has a <see cref="CharacteristicPointType"/> associated to the <see cref="GeometryPoint"/> 
    /// (and does not have a shape by itself)
    /// </summary>
    /// <remarks>A <see cref="CharacteristicPoint"/> does not have a fixed Z or X, but uses that from <see cref="GeometryPoint"/></remarks>
    [XmlOldName("Quarovan.Geotechnics.CharacteristicPoint")]
    public class CharacteristicPoint : GeometryPoint
    {
        /// <summary>
        /// Holds the real coordinates; X and Z go through this point, so several characteristic
        /// points can share one position.
        /// </summary>
        private GeometryPoint geometryPoint;

        /// <summary>
        /// If the <see cref="GeometryPoint"/> is set, this retrieves the inner <see cref="GeometryObject.X"/> value
        /// </summary>
        /// <remarks>Override <see cref="GeometryPoint.X"/> to avoid a warning</remarks>
        [Translation("L")]
        [XmlIgnore]
        public override double X
        {
            // Throws when no GeometryPoint is set, although the setter quietly ignores that case.
            get { return GeometryPoint.X; }
            set
            {
                if(GeometryPoint != null)
                {
                    GeometryPoint.X = value;
                }
            }
        }

        /// <summary>
        /// If the <see cref="GeometryPoint"/> is set, this retrieves the inner <see cref="GeometryObject.Z"/> value
        /// </summary>
        /// <remarks>Override <see cref="GeometryPoint.Z"/> to avoid a warning</remarks>
        [XmlIgnore]
        public override double Z
        {
            get { return GeometryPoint.Z; }
            set
            {
                if (GeometryPoint != null)
                {
                    GeometryPoint.Z = value;
                }
            }
        }

        /// <summary>
        /// Characteristic type this instance represents
        /// </summary>
        public CharacteristicPointType CharacteristicPointType { get; set; }

        /// <summary>
        /// Position of this point in the geometry
        /// </summary>
        public GeometryPoint GeometryPoint
        {
            get { return geometryPoint; }
            set { SetGeometryPoint(value); }
        }

        /// <summary>
        /// Point set containing this point
        /// </summary>
        [XmlIgnore]
        public CharacteristicPointSet PointSet { get; set; }

        public override string ToString()
        {
            return LocalizationManager.GetTranslatedText(GetType(), CharacteristicPointType.ToString());
        }

        /// <summary>
        /// Only stores the reference; the owning set's geometry and type cache are not updated
        /// here.
        /// </summary>
        private void SetGeometryPoint(GeometryPoint point)
        {
            geometryPoint = point;
        }
    }
}
