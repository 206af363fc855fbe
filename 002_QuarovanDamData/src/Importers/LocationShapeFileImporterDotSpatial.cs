using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Quarovan.Dam.Data.DataPlugins;
using Quarovan.Dam.Data.DataPlugins.Configuration;
using Quarovan.Maps;

namespace Quarovan.Dam.Data.Importers
{
    /// <summary>
    /// Reads the locations of a shape file: a location per feature, at the feature's point (its
    /// interior point for other shapes), named by the field of the "location_id" attribute, with the
    /// dam type of the "damtype" field (when it holds one) and the dike ring of the "dikering_id" field.
    /// </summary>
    public static class LocationShapeFileImporterDotSpatial
    {
        public static List<Location> ImportLocations(string shapeFile, DamType damType, IEnumerable<DataAttribute> dataAttributes)
        {
            var attributes = dataAttributes.ToList();
            var idField = Field(attributes, DataPluginImporter.LocationIdAttribute) ?? ShapeFileAttributeImporter.DefaultLocationIdField;
            var damTypeField = Field(attributes, "damtype");
            var dikeRingField = Field(attributes, CsvImporterLocations.DikeRingIdColumn);
            var locations = new List<Location>();
            foreach (var feature in FeatureRepository.CreateFromShapeFile(shapeFile).Features.Where(f => !f.Geometry.IsEmpty))
            {
                var point = feature.Geometry as NetTopologySuite.Geometries.Point ?? feature.Geometry.InteriorPoint;
                var location = new Location(Text(feature, idField))
                {
                    XRd = point.X,
                    YRd = point.Y,
                    DamType = damType,
                    DikeRingId = Text(feature, dikeRingField)
                };
                var type = Text(feature, damTypeField);
                if (!string.IsNullOrEmpty(type) && Enum.TryParse(type, true, out DamType parsed))
                {
                    location.DamType = parsed;
                }
                locations.Add(location);
            }
            return locations;
        }

        private static string Field(IEnumerable<DataAttribute> attributes, string attributeId)
        {
            return attributes.FirstOrDefault(a => attributeId.Equals(a.AttributeId, StringComparison.OrdinalIgnoreCase))?.FieldName;
        }

        private static string Text(IFeature feature, string field)
        {
            var name = field == null ? null : feature.Attributes?.GetNames().FirstOrDefault(n => n.Equals(field, StringComparison.OrdinalIgnoreCase));
            return name == null ? null : Convert.ToString(feature.Attributes[name], CultureInfo.InvariantCulture)?.Trim();
        }
    }
}
