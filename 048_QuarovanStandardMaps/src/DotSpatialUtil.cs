/*
 * Static DotSpatial helpers: one converts two geographic objects to features and returns a single
 * point of their intersection, and the other reads a shapefile's companion projection file.
 */
using System;
using DotSpatial.Data;
using DotSpatial.Projections;
using DotSpatial.Topology;
using Quarovan.Geographic;

namespace Quarovan.Standard.Maps
{
    public static class DotSpatialUtil
    {
        public static IGeographicPoint Intersection(IGeographicString geometryPointString, IGeographic geographic)
        {
            var converter = new DotSpatialGeographicConverter();
            var leftSegment = converter.ToFeature(geometryPointString);
            var rightSegment = converter.ToFeature(geographic);

            IGeographicPoint intsec;
            if (leftSegment.Intersects(rightSegment))
            {
                IFeature feature = leftSegment.Intersection(rightSegment);
                try
                {
                    // Only the first coordinate of the intersection is kept, so a multi-point or
                    // line overlap reduces to one point. Any failure while converting, such as an
                    // intersection with no coordinates, yields null.
                    intsec = converter.ToGeographicPoint(feature.Coordinates[0]);
                }
                catch (Exception)
                {
                    intsec = null;
                }
            }
            else
            {
                return null;
            }
            return intsec;
        }

        public static ProjectionInfo GetShapeFileProjection(string fileName)
        {
            //prj file name
            var prjFile = System.IO.Path.ChangeExtension(fileName, "prj");

            // A missing .prj file returns null instead of throwing. Otherwise only the file's
            // first line is parsed as an ESRI projection string.
            if (!System.IO.File.Exists(prjFile))
            {
                return null;
            }

            ProjectionInfo ret;
            using (var reader = new System.IO.StreamReader(prjFile))
            {
                ret = ProjectionInfo.FromEsriString(reader.ReadLine());
            }
            return ret;
        }
    }
}
