/*
 * Shapefile importer that, for each feature, first copies mapped attribute values through its base
 * class and then passes the feature's geometry to a converter chosen by geometry type. That
 * converter writes the geometry onto the target, so attributes are always set before geometry.
 */
using System;
using DotSpatial.Data;
using DotSpatial.Topology;
using Quarovan.Standard.IO;

namespace Quarovan.Standard.Maps
{
    public class ShapeFileImporter : ShapeFileMetaDataImporter
    {
        public ShapeFileImporter()
        {
        }

        public ShapeFileImporter(string filename, Type type, IDataFactory factory, FieldPropertyMap propertyMaps)
            : base(filename, type, factory, propertyMaps)
        {
        }

        protected override void ImportFeature(object target, IFeature feature, IFeatureSet featureSet)
        {
            base.ImportFeature(target, feature, featureSet);
            ImportGeometry(feature, target);
        }

        private void ImportGeometry(IFeature feature, object target)
        {
            var geometryType = feature.GeometryType;
            var converter = GetConverter(geometryType);
            converter.ImportShapeGeometry(feature.BasicGeometry, target);
        }
    }
}
