/*
 * Builds characteristic points on surface lines from a geographic polyline tagged with one point
 * type. For each surface line that does not already define that type,
 * CreateCharacteristicPointOnSurfaceLineWithoutOverriding intersects the surface line's geographic
 * string with this line's points. It maps the hit into the surface line's geometry, reads its Z
 * from the profile at that X, and adds it as a characteristic point of the stored type. One
 * before-change call on the collection opens the batch and one list-modified call closes it.
 * Setting PointType or Name goes through the event publisher, so listeners see each change.
 */
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Collections.Generic;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Language;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.EventPublisher;
using System.Linq;
using Quarovan.Standard;
using System.Xml.Serialization;
using Quarovan.Geographic;
using Quarovan.Geometry;

namespace Quarovan.Geotechnics.SurfaceLines
{
    [XmlOldName("Quarovan.Geotechnics.CharacteristicLine")]
    public class CharacteristicLine : GeographicString, IName
    {
        private CharacteristicPointType pointType;

        [LabelAttribute("Point type")]
        [Description("Point type")]
        [ReadOnly(true)]
        public CharacteristicPointType PointType
        {
            get
            {
                return pointType;
            }
            set
            {
                DataEventPublisherHelper.SetAndNotify2(this, out pointType, value, cl => cl.PointType, true, true);
            }
        }

        /// <summary>
        /// Read-only text form of PointType, rebuilt on every read; XmlIgnore keeps it out of
        /// serialized output, so only PointType itself is stored.
        /// </summary>
        [LabelAttribute("Point type string")]
        [Description("Point type string")]
        [DataAttribute]
        [XmlIgnore]
        [Browsable(false)]
        public string PointTypeString
        {
            get
            {
                return PointType.ToString();
            }
        }

        private string name = string.Empty;

        [LabelAttribute("Name")]
        [Description("Name")]
        [PropertyOrderAttribute(0)]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                DataEventPublisherHelper.SetAndNotify2(this, out name, value, cl => cl.Name, true, true);
            }
        }

        public void CreateCharacteristicPointOnSurfaceLineWithoutOverriding(IEnumerable<SurfaceLine2> schematizedSurfaceLines)
        {
            // Announces the change once for the whole collection before any line is touched; the
            // DataListModified call after the loop closes the same batch.
            DataEventPublisher.BeforeChange(schematizedSurfaceLines);

            foreach (SurfaceLine2 surfacePoint in schematizedSurfaceLines)
            {
                // check if required location is already "set" by user
                if (surfacePoint.IsDefined(this.pointType))
                {
                    // Lines that already define this type are skipped before any intersection is
                    // computed, so their existing point is never moved.
                    continue;
                }

                GeographicString surfaceLineGeographicString = surfacePoint.Geometry.GetGeograpicString();
                GeographicPoint intersectionPoint = IntersectionSurfaceLineCharacteristicLine(surfaceLineGeographicString);

                if (intersectionPoint == null)
                {
                    // The two polylines do not cross, so this surface line gets no point.
                    continue;
                }

                // add the intersection point as characteristic - at the correct point
                GeometryPoint geometryIntersectionPoint = surfacePoint.Geometry.GetGeometryPoint(intersectionPoint);

                // The height is read from the surface line's own geometry at the intersection X,
                // so the new point sits on the profile.
                geometryIntersectionPoint.Z = surfacePoint.Geometry.GetZAtUnsortedX(geometryIntersectionPoint.X);

                // When the point type already exist make sure the earlier point is removed before new point is added
                if (surfacePoint.HasAnnotation(this.pointType))
                {
                    // Reached only for a line that reports this annotation while IsDefined
                    // returned false above; only the first point of this type is removed.
                    CharacteristicPoint pointToRemove = surfacePoint.CharacteristicPoints.First(cp => cp.CharacteristicPointType == this.pointType);
                    surfacePoint.CharacteristicPoints.Remove(pointToRemove);
                }

                surfacePoint.AddCharacteristicPoint(geometryIntersectionPoint, PointType);
            }

            DataEventPublisher.DataListModified(schematizedSurfaceLines);
        }

        public override string ToString()
        {
            // Display text is the localized form of the point type name, looked up under this
            // class's type; Name plays no part.
            return LocalizationManager.GetTranslatedText(this.GetType(), pointType.ToString());
        }
        
        private GeographicPoint IntersectionSurfaceLineCharacteristicLine(GeographicString geographicString)
        {
            // Intersects the surface line's points with this line's points; a null result stays
            // null through the cast, and the caller then skips that line.
            return (GeographicPoint)GeographicHelper.Instance.GetIntersection(geographicString.Points, this.Points);
        }
    }
}
