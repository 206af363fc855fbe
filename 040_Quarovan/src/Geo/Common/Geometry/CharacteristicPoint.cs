/*
 * Ties a characteristic point type to a separate GeometryPoint that it wraps. X and Z read from
 * and write to that wrapped point rather than to the inherited coordinates. ToString returns a
 * translated name for the type.
 */
using System.Xml.Serialization;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// The GeometrySurfaceLineCharacteristicPoints cover the available characteristic points of a dike.
    /// </summary>
    [XmlOldName("Quarovan.Geotechnics.CharacteristicPoint")]
    public class CharacteristicPoint : GeometryPoint
    {
        #region + Fields +

        private GeometryPoint geometryPoint;
        #endregion

        #region + Public properties +
        [Translation("L")]
        [XmlIgnore]
        public override double X
        {
            // Reads from the wrapped point, so GeometryPoint must be set before X is read.
            get { return GeometryPoint.X; }
            set
            {
                // With no wrapped point, the assigned value is dropped rather than stored.
                if (GeometryPoint != null)
                {
                    GeometryPoint.X = value;
                }
            }
        }

        /// <summary>
        /// The XML serializer skips X and Z but writes GeometryPoint, so each coordinate is stored
        /// only once.
        /// </summary>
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

        public CharacteristicPointType CharacteristicPointType { get; set; }

        /// <summary>
        /// The two-dimensional location of the characteristic point.
        /// </summary>
        public GeometryPoint GeometryPoint
        {
            get { return this.geometryPoint; }
            // Only the reference is stored, so setting X or Z through this object also changes the
            // GeometryPoint instance that was passed in.
            set { this.SetGeometryPoint(value); }
        }
        /// <summary>
        /// The set of characteristic points to which the characteristic point still belongs;
        /// </summary>
        [XmlIgnore]
        public CharacteristicPointSet PointSet { get; set; }
        #endregion

        #region + Public Methods +

        public override string ToString()
        {
            // The enum member's name is the lookup key, looked up for this object's runtime type.
            return LocalizationManager.GetTranslatedText(this.GetType(), this.CharacteristicPointType.ToString());
        }
        #endregion

        #region + Private Methods +

        private void SetGeometryPoint(GeometryPoint point)
        {
            this.geometryPoint = point;
        }
        #endregion
    }
}
