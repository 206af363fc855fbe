using System.Collections.Generic;
using System.Linq;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// Extension class for <see cref="SurfaceLine2"/>
    /// </summary>
    [XmlOldName(new[] {"Quarovan.Geotechnics.SurfaceLine2Extensions"})]
    public static class SurfaceLine2Extensions
    {
        /// <summary>
        /// Gets all characteristic points which requirie an acending order in x-direction
        /// </summary>
        /// <param name="line">The <see cref="SurfaceLine2"/> to get the characteristic points from.</param>
        /// <returns>An IEnumerable of ordered (ascending) <see cref="CharacteristicPoint"/>s</returns>
        public static IEnumerable<CharacteristicPoint> GetCharacteristicPointsRequiringAscendingX(
            this SurfaceLine2 line)
        {
            // Traffic-load points and unassigned or NaN-x points are left out; the rest are
            // ordered by their type's enum value, which is the order they are expected to follow
            // in x.
            return line.CharacteristicPoints.Where(p => !double.IsNaN(p.X) &&
                                                        p.CharacteristicPointType != CharacteristicPointType.None &&
                                                        p.CharacteristicPointType !=
                                                        CharacteristicPointType.TrafficLoadInside &&
                                                        p.CharacteristicPointType !=
                                                        CharacteristicPointType.TrafficLoadOutside)
                .OrderBy(p => p.CharacteristicPointType);
        }

        /// <summary>
        /// Indicates if the <see cref="SurfaceLine2"/> has a geometry defined for the 
        /// <see cref="CharacteristicPointType"/>
        /// </summary>
        /// <param name="line">The <see cref="SurfaceLine2"/> to check.</param>
        /// <param name="type"></param>
        /// <returns>True if the <see cref="SurfaceLine2"/> has a geometry defined for the given <see cref="CharacteristicPointType"/></returns>
        public static bool HasAnnotation(this SurfaceLine2 line, CharacteristicPointType type)
        {
            GeometryPoint geometryPoint = line.CharacteristicPoints.GetGeometryPoint(type);
            return geometryPoint != null;
        }

        /// <summary>
        /// Returns true if this line has the specified characteristic point type defined
        /// </summary>
        public static bool IsDefined(this SurfaceLine2 line, CharacteristicPointType characteristicPointType)
        {
            // A point can be present with NaN x; such a point counts as annotated but not defined.
            return line.HasAnnotation(characteristicPointType) && !double.IsNaN(line.CharacteristicPoints.GetGeometryPoint(characteristicPointType).X);
        }
    }
}
