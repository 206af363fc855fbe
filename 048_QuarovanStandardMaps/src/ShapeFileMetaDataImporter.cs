/*
 * Imports shapefile attributes onto target objects and provides a base for geometry converters.
 * ShapeFileMetaDataImporter handles each feature by reading the value of every field definition
 * and setting it on the target, skipping database nulls. ShapeImporter is an abstract base for
 * converters that each handle one geometry type. It checks incoming geometry against that type,
 * checks the target for null, and turns rings or coordinate lists into geographic points using
 * only X and Y.
 */
using System;
using System.Collections;
using System.Linq;
using DotSpatial.Data;
using DotSpatial.Topology;
using Quarovan.Geographic;
using Quarovan.Standard.Extensions;
using Quarovan.Standard.IO;

namespace Quarovan.Standard.Maps
{
    /// <summary>
    /// Reads a shapefile including the metadata (attibutes) which can be mapped
    /// upon a target object.
    /// 
    /// <example>
    /// Suppose we have a file named: roads.shp from which we want to import
    /// the metadata (ROAD_ID, ROAD_LENGTH, WIDTH)
    /// 
    /// { roads.shp }
    /// |- road 1 
    /// | |- ROAD_ID: 12345
    /// | |- ROAD_LENGHT: 842
    /// | '- WIDTH: 8
    /// |
    /// '- road 2
    ///   |- ROAD_ID: 54321
    ///   |- ROAD_LENGHT: 648
    ///   '- WIDTH: 5
    ///   
    /// Code:
    ///   var propertyMap = new FieldPropertyMap();
    ///   
    ///   propertyMap.SetMapping("road_id", "id");                     
    ///   propertyMap.SetMapping("road_length", "length");
    ///   propertyMap.SetMapping("width", "width");
    ///   
    ///   var metaData = new ShapeFileMetaDataImporter("roads.shp", typeof(Road), new ShazamDataFactory(), propertyMap);
    ///   
    ///   ICollection roads = metaData.ImportTargets();
    /// }
    /// </example>
    /// </summary>
    public class ShapeFileMetaDataImporter : AbstractShapeFileImporter
    {
        public ShapeFileMetaDataImporter()
        {
        }

        public ShapeFileMetaDataImporter(string filename, Type type, IDataFactory factory, FieldPropertyMap propertyMaps)
            : base(filename, type, factory, propertyMaps)
        {
        }

        protected override void ImportFeature(object target, IFeature feature, IFeatureSet featureSet)
        {
            // Imports attributes only. ShapeFileImporter calls this and then adds geometry.
            ImportMappings(feature, featureSet, target);
        }

        protected void ImportMappings(IFeature feature, IFeatureSet featureSet, object obj)
        {
            var fieldDefinitions = GetFieldDefinitions();

            foreach (var field in fieldDefinitions)
            {
                var value = GetValue(field, feature, featureSet);
                // DBNull values are skipped, so the target keeps its current value for that field.
                if (value != DBNull.Value)
                {
                    SetField(field, obj, value);
                }
            }
        }   
    }

    public abstract class ShapeImporter : IShapeImporter
    {
        public abstract void ImportShapeGeometry(IBasicGeometry geometry, object target);

        public AbstractShapeFileImporter.GeometryTypes GeometryType { get; protected set; }

        protected ShapeImporter(AbstractShapeFileImporter.GeometryTypes type)
        {
            GeometryType = type;
        }

        protected void ThrowIfGeometryIsNotValid(IBasicGeometry geometry)
        {
            if (geometry == null)
            {
                throw new ArgumentNullException("geometry");
            }
            // Compares the geometry's type name with the enum member's name, so each member must
            // be spelled exactly like the geometry type string it stands for.
            if (geometry.GeometryType != GeometryType.ToString())
            {
                throw new ArgumentException("The source geometry is not of type '" + GeometryType.ToString() + "'");
            }
        }

        protected void ThrowIfTargetIsNull(object target, string message)
        {
            if (target == null)
            {
                throw new ArgumentException(message, "target");
            }
        }

        protected void ThrowIfTargetIsNull(object target)
        {
            // Default message for a target that is null, for example after a failed safe cast.
            ThrowIfTargetIsNull(target, "Target is null, maybe because a safe cast evaluated to null (ie. The object doesn't implement the correct interface)");
        }

        protected IGeographicLoop GetLoop(ILinearRing ring)
        {
            var toReturn = new GeographicLoop();
            // Every ring coordinate is added, including the closing coordinate that repeats the
            // first.
            toReturn.Polygon.AddRange<IGeographicPoint>(GetPoints(ring));
            return toReturn;
        }

        protected System.Collections.Generic.IEnumerable<GeographicPoint> GetPoints(ILinearRing ring)
        {
            // The projection is lazy: new points are created each time the sequence is enumerated.
            return ring.Coordinates.Select(coord => new GeographicPoint(coord.X, coord.Y));
        }

        protected System.Collections.Generic.IEnumerable<GeographicPoint> GetPoints(System.Collections.Generic.IEnumerable<Coordinate> coordinates)
        {
            return coordinates.Select(coord => new GeographicPoint(coord.X, coord.Y));
        }
    }
}
