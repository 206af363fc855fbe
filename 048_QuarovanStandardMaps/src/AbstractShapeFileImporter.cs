using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.IO;
using DotSpatial.Data;
using DotSpatial.Topology;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace Quarovan.Standard.Maps
{
    /// <summary>
    /// This class implements the logic of importing shape files by using shape importers.
    /// </summary>
    /// <remarks>
    /// <para>
    /// A shape file importer will import a shape file, given the following parameters when constructed:
    /// </para>
    /// <list type="number">
    /// <item>
    /// <description>A target text, which is the text that will always be there in the file name (target + filename exention) of the shapefiles to import.</description>
    /// </item>
    /// <item>
    /// <description>A target type. This is the type of the object that will be created from the imported shape file feature.</description>
    /// </item>
    /// <item>
    /// <description>A factory, an object which can create objects of the given target type, based on a type definition.</description>
    /// </item>
    /// <item>
    /// <description>A propertm map, a class with can be used to get properties of instantiated objects.</description>
    /// </item>
    /// </list>
    /// <para>
    /// The target is created from shape file features. It is also possible to override this behaviour by using the derived
    /// templated shape importer. In the shape files, for each feature it will be checked whether a key value is given. If none
    /// exists, a random key value will be generated use that in the target creation. The target creation is done by the factory.
    /// It will create an instance of the target type. 
    /// </para>
    /// <para>
    /// For each feature in the shape file all the fields will be mapped onto the target's properties. This information of this
    /// mapping should be passed to the mapping class. Using this mapping class, it will be checked whether the shape features
    /// properties are initialized correctly, and the attribute values can be streamed to the target with the correct type.
    /// </para>
    /// <para>
    /// The spatial information of the feature is converted based on the registered shape converter. One needs to assign shape
    /// converters manually. These converters are specialized for each geometry type. By default the abstract importer will
    /// import all geometry types as long as the converters are registered.
    /// </para>
    /// <para>
    /// To change the behaviour of the geometry conversion, one can inherit from this class and derive a class from this class.
    /// </para>
    /// </remarks>
    public abstract class AbstractShapeFileImporter : Importer
    {
        /// <summary>
        /// The geometry types
        /// </summary>
        public enum GeometryTypes
        {
            /// <summary>
            /// Point geometry
            /// </summary>
            Point = 1,

            /// <summary>
            /// Line string geomtry
            /// </summary>
            LineString = 2,

            /// <summary>
            /// Polygon geometry
            /// </summary>
            Polygon = 3,

            /// <summary>
            /// Multi Points geometry
            /// </summary>
            MultiPoint = 4,

            /// <summary>
            /// Multi Line string geometry
            /// </summary>
            MultiLineString = 5,

            /// <summary>
            /// Multi polygon gemetry
            /// </summary>
            MultiPolygon = 6,

            /// <summary>
            /// Geometry collection
            /// </summary>
            GeometryCollection = 7
        }

        /// <summary>
        /// Only files with this extension are opened as shape files; the name is kept as a constant
        /// so the importer and any caller agree on it.
        /// </summary>
        private const string ShapeFileExtension = ".shp";
        /// <summary>
        /// Each importer instance gets its own dictionary, so registering a converter on one
        /// importer never changes the converters of another.
        /// </summary>
        private readonly IDictionary<string, IShapeImporter> converters = BuildConvertersDictionary();

        /// <summary>
        /// Creates a new instance of a shape file importer.
        /// </summary>
        protected AbstractShapeFileImporter() { }

        /// <summary>
        /// Constructs a new instance of a shape file importer.
        /// </summary>
        /// <param name="filename">The output file name</param>
        /// <param name="type">The type of the target that is to be generated.</param>
        /// <param name="factory">The data factory to be used to generate target instances.</param>
        /// <param name="propertyMaps">Field property map to be used.</param>
        protected AbstractShapeFileImporter(
            string filename, Type type, IDataFactory factory, FieldPropertyMap propertyMaps)
            : base(filename, type, factory, propertyMaps) { }

        /// <summary>
        /// Register a shape importer for the given shape geometry type.
        /// </summary>
        /// <param name="importer">The shape importer.</param>
        /// <exception cref="ArgumentNullException">Raised when the given importer is null.</exception>
        public void RegisterShapeImporter(IShapeImporter importer)
        {
            if (importer == null)
            {
                throw new ArgumentNullException("importer");
            }

            // Converters are keyed by the geometry type name, which must match the strings that
            // GetSubFeatures and GetConverter compare against.
            var geometryType = importer.GeometryType.ToString();
            // Registering a second importer for the same geometry type replaces the first, so the
            // last registration wins.
            if (converters.ContainsKey(geometryType))
            {
                converters[geometryType] = importer;
                return;
            }
            converters.Add(geometryType, importer);
        }

        /// <summary>
        /// Imports a shape file and creates a set of targets from the shape features.
        /// </summary>
        /// <exception cref="MappingIsNotCorrectException">Raised when the mapping to the attribute names of the shape file is incorrect</exception>
        /// <exception cref="NotSupportedException">Raised when a given shape feature geometry type is not supported.</exception>
        public override void Import()
        {
            // Registering the code page provider lets the attribute file be read in legacy code
            // pages that .NET does not support by default; registering it again on each import is
            // harmless.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            // No data events are published while features are imported, so listeners do not react
            // to each partly built target.
            DataEventPublisher.InvokeWithoutPublishingEvents(() =>
            {
                IFeatureSet featureSet = FeatureSet.Open(FileName);
                // Attributes must be filled before the column check, because the data table
                // columns are read from them.
                featureSet.FillAttributes();

                // Every mapped field must exist as a column before any target is created, so a
                // wrong mapping fails before anything is imported.
                if (!MappingIsCorrect(GetFieldDefinitions(), featureSet.DataTable.Columns))
                {
                    // The actual column names are attached to the exception so the mismatch with
                    // the field definitions can be reported.
                    List<string> attributeNames = new List<string>();
                    foreach (DataColumn column in featureSet.DataTable.Columns)
                    {
                        attributeNames.Add(column.ColumnName);
                    }
                    throw new MappingIsNotCorrectException
                    {
                        FieldDefinitions = GetFieldDefinitions(),
                        AttributeNames = attributeNames
                    };
                }

                IFeatureList features = featureSet.Features;
                // The key definition may be null, in which case CreateTarget passes an empty id to
                // the factory.
                FieldDefinition idFieldDefinition = GetKeyDefinition();
                foreach (IFeature originalFeature in features)
                {
                    // Multi line strings and multi polygons are split into parts, so one original
                    // feature can yield several targets that share the same attribute row.
                    foreach (IFeature feature in GetSubFeatures(originalFeature))
                    {
                        object target = CreateTarget(idFieldDefinition, feature, featureSet);
                        ImportFeature(target, feature, featureSet);
                    }
                }
            });
        }

        /// <summary>
        /// Imports the given feature and stores it in the given target.
        /// </summary>
        /// <param name="target">The target to store the shape feature in.</param>
        /// <param name="feature">The feature from the shape file.</param>
        /// <param name="featureSet">The feature set </param>
        protected abstract void ImportFeature(object target, IFeature feature, IFeatureSet featureSet);

        /// <summary>
        /// Gets the converter specific for the given geometry type.
        /// </summary>
        /// <param name="geometryType">Type of the geometry.</param>
        /// <returns>The registered shape importer for the given geometry type.</returns>
        protected IShapeImporter GetConverter(string geometryType)
        {
            // A missing key and a null registered value both end up in the NotSupportedException
            // below.
            converters.TryGetValue(geometryType, out IShapeImporter result);
            if (result == null)
            {
                throw new NotSupportedException(string.Format("The geometry type {0} is currently not supported", geometryType));
            }

            return result;
        }

        /// <summary>
        /// Creates the target.
        /// </summary>
        /// <param name="idFieldDefinition">The field name to get the target id from.</param>
        /// <param name="feature">The feature used to get the id from.</param>
        /// <param name="featureSet">The set of features where the given feature is part of.</param>
        /// <returns>The created target.</returns>
        protected object CreateTarget(FieldDefinition idFieldDefinition, IFeature feature, IFeatureSet featureSet)
        {
            // Without a key field the empty string is passed to Create. A DBNull value becomes an
            // empty string through ToString, but a null value would throw here.
            object id = idFieldDefinition != null ? GetValue(idFieldDefinition, feature, featureSet) : "";
            return Create(id.ToString());
        }

        /// <summary>
        /// Gets the value of the given feature field.
        /// </summary>
        /// <param name="field">The field that holds the value.</param>
        /// <param name="feature">The feature to get the property from.</param>
        /// <param name="featureSet">The set of features where the given feature is part of.</param>
        /// <returns>The value found, or null if it has not been found.</returns>
        protected static object GetValue(FieldDefinition field, IFeature feature, IFeatureSet featureSet)
        {
            // The column is found by name and then by index, because the feature's row values are
            // read by position from ItemArray.
            DataColumn column = featureSet.DataTable.Columns[field.Name];
            int index = featureSet.DataTable.Columns.IndexOf(column);
            object value = feature.DataRow.ItemArray[index];
            return value;
        }

        private static IDictionary<string, IShapeImporter> BuildConvertersDictionary()
        {
            // Point, MultiPoint and GeometryCollection are handled differently here: Point has a
            // default converter, while MultiPoint and GeometryCollection get none unless one is
            // registered. Such features then fail in GetConverter.
            IDictionary<string, IShapeImporter> converters = new Dictionary<string, IShapeImporter>
            {
                { GeometryTypes.Point.ToString(), new ShapeImporters.PointImporter() },
                { GeometryTypes.LineString.ToString(), new ShapeImporters.SmartLineStringImporter() },
                { GeometryTypes.MultiLineString.ToString(), new ShapeImporters.MultiLineStringImporter() },
                { GeometryTypes.Polygon.ToString(), new ShapeImporters.PolygonImporter() },
                { GeometryTypes.MultiPolygon.ToString(), new ShapeImporters.MultiPolygonImporter() }
            };
            return converters;
        }


        private IEnumerable<IFeature> GetSubFeatures(IFeature feature)
        {
            // Only these two multi types are split into parts; every other geometry type is passed
            // on whole.
            if (feature.GeometryType == GeometryTypes.MultiLineString.ToString())
            {
                IMultiLineString multiLineString = (IMultiLineString)feature.BasicGeometry;
                foreach (var geometry in multiLineString.Geometries)
                {
                    IFeature subFeature = new Feature(geometry);
                    // Each part shares the parent's DataRow, so all parts carry identical
                    // attribute values, including the key.
                    subFeature.DataRow = feature.DataRow;
                    yield return subFeature;
                }
            }
            else if (feature.GeometryType == GeometryTypes.MultiPolygon.ToString())
            {
                IMultiPolygon multiPolygon = (IMultiPolygon)feature.BasicGeometry;
                foreach (var geometry in multiPolygon.Geometries)
                {
                    IFeature subFeature = new Feature(geometry);
                    subFeature.DataRow = feature.DataRow;
                    yield return subFeature;
                }
            }
            else
            {
                yield return feature;
            }
        }

        private bool MappingIsCorrect(List<FieldDefinition> fieldDefinitions, DataColumnCollection columns)
        {
            foreach (FieldDefinition field in fieldDefinitions)
            {
                // A field with a null name counts as a mapping error, the same as a name that is
                // not among the columns.
                if (field.Name == null || !columns.Contains(field.Name))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
