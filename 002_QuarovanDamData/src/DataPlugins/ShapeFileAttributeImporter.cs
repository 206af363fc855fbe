using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NetTopologySuite.Features;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.Esri;

namespace Quarovan.Dam.Data.DataPlugins
{
    /// <summary>
    /// Reads values for locations from a shape file. A feature belongs to a location when its
    /// id field holds the location's name (compared without case); a shape file without that
    /// field is matched by place: the feature that contains the location's point (XRd, YRd), else
    /// the nearest one.
    /// </summary>
    public static class ShapeFileAttributeImporter
    {
        /// <summary>
        /// The field of a location's name when the definition names none.
        /// </summary>
        public const string DefaultLocationIdField = "LOCATIONID";

        /// <summary>
        /// The points of the features of a shape file, by the text of their id field.
        /// </summary>
        public static Dictionary<string, Point> ReadPoints(string shapeFile, string idField)
        {
            var points = new Dictionary<string, Point>(StringComparer.OrdinalIgnoreCase);
            foreach (var feature in Shapefile.ReadAllFeatures(shapeFile))
            {
                var id = GetText(feature, idField);
                if (id != null && feature.Geometry != null && !feature.Geometry.IsEmpty && !points.ContainsKey(id))
                {
                    points.Add(id, feature.Geometry as Point ?? feature.Geometry.InteriorPoint);
                }
            }
            return points;
        }

        /// <summary>
        /// The value of the field for each location that a feature belongs to.
        /// </summary>
        /// <exception cref="ArgumentException">The shape file has no such field.</exception>
        public static Dictionary<Location, string> ReadValues(string shapeFile, string field, string idField, IEnumerable<Location> locations)
        {
            var features = Shapefile.ReadAllFeatures(shapeFile).Where(f => f.Geometry != null && !f.Geometry.IsEmpty).ToList();
            var values = new Dictionary<Location, string>();
            if (features.Count == 0)
            {
                return values;
            }
            if (!HasField(features[0], field))
            {
                throw new ArgumentException(string.Format("{0} has no field '{1}'", shapeFile, field));
            }
            var byId = HasField(features[0], idField);
            foreach (var location in locations)
            {
                IFeature match;
                if (byId)
                {
                    match = features.FirstOrDefault(f => string.Equals(GetText(f, idField), location.Name, StringComparison.OrdinalIgnoreCase));
                }
                else
                {
                    var point = new Point(location.XRd, location.YRd);
                    match = features.FirstOrDefault(f => f.Geometry.Covers(point)) ?? features.OrderBy(f => f.Geometry.Distance(point)).First();
                }
                var value = match != null ? GetText(match, field) : null;
                if (value != null)
                {
                    values[location] = value;
                }
            }
            return values;
        }

        private static bool HasField(IFeature feature, string field)
        {
            return feature.Attributes != null && feature.Attributes.GetNames().Any(n => n.Equals(field, StringComparison.OrdinalIgnoreCase));
        }

        private static string GetText(IFeature feature, string field)
        {
            var name = feature.Attributes?.GetNames().FirstOrDefault(n => n.Equals(field, StringComparison.OrdinalIgnoreCase));
            var value = name != null ? feature.Attributes[name] : null;
            return value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture).Trim();
        }
    }
}
